/*
 * Shows the outcome of a chosen response: Show lays out the panel and hides the stat rows,
 * OnAnimatorEnd starts Sequence, which reveals each stat change in turn and then the feedback
 * widgets, and the next button closes the panel and broadcasts "ToNext". Feedback widgets come
 * from PoolManager and go back to it on disable.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResultPanel : MonoBehaviour
{
	public UILabel label_responce;

	public UISlider slider;

	public UILabel label_support_change;

	public UILabel label_support;

	public UILabel label_fund_change;

	public UILabel label_fund;

	public UILabel label_chaos_change;

	public UILabel label_chaos;

	public UIWidget label_happy;
	public UIWidget label_unhappy;
	public ItemPanel itemPanel;

	public UIButton button_next;

	public Animator animator;

	public UIWidget contaner;

    public UIWidget approvalWidget;
    public UIWidget fundWidget;
    public UIWidget chaosWidget;

	public Color color_increase;
	public Color color_decrease;

	private Response response;

	private List<UIWidget> widgets = new List<UIWidget>();

	public void Show(Response response)
	{
		Singleton<DataManager>.Instance.PlayerData.var["state"] = 3;
		gameObject.SetActive(true);

		label_responce.text = response.Topic;

		animator.enabled = true;

		// Base height plus each shown feedback widget, e.g. 580 plus a 60-high happy label and
		// empty unhappy text gives 640.
		int height = 580;

		height += SetLabel(label_happy, response.PositiveFeedback);
		height += SetLabel(label_unhappy, response.NegtiveAspect);

        itemPanel.Reposition();
        itemPanel.Resize();

		approvalWidget.alpha = 0;
		fundWidget.alpha = 0;
		chaosWidget.alpha = 0;

		button_next.gameObject.SetActive(false);

		contaner.height = height;

		this.response = response;
		animator.Play("ResultPanelAppear");
	}

    public void OnAnimatorEnd()
	{
		StartCoroutine(Sequence());
	}

	/// <summary>
	/// The stored Fund already includes the change, so the start value is fund minus change and the
	/// label counts up to fund.
	/// </summary>
	IEnumerator FundChange()
	{
		int fund = Singleton<DataManager>.Instance.PlayerData.var["Fund"];
		int change = response.Fund;

		if (change == 0)
		{
			// The 0,000,000 format pads to seven digits, so 5000 shows as $0,005,000.
			label_fund.text = "$" + fund.ToString("0,000,000");
			label_fund_change.text = LanguageManager.GetString("Fund") + " " + LanguageManager.GetString("Unchanged");
			label_fund_change.color = Color.black;
		}
		else
		{
			// Example: fund 5,000,000 with change -200,000 starts at 5,200,000, and the label
			// counts down to 5,000,000 as c goes from 0 to -200,000.
			var before = fund - change;
			label_fund_change.color = change > 0 ? color_increase : color_decrease;
			StartCoroutine(Tools.DisplayInt(0, change, (c) => 
				{
					if (change > 0)
					{
						label_fund_change.text = "+ $" + c.ToString("0,000,000");
					}
					else if (change < 0)
					{
						label_fund_change.text = "- $" + Mathf.Abs(c).ToString("0,000,000");
					}
					label_fund.text = "$" + (before + c).ToString("0,000,000");
				}));
		}
		yield return new WaitForSeconds(0.6f);
	}

	IEnumerator Sequence()
	{
		animator.enabled = false;
		yield return null;
		float start = slider.value;
		// InverseLerp clamps Rage into 0..1, e.g. Rage 40 gives 0.4 and 150 gives 1.
		float final = Mathf.InverseLerp(0, 100, Singleton<DataManager>.Instance.PlayerData.var["Rage"]);
		StartCoroutine(Tools.Tween(t => 
		{
			slider.value = t;
		}, start, final, 1f));
		// Each stat row becomes visible just before its value animation, and the yields keep
		// support, fund and chaos strictly one after another.
		approvalWidget.alpha = 1;
		yield return MonoSingleton<Director>.Instance.ValueChange("Support", response.Support, label_support, label_support_change, "Approval Rate", color_increase, color_decrease);
		yield return null;
		fundWidget.alpha = 1;
		yield return FundChange();
		yield return null;		
		chaosWidget.alpha = 1;
		yield return MonoSingleton<Director>.Instance.ValueChange("Chaos", response.Chaos, label_chaos, label_chaos_change, "Chaos", color_increase, color_decrease);

		foreach (var widget in widgets)
		{
			yield return null;
			widget.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.6f);
		}
		// The player can advance only after every feedback widget is shown.
		button_next.gameObject.SetActive(true);
	}
	/// <summary>
	/// Returns the added height, or 0 when the text is null or empty, in which case no widget is
	/// created.
	/// </summary>
	int SetLabel(UIWidget original, string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			var widget = PoolManager.Create<UIWidget>(original, itemPanel.transform);
			var label = widget.GetComponentInChildren<UILabel>();
			widget.gameObject.SetActive(false);
			label.text = text;
			widgets.Add(widget);
			return widget.height;
		}
		return 0;
	}

	void OnDisable()
	{
		// Returns the pooled feedback widgets and ends any running Sequence or counting coroutine.
		PoolManager.Recycle(widgets);
		StopAllCoroutines();
	}

	private void Awake()
	{
		// Clearing first leaves this click handler as the button's only one.
		button_next.onClick.Clear();
		EventDelegate.Add(button_next.onClick, OnButtonClick);
	}

	void OnButtonClick()
	{
        gameObject.SetActive(false);
		Messager.Broadcast("ToNext");
	}


}

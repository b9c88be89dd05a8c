/*
 * One answer option. Set shows the response's topic, or hides the item when given null, and a
 * click broadcasts "Response", which ConferencePanel.OnResponse handles.
 */
using UnityEngine;

public class OptionItem : ResponseItem {

	UIButton button;
	UILabel label;

	Response response;
	
	void Awake () {
		button = GetComponent<UIButton>();
		button.onClick.Clear();
		EventDelegate.Add(button.onClick, Select);
	}

	void Select()
	{
		Messager.Broadcast("Response", response);
	}

	public override void Set(Response response)
	{
		if(response == null)
		{
			gameObject.SetActive(false);
			return;
		}
		this.response = response;
		GetComponent<UILabel>().text = response.Topic;
		gameObject.SetActive(true);
	}
}

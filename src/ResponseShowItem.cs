/*
 * Shows one response row: a null response hides the row, otherwise the topic is shown and the
 * stat-change arrows appear only if this response was seen before.
 */
using System;
using UnityEngine;

public class ResponseShowItem : ResponseItem
{
	public override void Set(Response response)
	{
		if (response == null)
		{
			gameObject.SetActive(false);
			return;
		}
        label.text = response.Topic;
        // Seen means the stored string under the question ID contains "<ID>", e.g. "<3>" for
        // response 3.
        bool seen = PlayerPrefs.GetString(response.QustionID).Contains("<" + response.ID + ">");
        changes.SetActive(seen);
        unknow.SetActive(!seen);
		if (seen)
		{
			SetSprite(voteChange, response.Support);
			SetSprite(fundChange, response.Fund);
			SetSprite(chaosChange, response.Chaos);
		}
		gameObject.SetActive(true);
        grid.enabled = true;
        grid.Reposition();
	}

    private void SetSprite(UISprite sprite, int change)
	{
		sprite.color = change > 0 ? Color.green : Color.red;
		sprite.transform.localRotation = change > 0 ? Quaternion.identity : Quaternion.Euler(0f, 0f, 180f);
		sprite.transform.parent.gameObject.SetActive(change != 0);
	}

	[SerializeField] GameObject changes;

    [SerializeField] GameObject unknow;

    [SerializeField] UILabel label;
    [SerializeField] UISprite voteChange;
    [SerializeField] UISprite fundChange;
    [SerializeField] UISprite chaosChange;

    [SerializeField] UIGrid grid;
}

/*
 * Fills the question view from a Question, pairing each slot in order with a response; rejecting
 * broadcasts "FAKENEWS" and waits once for "TaskEnds" before advancing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class QuestionPanel : MonoBehaviour
{
	public UILabel label_id;
	public UILabel label_topic;
	public UIWidget widget;
	public ConferencePanel ConferencePanel;

	public void Set(Question question)
	{
		label_id.text = question.ID;
		label_topic.text = question.Topic;
		var slots = items.GetEnumerator();
		var responses = question.responses.GetEnumerator();
		// Stays 538 only when every slot gets a response; any empty slot drops it to 440.
		int height = 538;
		while (slots.MoveNext())
		{
			if (responses.MoveNext())
			{
				slots.Current.Set(responses.Current);
			}
			else
			{
				height = 440;
				slots.Current.Set(null);
			}
		}
		widget.height = height;
		ISteam.SetStat("stat_question_number", question.ID);
		gameObject.SetActive(true);
	}

    public void Reject()
	{
		Messager.AddListener("TaskEnds", new Callback(TaskEnds));
		Messager.Broadcast("FAKENEWS");
	}

	void TaskEnds()
	{
		// Removing itself makes the listener fire once per Reject call.
		Messager.RemoveListener("TaskEnds", new Callback(TaskEnds));
		Messager.Broadcast("ToNext");
		ConferencePanel.RageUp();
	}

	public List<ResponseItem> items;
}

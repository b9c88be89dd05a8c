using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Archive of the press questions: one QuestionItem per question; clicking one shows the question
/// with its answers, those already given with their changes.
/// </summary>
public class QuestionWindow : UIWindow
{
    public QuestionItem itemPrefab;
    public UIGrid grid;

    public GameObject detail;
    public UILabel label_id;
    public UILabel label_topic;
    public List<ResponseItem> items;

    List<QuestionItem> listed = new List<QuestionItem>();
    List<Question> listedFrom;

    /// <summary>
    /// Lists the questions of the current story data, in place of those listed before.
    /// </summary>
    void Fill()
    {
        listed.Recycle();
        listedFrom = DataManager.Instance.storyData.questions;
        foreach (Question question in listedFrom)
        {
            QuestionItem item = PoolManager.Create(itemPrefab, grid.transform);
            listed.Add(item);
            item.Set(question.ID);
            // The clone was enabled before it knew its id; shown again, it reads its state.
            item.gameObject.SetActive(false);
            item.gameObject.SetActive(true);
        }
        grid.Reposition();
    }

    public override void Open()
    {
        base.Open();
        // Listed on first opening, and anew once other story data (another language) is loaded.
        if (listedFrom != DataManager.Instance.storyData.questions)
            Fill();
        detail.SetActive(false);
    }

    /// <summary>
    /// Fills one answer slot per response; spare slots are hidden.
    /// </summary>
    public void ShowQuestion(string id)
    {
        Question question = DataManager.Instance.storyData.questions.Find(q => q.ID == id);
        label_id.text = question.ID;
        label_topic.text = question.Topic;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Set(i < question.responses.Count ? question.responses[i] : null);
        }
        detail.SetActive(true);
    }
}

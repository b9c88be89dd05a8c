/*
 * One question tile whose unlock state lives in PlayerPrefs under its id. A present key means
 * unlocked, and a "<new>" marker in the stored string shows the red point. Clicking strips the
 * marker, saves the string, and asks the parent QuestionWindow to show the question.
 */
using UnityEngine;

public class QuestionItem : MonoBehaviour
{
    [SerializeField]
    private GameObject unlocked;

    [SerializeField]
    private GameObject unknowObj;

    [SerializeField]
    private GameObject redPoint;

    [SerializeField]
    private QuestionWindow window;

    [SerializeField]
    private string id;

    /// <summary>
    /// Writes the id into every child label, including inactive ones, at depth 5, and finds the
    /// window among the parents. OnEnable reads whatever id is set when the object becomes enabled.
    /// </summary>
    public void Set(string id)
    {
        this.id = id;

        foreach (UILabel label in this.GetComponentsInChildren<UILabel>(true))
        {
            label.text = id;
            label.depth = 5;
        }

        window = this.GetComponentInParent<QuestionWindow>();
        this.GetComponentInChildren<UIButton>();
    }

    void OnEnable()
    {
        if (PlayerPrefs.HasKey(id))
        {
            unknowObj.SetActive(false);
            unlocked.SetActive(true);
            redPoint.SetActive(PlayerPrefs.GetString(id).Contains("<new>"));
        }
        else
        {
            unknowObj.SetActive(true);
            unlocked.SetActive(false);
        }
    }

    public void OnBtnClick()
    {
        redPoint.SetActive(false);
        string s = PlayerPrefs.GetString(id).Replace("<new>", "");
        PlayerPrefs.SetString(id, s);
        window.ShowQuestion(id);
    }
}

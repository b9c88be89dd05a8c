/*
 * Shows the scenario button only when PlayerPrefs has a key equal to fileName, rechecked on every
 * enable. A click on an unlocked item asks the Director to show that scenario.
 */
using UnityEngine;

public class ScenarioItem : MonoBehaviour
{
    public UIButton button;
    public string fileName;

    private bool unlocked;

    private void OnEnable()
    {
        unlocked = PlayerPrefs.HasKey(fileName);
        button.gameObject.SetActive(unlocked);
    }

    public void OnBtnClicked()
    {
        if (!unlocked) return;
        Director.Instance.ShowScenario(fileName);
    }
}

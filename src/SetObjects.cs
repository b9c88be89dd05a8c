/*
 * Shows only the listed children when a string arrives on the configured message channel, and
 * hides the rest.
 */
using System.Linq;
using UnityEngine;

public class SetObjects : MonoBehaviour
{

    public string eventName;
    public GameObject[] array;

    void Awake()
    {
        Messager.AddListener<string>(eventName, SetActive);
    }

    private void OnDestroy()
    {
        Messager.RemoveListener<string>(eventName, SetActive);
    }

    public void SetActive(string args)
    {
        string[] names;
        // An empty string or the literal "null" hides every object in the array.
        if (string.IsNullOrEmpty(args) || args == "null")
        {
            foreach (var item in array)
            {
                item.SetActive(false);
            }
            return;
        }
        else
        {
            names = args.Split('|');
        }
        foreach (var item in array)
        {
            // Matching is by exact GameObject name; for example "A|C" activates objects named A
            // and C, and all others are deactivated.
            item.SetActive(names.Any(x => x == item.name));
        }
    }
}

/*
 * Builds a scrolling credits label line by line and moves it up each physics step while it has
 * text, or downward while revert is on.
 */
using UnityEngine;

public class StaffList : MonoBehaviour
{
    public UILabel label;
    public float speed = 1;
    public float revertSpeed = -3;
    string value = "";
    bool revert = false;

    public void AddText(string text)
    {
        // "clear" empties the text and moves the label back to its origin.
        if (text == "clear")
        {
            value = "";
            label.text = value;
            transform.localPosition = Vector3.zero;
            return;
        }
        if (text == "space")
        {
            // The blank line shows only after the next text line updates the label.
            value += "\n";
            return;
        }
        value = $"{value}{text}\n";
        label.text = value;
    }
    public void Revert(string value)
    {
        // Only the exact string "true" turns reverse scrolling on.
        revert = value == "true";
    }

    private void FixedUpdate()
    {
        if (revert)
        {
            transform.localPosition += new Vector3(0, revertSpeed);
            return;
        }
        // With no text and revert off, the label stays still.
        if (string.IsNullOrEmpty(value)) { return; }
        transform.localPosition += new Vector3(0, speed);
    }
}

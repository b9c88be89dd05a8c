using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderCall : Order
{
    public override Line type => Line.Call;

    private string fileName;
    private string subpath;

    public OrderCall(string fullLine) : base(fullLine)
    {
        subpath = "";
        string[] subs = fullLine.TrimStart(Order.marks).TrimEnd(Order.EndMarks).Trim().Split(Order.splitChars);
        fileName = subs[1];

        if (subs.Length > 2)
            subpath = subs[2];
    }

    public override IEnumerator Excute(TextScript script)
    {
        // A story counts as skippable once it has been started before; the PlayerPrefs key is the
        // file name.
        Global.skipable = PlayerPrefs.HasKey(fileName);
        yield return Singleton<DataManager>.Instance.storyData.Start(fileName, subpath);
        // The key is written only after the called story returns.
        PlayerPrefs.SetInt(fileName, 1);
        Global.skipable = false;
    }

    public override IEnumerator Resume()
    {
        yield return null;
    }
}

/*
 * Shows StreamingAssets/Story/<language>/News/<id>.news as one pooled label per line; a missing
 * file leaves the panel unchanged.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NewsPanel : MonoBehaviour
{
    public UILabel label;
    public ItemPanel panel;

    private List<UIWidget> spawnWidget = new List<UIWidget>();

    /// <summary>
    /// Labels accumulate across calls until OnDisable returns them all to the pool.
    /// </summary>
    public void Set(string id)
    {
        string file = $"{Application.streamingAssetsPath}/Story/{Config.language}/News/{id}.news";

        if (!File.Exists(file)) return;

        foreach (string line in File.ReadAllLines(file))
        {
            UILabel lineLabel = PoolManager.Create(label, panel.transform);
            Director.SetText(lineLabel, line);
            spawnWidget.Add(lineLabel);
        }
        panel.Reposition();
        panel.Resize();
    }

    void OnDisable()
    {
        spawnWidget.Recycle();
    }
}

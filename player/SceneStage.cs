using System.Linq;
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// The stage: the UI root sized as the editor set it; the screen lines of ImageSystem's picture
    /// layers tell their depth (and fill while a wipe runs).
    /// </summary>
    static partial void BuildStage()
    {
        var root = UI.GetComponent<UIRoot>();
        root.manualWidth = 1920;
        root.manualHeight = 1080;
        Looks.Add(lines =>
        {
            foreach (var panel in UI.GetComponentsInChildren<UIPanel>().Where(p => p.transform.parent == UI.transform))
            {
                var t = panel.GetComponentInChildren<UITexture>();
                if (t == null || t.mainTexture == null) continue;
                var line = $"texture {t.name}: {t.mainTexture.name} alpha {t.alpha:0.##} at {t.transform.localPosition} scale {t.transform.localScale}";
                var i = lines.IndexOf(line);
                if (i >= 0)
                    lines[i] = $"{line} layer {panel.depth}" + (t.type == UIBasicSprite.Type.Filled ? $" fill {t.fillAmount:0.##}" : "");
            }
        });
    }
}

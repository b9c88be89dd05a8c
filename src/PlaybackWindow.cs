using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The history window ("Playback"): each time it opens it shows the main label's last lines,
/// oldest first, as speaker and text.
/// </summary>
public class PlaybackWindow : UIWindow
{
    public UILabel label;

    public override void Open()
    {
        base.Open();
        label.text = string.Join("\n", Global.His.Select(order =>
        {
            var text = Regex.Replace(string.Concat(order.contents), @"#\S+#", TextLabel.Evaluator);
            return string.IsNullOrEmpty(order.name) ? text : string.Format("【{0}】{1}", order.name, text);
        }));
    }
}

/*
 * Lays out one chat balloon from an order. Text longer than lineSize is wrapped by setting the
 * label to a measured width, and shorter text sizes itself. Colours, the visible icon and the
 * label position then follow the sender type. height reports the taller of background and text,
 * plus 20.
 */
using UnityEngine;

public class BalloonMsg : MsgBase
{
    public UISprite bg;
    public UISprite icons, iconr;
    public int lineSize;
    public float width;

    public override int height { get => Mathf.Max(bg.height + 20, content.height + 20); }

    public override void Init(OrderMsg order)
    {
        var str = order.content;
        if (str.Length > lineSize)
        {
            content.label.overflowMethod = UILabel.Overflow.ResizeHeight;
            // Splits the text into near-even lines. For example, with lineSize 10 and 25
            // characters, lineCount is 3 and lineLength is 8, so the width is measured from the
            // first 9 characters.
            var lineCount = str.Length / lineSize + 1;
            var lineLength = str.Length / lineCount;
            content.label.width = (int)NGUIText.CalculatePrintedSize(str.Remove(lineLength + 1), content.label).x;
        }
        else
        {
            content.label.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
        content.text = str;

        switch (order.msgType)
        {
            case OrderMsg.Type.other:
                bg.color = Color.green;
                content.color = new Color(0.2f, 0.2f, 0.8f);
                icons.gameObject.SetActive(true);
                iconr.gameObject.SetActive(false);
                // The "other" type aligns the label's right edge with width; the "me" and "qq"
                // types keep it at the origin.
                content.label.transform.localPosition = new Vector3(width - content.label.width, 0);
                break;
            case OrderMsg.Type.me:
            case OrderMsg.Type.qq:
                bg.color = Color.white;
                content.color = Color.black;
                icons.gameObject.SetActive(false);
                iconr.gameObject.SetActive(true);
                content.label.transform.localPosition = Vector3.zero;
                break;
        }
    }
}

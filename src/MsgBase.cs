using UnityEngine;

/// <summary>
/// Base of a message balloon: shows one OrderMsg in its content label. height is the room it
/// takes in a list of messages.
/// </summary>
public abstract class MsgBase : MonoBehaviour
{
    /// <summary>
    /// The label of the message text.
    /// </summary>
    [System.Serializable]
    public class Content
    {
        public UILabel label;

        public string text
        {
            get { return label.text; }
            set { label.text = value; }
        }

        public Color color
        {
            get { return label.color; }
            set { label.color = value; }
        }

        public int height
        {
            get { return label.height; }
        }
    }

    public Content content = new Content();

    public virtual int height
    {
        get { return content.height; }
    }

    public virtual void Init(OrderMsg order)
    {
        content.text = order.content;
    }
}

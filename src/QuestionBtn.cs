/*
 * A UIButton whose first child label is white in the Normal state and black in every other state.
 */
using UnityEngine;

public class QuestionBtn : UIButton
{
    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        GetComponentInChildren<UILabel>().color = (state == State.Normal) ? Color.white : Color.black;
    }
}

/*
 * Drives this object's Animator from string messages sent through Messager. "Trump" messages
 * become a TrumpState, and its setter writes the face, state and side integers or fires the kick
 * trigger. "TrumpWalk" messages start a coroutine that moves the object along x to a target, sets
 * a stop state and broadcasts "TaskEnds". Listeners are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class Avatar : MonoBehaviour
{
    [SerializeField]
    Animator animator;

    TrumpState _state;


    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so animator is filled
    /// from the same GameObject.
    /// </summary>
    void Reset()
    {
        animator = GetComponent<Animator>();
    }

    public TrumpState state
    {
        get { return _state; }
        set
        {
            _state = value;
            // idle, Shrink, Sit and Rage pass their enum value as state with face 0; any value not
            // listed fires the kick trigger instead.
            switch (value)
            {
                case TrumpState.idle:
                case TrumpState.Shrink:
                case TrumpState.Sit:
                case TrumpState.Rage:
                    animator.SetInteger("face", 0);
                    animator.SetInteger("state", (int)value);
                    break;
                case TrumpState.StopLeft:
                case TrumpState.WalkLeft:
                    animator.SetInteger("face", 1);
                    // side counts from the stop state in TrumpState's numbering: 0 stands, 1 walks.
                    animator.SetInteger("side", (int)value - (int)TrumpState.StopLeft);
                    break;
                case TrumpState.StopRight:
                case TrumpState.WalkRight:
                    animator.SetInteger("face", 2);
                    animator.SetInteger("side", (int)value - (int)TrumpState.StopRight);
                    break;
                default:
                    animator.SetTrigger("kick");
                    break;
            }
        }
    }

    private void Awake()
    {
        Messager.AddListener<string>("Trump", Act);
        Messager.AddListener<string>("TrumpWalk", Walk);
    }

    private void OnDestroy()
    {
        Messager.RemoveListener<string>("Trump", Act);
        Messager.RemoveListener<string>("TrumpWalk", Walk);
    }

    void Act(string act)
    {
        switch (act)
        {
            case "手风琴":
                state = TrumpState.Shrink;
                break;
            case "Rage":
                state = TrumpState.Rage;
                break;
            case "Stop":
                // A positive x scale picks StopLeft. StopAllCoroutines cancels a running walk, so
                // that walk's final stop state and its TaskEnds broadcast never happen.
                state = (transform.localScale.x > 0) ? TrumpState.StopLeft : TrumpState.StopRight;
                StopAllCoroutines();
                break;
            case "kick":
                animator.SetTrigger("kick");
                break;
            default:
                // Enum.Parse throws if the string names no TrumpState member.
                state = (TrumpState)System.Enum.Parse(typeof(TrumpState), act);
                break;
        }
    }

    void Walk(string dest)
    {
        int dst = Tools.ToInt(dest);
        StartCoroutine(Walk(dst));
    }

    public float walkSpeed =150f;

    System.Collections.IEnumerator Walk(float x)
    {
        bool right = x > transform.localPosition.x;//目的地在右侧
        state = right ? TrumpState.WalkRight : TrumpState.WalkLeft;
        float speed = right ? walkSpeed : -walkSpeed;
        // The loop ends once the object is within two frames' travel of the target. At 60 fps that
        // is 150/60 = 2.5 units per frame, so it stops within 5 units.
        while (Mathf.Abs(transform.localPosition.x - x) > Time.deltaTime * walkSpeed * 2)
        {
            transform.localPosition += Vector3.right * speed * Time.deltaTime ;
            yield return null;
        }
        // The snap removes the leftover gap. The two-argument Vector3 constructor sets z to 0.
        transform.localPosition = new Vector3(x,transform.localPosition.y);

        state = right ? TrumpState.StopRight : TrumpState.StopLeft;
        Messager.Broadcast("TaskEnds");
    }
}

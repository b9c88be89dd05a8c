/*
 * Swings a door about its local Y axis toward 0 or angle times direction. Open or Close sets the
 * target angle and plays the matching clip when the state changes, and FixedUpdate rotates by
 * smooth degrees per step. On arrival it runs the onOpened or onClosed delegates.
 * ExecuteInEditMode lets these methods run in the editor as well.
 */
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class door : MonoBehaviour
{
    public float smooth;
    AudioSource audioSource;
    public AudioClip open;
    public AudioClip close;

    public int direction = 1; //开门方向 1：正 -1：反 其他0
    public int angle = 75;

    public List<EventDelegate> onOpened;
    public List<EventDelegate> onClosed;

    int target = 0;
    bool swinging = false;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    [ContextMenu("open")]
    public void Open()
    {
        // Sound and motion start only from the closed target, so repeat Open calls stay silent but
        // still update the target.
        if (target == 0)
        {
            audioSource.clip = open;
            audioSource.Play();
            swinging = true;
        }
        // With angle 75, direction 1 opens to 75 degrees and -1 to -75, while 0 keeps the door
        // shut.
        target = angle * direction;
    }

    [ContextMenu("close")]
    public void Close()
    {
        if (target != 0)
        {
            audioSource.clip = close;
            audioSource.Play();
            swinging = true;
        }
        target = 0;
    }

    void FixedUpdate()
    {
        if (swinging)
        {
            // RotateTowards never overshoots, so the door lands on the target.
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(0, target, 0), smooth);
            // Unity's Quaternion equality tolerates tiny differences, so arrival is detected once
            // the door reaches the target.
            if (transform.localRotation == Quaternion.Euler(0, target, 0))
            {
                swinging = false;
                if (target == 0)
                {
                    EventDelegate.Execute(onClosed);
                }
                else
                {
                    EventDelegate.Execute(onOpened);
                }
            }
        }
    }
}

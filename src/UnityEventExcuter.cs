/*
 * Fires the serialized UnityEvent whenever its public method is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityEventExcuter : MonoBehaviour {

    public UnityEvent excute;

    public void Excute()
    {
        excute.Invoke();
    }
}

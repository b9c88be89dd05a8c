/*
 * Spins the object one degree per second about its up axis.
 */
using UnityEngine;

public class Sky : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime);
    }
}

/*
 * Shakes the object it is attached to, usually a camera, in answer to Messager events while
 * enabled. The "摇头" and "Denine" messages run a horizontal sine swing. A CameraSet order of type
 * Shake runs a one-second random jitter with a slight zoom.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class Shake:MonoBehaviour
{
    private float amplitude = -50;
    void OnEnable()
    {
        Messager.AddListener("摇头", Denine);
        Messager.AddListener("Denine", Denine);
        Messager.AddListener<OrderCamera>("CameraSet", Camera);
    }

    void OnDisable()
    {
        Messager.RemoveListener("摇头", Denine);
        Messager.RemoveListener("Denine", Denine);
        Messager.RemoveListener<OrderCamera>("CameraSet", Camera);
    }

    void Denine()
    {
        // x = sin(4πt) times -50, so each unit of t gives two full swings of 50 units, first
        // toward negative x.
        StartCoroutine(Tools.Tween((t) => transform.localPosition = new Vector3(Mathf.Sin(t * Mathf.PI * 4) * amplitude, 0), 1, 1));
    }

    public void Excute()
    {
        StartCoroutine(Do());
    }

    IEnumerator Do()
    {
        var cam = GetComponent<Camera>();
        // As timer falls from 1 to 0, the jitter radius shrinks from 50 to 0 and orthographic size
        // returns from 0.95 to 1, then both are set exactly.
        for (float timer = 1; timer > 0; timer -= Time.deltaTime)
        {
            transform.localPosition = UnityEngine.Random.insideUnitCircle * timer * 50;
            if (cam)
            {
                cam.orthographicSize = Mathf.Lerp(1, 0.95f, timer);
            }
            yield return null;
        }
        transform.localPosition = Vector3.zero;
        if (cam)
        {
            cam.orthographicSize = 1;
        }
    }

    public void Camera(OrderCamera order)
    {
        if (order.camType == OrderCamera.Type.Shake)
        {
            Excute();
        }
    }
}

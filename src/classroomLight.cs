/*
 * Switches a classroom light set between on and off. It moves the switch model, toggles the Light
 * components, swaps renderer materials, and sets this object's active state. On runs from OnEnable
 * and Off from OnDisable, so activating or deactivating the object from outside keeps the lights
 * in step. Calling Off on an active object deactivates it, which triggers OnDisable and runs Off a
 * second time.
 */
using UnityEngine;

public class classroomLight : MonoBehaviour
{
    public Transform Swich;
    public Material[] light_on;
    public Material[] light_off;
    public MeshRenderer[] lights;
    bool active = false;

    [SerializeField]
    Light[] _lights;

    /// <summary>
    /// Flips between on and off based on the last state set.
    /// </summary>
    public void Light()
    {
        if (active)
            Off();
        else
            On();
    }

    public void On()
    {
        active = true;
        if (Swich != null)
        {
            // Tilts the switch model -8 degrees on X for on, and +8 for off.
            Swich.localEulerAngles = new Vector3(-8, 0, 0);
        }
        gameObject.SetActive(true);
        foreach (var item in _lights)
        {
            item.enabled = true;
        }
        foreach (var item in lights)
        {
            item.materials = light_on;
        }
    }
    public void Off()
    {
        active = false;
        // From OnDisable the object is already deactivating, so it is not deactivated again.
        if (gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(false);
        }
        if (Swich != null)
        {
            Swich.localEulerAngles = new Vector3(8, 0, 0);
        }
        foreach (var item in _lights)
        {
            item.enabled = false;
        }
        foreach (var item in lights)
        {
            item.materials = light_off;
        }
    }

    /// <summary>
    /// Activation always drives the lights on.
    /// </summary>
    void OnEnable()
    {
        On();
    }
    void OnDisable()
    {
        Off();
    }
}

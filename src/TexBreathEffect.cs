/*
 * Pulses a texture's alpha with a sine wave and swaps to the next texture in the list, wrapping
 * around, while it is invisible.
 */
using System.Collections.Generic;
using UnityEngine;

public class TexBreathEffect : MonoBehaviour
{
    public float rate = 1;
    public UITexture target;
    public List<Texture> texs;

    bool changed = false;
    int textureIndex = 0;
    private void Update()
    {
        // Alpha swings from -0.05 to 0.95, so it reaches zero briefly near each minimum of the
        // wave.
        float alpha = Mathf.Sin(Time.time * rate) / 2 + 0.45f;
        target.alpha = alpha;
        if (alpha <= 0 && !changed)
        {
            changed = true;
            textureIndex++;
            if (textureIndex >= texs.Count)
            {
                textureIndex = 0;
            }
            target.mainTexture = texs[textureIndex];
        }
        // The flag resets only past 0.5, so each trough swaps exactly once.
        if (alpha >= 0.5f)
        {
            changed = false;
        }
    }
}

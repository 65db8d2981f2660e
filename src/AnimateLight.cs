/*
 * Pulses a renderer's emission: Animate restarts a repeating call to animating every 0.02 s, which
 * steps a value between MinValue and MaxValue and scales a fixed emission colour by it. Settings
 * that are zero or negative fall back to defaults.
 */
using UnityEngine;

public class AnimateLight : MonoBehaviour
{
    Renderer rend;
    public float speed;
    public float MaxValue;
    public float MinValue;
    bool up;
    float value;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    public void Animate()
    {
        CancelInvoke("animating");
        InvokeRepeating("animating", 0.1f, 0.02f);
    }

    public void StopAnimating()
    {
        CancelInvoke("animating");
    }
    void animating()
    {
        if(speed <= 0)
        {
            speed = 0.01f;
        }

        if(MinValue <= 0)
        {
            MinValue = 0.1f;
        }
        if (MaxValue <= 0)
        {
            MaxValue = 1.5f;
        }
        float rate;
        if (up == false)
        {
            rate = -speed;
        }
        else
        {
            rate = speed;
        }
        // The direction flips only after rate has been chosen, so the value passes each bound by
        // one step before it turns. For example, with MinValue 0.1 and speed 0.01, a value of 0.1
        // still drops to 0.09 first.
        if (value >= MaxValue)
        {
            up = false;
        }
        else if (value <= MinValue)
        {
            up = true;
        }
        value += rate;
        rend.material.SetVector("_EmissionColor", new Vector4(2f, 0.2758631f, 0f) * (value));
    }
}

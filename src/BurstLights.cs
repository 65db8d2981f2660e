using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a charge state on either three lights or one by swapping the material on each light's
/// renderer and starting or stopping its AnimateLight.
/// </summary>
public class BurstLights : MonoBehaviour {


    public Material TurnOff;
    public Material LoadingMaterial;
    private Material ReadyMaterial;

    private List<Renderer> LightRenders = new List<Renderer>();

    public AnimateLight[] Lights;

    private void Start()
    {
        foreach(AnimateLight src in Lights)
        {
            LightRenders.Add(src.GetComponent<Renderer>());
        }
        if (Lights.Length == 1)
        {
            // OneLight is only ever forced on here, never off, so a value set in the inspector is
            // kept when there are several lights.
            OneLight = true;
        }

        // Must run after LightRenders is filled, and Lights must not be empty. Reading
        // Renderer.material gives a per-renderer instance, and that one instance is then shared as
        // the ready material by every light.
        ReadyMaterial = LightRenders[0].material;
    }

    public enum LightTypes { Car, Player }
    public LightTypes Type;

    public bool OneLight;

    /// <summary>
    /// Multi-light mode needs at least three renderers. -1 turns all off; 0, 1 or 2 make that light
    /// loading and animated, with the lights before it ready; 3 makes all ready. Any other value
    /// only stops the animations.
    /// </summary>
    public void UpdateLights(int value) {
        if (!OneLight)
        {
            foreach (AnimateLight src in Lights)
            {
                src.StopAnimating();
            }

            switch (value)
            {
                case -1:
                    ChangeLight(LightRenders[0], 1);
                    ChangeLight(LightRenders[1], 1);
                    ChangeLight(LightRenders[2], 1);
                    break;
                case 0:
                    ChangeLight(LightRenders[0], 2);
                    ChangeLight(LightRenders[1], 1);
                    ChangeLight(LightRenders[2], 1);
                    Lights[0].Animate();
                    break;
                case 1:
                    ChangeLight(LightRenders[0], 3);
                    ChangeLight(LightRenders[1], 2);
                    ChangeLight(LightRenders[2], 1);
                    Lights[1].Animate();
                    break;
                case 2:
                    ChangeLight(LightRenders[0], 3);
                    ChangeLight(LightRenders[1], 3);
                    ChangeLight(LightRenders[2], 2);
                    Lights[2].Animate();
                    break;
                case 3:
                    ChangeLight(LightRenders[0], 3);
                    ChangeLight(LightRenders[1], 3);
                    ChangeLight(LightRenders[2], 3);
                    break;
            }
        }
        else
        {
            // The single light reacts only to -1, 0 and 3. Values 1 and 2 leave its material and
            // animation unchanged.
            switch (value)
            {
                case -1:
                    ChangeLight(LightRenders[0], 1);
                    break;
                case 0:
                    ChangeLight(LightRenders[0], 2);
                    Lights[0].Animate();
                    break;
                case 3:
                    Lights[0].StopAnimating();
                    ChangeLight(LightRenders[0], 3);
                    break;
            }
        }
    }

    /// <summary>
    /// When ON, a single light is turned off and animated, while three lights all switch to the
    /// brighter boost emission.
    /// </summary>
    public void BoostLigths(bool ON)
    {

        if (OneLight)
        {
            foreach (AnimateLight src in Lights)
            {
                src.StopAnimating();
            }
            if (ON)
            {
                ChangeLight(LightRenders[0], 1);
                Lights[0].Animate();
            }
            else
            {
                Lights[0].StopAnimating();
                ChangeLight(LightRenders[0], 3);
            }

        }
        else
        {
            foreach (AnimateLight src in Lights)
            {
                src.StopAnimating();
            }
            if (ON)
            {
                ChangeLight(LightRenders[0], 4);
                ChangeLight(LightRenders[1], 4);
                ChangeLight(LightRenders[2], 4);
            }
            else
            {
                ChangeLight(LightRenders[0], 3);
                ChangeLight(LightRenders[1], 3);
                ChangeLight(LightRenders[2], 3);
            }

        }
        
    }

    /// <summary>
    /// Codes: 1 off, 2 loading, 3 ready, 4 boost. Any other code leaves the material unchanged.
    /// </summary>
    void ChangeLight(Renderer L, int value)
    {
        switch (value)
        {
            case 1:
                L.material = TurnOff;
                break;
            case 2:
                L.material = LoadingMaterial;
                break;
            case 3:
                // ReadyMaterial is shared, so this changes the emission of every light already
                // using it. Code 3 gives (3, 0.414, 0, 0) and code 4 gives (8, 1.103, 0, 0).
                ReadyMaterial.SetVector("_EmissionColor", new Vector4(2f, 0.2758631f, 0f) * 1.5f);
                L.material = ReadyMaterial;
                break;
            case 4:
                ReadyMaterial.SetVector("_EmissionColor", new Vector4(2f, 0.2758631f, 0f) * 4f);
                L.material = ReadyMaterial;
                break;
        }
    }
}

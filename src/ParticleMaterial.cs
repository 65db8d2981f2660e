using UnityEngine;

/// <summary>
/// Only holds an emission colour and material set in the inspector.
/// </summary>
public class ParticleMaterial : MonoBehaviour
{
    public Color EmisionColor;
    public Material mat;

    // Update is called once per frame
    void Update()
    {
        
    }
}

using UnityEngine;

//Glow around something the member in focus can use (Glow: the outline object, optional)
public class Highlight : MonoBehaviour
{
    public GameObject Glow;
    [HideInInspector] public bool Showing;

    public void Show(bool on)
    {
        Showing = on;
        if (Glow != null)
        {
            Glow.SetActive(on);
        }
    }
}

using UnityEngine;

//The roof of a station: solid only while the member in focus is near (StationArea)
public class StationRoof : MonoBehaviour
{
    public void EnableColliders(bool on)
    {
        foreach (Collider col in GetComponentsInChildren<Collider>())
        {
            col.enabled = on;
        }
    }
}

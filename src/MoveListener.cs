using UnityEngine;
//Move the listener according to the camera position
public class MoveListener : MonoBehaviour
{
    Transform Camara;
    void Start()
    {
        Camara = Camera.main.transform;
    }
    void Update()
    {
        // Tracks camera x and y but keeps z pinned at -1.
        Vector3 newPos = new Vector3(Camara.position.x, Camara.position.y, -1);
        this.transform.position = newPos;
    }
}

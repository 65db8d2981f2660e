using UnityEngine;

//Main camera: follows the member in focus on x/y; Zoom (set by Character.ChangeZoom) moves it back
public class CameraFollow : MonoBehaviour
{
    Transform target;
    [HideInInspector] public float Zoom;
    float distance;

    void Start()
    {
        distance = transform.position.z;
    }

    public void ChangeTarget(Transform newTarget)
    {
        target = newTarget;
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = new Vector3(target.position.x, target.position.y, distance - Zoom);
        }
    }
}

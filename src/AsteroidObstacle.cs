/*
 * Randomises an obstacle on start: its scale is uniform or per axis within minSize..maxSize, its
 * mass is mapped linearly from that size into minMass..maxMass, it gets a random rotation, and
 * then its inertia tensor is recomputed for the new shape.
 */
using UnityEngine;

public class AsteroidObstacle : MonoBehaviour
{
    public float minSize;
    public float maxSize;
    public float minMass;
    public float maxMass;
    Rigidbody rig;
    [Tooltip("On: sizes will be equal in all directions")]
    public bool Spherical;
    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody>();
        if (Spherical)
        {
            float scale = Random.Range(minSize, maxSize);
            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            transform.localScale = new Vector3(Random.Range(minSize, maxSize), Random.Range(minSize, maxSize), Random.Range(minSize, maxSize));
        }
        // Dividing by the length of Vector3.one makes a uniform scale map as itself. For example,
        // sizes 1..3, masses 10..50 and scale 2 give 10 + 1*40/2 = 30.
        rig.mass = map(transform.localScale.magnitude / Vector3.one.magnitude, minSize, maxSize, minMass, maxMass);
        transform.rotation = Quaternion.Euler(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
        rig.ResetInertiaTensor();
    }
    float map(float s, float a1, float a2, float b1, float b2)
    {
        return b1 + (s - a1) * (b2 - b1) / (a2 - a1);
    }
}

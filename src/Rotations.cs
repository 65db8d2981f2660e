/*
 * Turns a body to face its motion while its character is focused and moving, then eases it back to
 * a rest rotation once it nearly stops. The rest rotation is target's rotation when one is set;
 * otherwise it is one of two fixed rotations about the Y axis, chosen by the current yaw.
 */
using UnityEngine;

public class Rotations : MonoBehaviour
{
    public float force = 0.1f;
    [HideInInspector]
    public Transform target;
    Rigidbody rig;
    Quaternion startRotation;
    bool Once;
    [HideInInspector]
    public Character character;
    SpaceShip ship;
    // Start is called before the first frame update
    void Start()
    {
        character = GetComponent<Character>();
        startRotation = transform.rotation;
        rig = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if(character != null)
        {
            if(character.Focused && GameManager.instance.InputsON)
            {
                // force is compared with the squared speed; with the default 0.1 this means a
                // speed above about 0.32.
                if (rig.velocity.sqrMagnitude > force)
                {
                    rig.angularVelocity = Vector3.zero;
                    if(character.Driving)
                    {
                        // While driving, the look direction keeps z fixed at 1, so a velocity of
                        // (2,0,0) aims along (2,0,1) rather than straight sideways.
                        Vector3 normalize = new Vector3(rig.velocity.x, rig.velocity.y, 1);
                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(normalize), 0.05f);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(rig.velocity), 0.05f);
                    }
                    Once = true;
                }
            }
        }
        if (rig.velocity.sqrMagnitude < 0.1f)
        {
            // Once records that steering ran, so the kinematic toggle below happens a single time
            // per stop.
            if (Once)
            {
                rig.isKinematic = true;
                rig.isKinematic = false;
                Once = false;
            }
            float rotY = transform.eulerAngles.y;
            if (target == null)
            {
                Quaternion defaultRot;
                if (rotY > 0 && rotY < 180)
                {
                    defaultRot = new Quaternion(0, 0.7f, 0, 0.7f);
                    transform.rotation = Quaternion.Lerp(transform.rotation, defaultRot, 0.03f);
                }
                else
                {
                    defaultRot = new Quaternion(0, 0.7f, 0, -0.7f);
                    transform.rotation = Quaternion.Lerp(transform.rotation, defaultRot, 0.03f);
                }
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, 0.05f);
            }
        }
    }
}

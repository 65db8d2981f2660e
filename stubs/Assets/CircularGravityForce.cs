// Stand-in for the Circular Gravity Force asset (CircularGravityForce.CGF): when Enable, each physics step pulls
// every Rigidbody within Size of its position towards its centre.
using System.Collections.Generic;
using UnityEngine;

namespace CircularGravityForce
{
    public class CGF : MonoBehaviour
    {
        [System.Serializable]
        public class ForcePositionProperties
        {
            public List<Collider> ClosestColliders = new List<Collider>();
        }

        public bool Enable = true;
        public float Size = 5f;
        public float ForcePower = 10f;
        public ForcePositionProperties _forcePositionProperties = new ForcePositionProperties();

        void FixedUpdate()
        {
            if (!Enable) return;
            Vector3 centre = transform.position;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                Vector3 d = centre - rb.transform.position;
                if (d.magnitude <= Size) rb.AddForce(d.normalized * ForcePower);
            }
        }
    }
}

using UnityEngine;

//On the SpaceChecker prefab: is this spot free for the car, no solid collider (on GameManager.layerMask) inside its box?
public class CheckSpace : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 1f);//GameManager.CallCar leaves it behind
    }

    public bool Check()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        foreach (Collider col in Physics.OverlapBox(transform.position, box.size / 2, Quaternion.identity, GameManager.instance.layerMask))
        {
            if (!col.isTrigger)
            {
                return false;
            }
        }
        return true;
    }
}

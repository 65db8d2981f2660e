using UnityEngine;

//A "Boost" pickup (trigger): taken by the car, it is gone
public class BoostParticle : MonoBehaviour
{
    public void Remove()
    {
        gameObject.SetActive(false);
    }
}

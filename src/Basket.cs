using UnityEngine;

public class Basket : MonoBehaviour
{
    [HideInInspector]
    public Transform Hand;
    [HideInInspector]
    public bool Track;
    [HideInInspector]
    public bool Succes;
    [HideInInspector]
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the hand only while Track is set and a Hand is assigned. Succes is read by
        // BasketballNet when the ball hits the net.
        if (Hand && Track)
        {
            transform.position = Hand.position;
        }
    }
}

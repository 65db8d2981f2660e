/*
 * Plays a success or fail sound when a ball enters the net, choosing by the Succes flag on the
 * Basket found among the ball's parents; a success also fires the net's "Net" animation trigger.
 * Both sound instances are created once in Start and reused.
 */
using UnityEngine;
using FMODUnity;


public class BasketballNet : MonoBehaviour
{
    public Animator anim;
    FMOD.Studio.EventInstance BasketSucces;
    FMOD.Studio.EventInstance BasketFail;
    void Start()
    {
        BasketSucces = RuntimeManager.CreateInstance("event:/UI/MiniGames/BasketLaunchSuccess");
        BasketFail = RuntimeManager.CreateInstance("event:/UI/MiniGames/BasketLaunchFail");
        BasketFail.setParameterByName("Action", 1);
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        BasketSucces.release();
        BasketFail.release();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ball"))
        {
            Basket cBall = other.GetComponentInParent<Basket>();  

            // Balls with no Basket among their parents are ignored.
            if (cBall != null)
            {
                if (cBall.Succes)
                {
                    BasketSucces.start();
                    anim.SetTrigger("Net");
                }
                else
                {
                    BasketFail.start();
                }
            }
        }
    }
}

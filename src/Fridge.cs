using UnityEngine;

//The food of a home: InteractableGroup eats from it and says the empty line when it runs out
public class Fridge : MonoBehaviour
{
    public float FoodSupply = 100f;
    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void LowerSupply(float value)
    {
        FoodSupply = Mathf.Max(FoodSupply - value, 0f);
    }

    //Opens the door for that many seconds
    public void Open(float seconds)
    {
        anim.SetBool("Open", true);
        CancelInvoke("Close");
        Invoke("Close", seconds);
    }

    void Close()
    {
        anim.SetBool("Open", false);
    }

    public void Empty()
    {
        FoodSupply = 0f;
        anim.SetBool("Empty", true);
    }
}

using UnityEngine;

/// <summary>
/// A pointer bounces between 0 and 100 percent, and a click succeeds when it is within
/// succesThreshold of the target value.
/// </summary>
public class SkillCheck : MonoBehaviour
{

    public Transform StartPoint;
    public Transform EndPoint;
    public GameObject Pointer;
    public GameObject SuccesObj;
    public float succesThreshold = 5f;
    [HideInInspector]
    public float pointerValue;
    [HideInInspector]
    public float StartY;
    [HideInInspector]
    public float EndY;
    private float speed = 1f;
    public float minSpeed = 50f;
    public float maxSpeed = 90f;

    private bool GoingUp;
    [HideInInspector]
    public float SuccesValue;
    public float reward = 3f;

    public bool Playing;

    private Animator anim;

    private MiniGame game;

    void Start()
    {
        game = GetComponent<MiniGame>();
        anim = GetComponent<Animator>();
        StartY = StartPoint.localPosition.y;
        EndY = EndPoint.localPosition.y;
        ResetGame();
    }

    public UnityEngine.UI.Text percentage;

    void ResetGame()
    {
        if (Basket)
        {
            RewardText.text = "Good shot";
            Title.text = "Space Jam";
        }
        // The speed is in percent per second: 50 to 90 crosses the full bar in about 1.1 to 2 s.
        speed = Random.Range(minSpeed, maxSpeed);
        succesThreshold = Random.Range(3.5f, 7.5f);
        // Scales the target marker with the window: a threshold of 3.5 gives 0.5 and 7.5 gives
        // 1.3.
        float aux = map(succesThreshold-1f, 2.5f, 7.5f,0.5f, 1.5f);
        SuccesObj.transform.localScale = new Vector3(SuccesObj.transform.localScale.x, aux, SuccesObj.transform.localScale.z);
        // The int overload gives whole values from 0 to 99. Targets near the ends are pulled
        // inward by the threshold, so 5 with a threshold of 4 becomes 9.
        SuccesValue = Random.Range(0, 100);
        if (SuccesValue < 10f)
        {
            SuccesValue += succesThreshold;
        }
        if (SuccesValue > 90f)
        {
            SuccesValue -= succesThreshold;
        }

        pointerValue = 0;
        float posY = map(SuccesValue, 0, 100, StartY, EndY);
        SuccesObj.transform.localPosition = new Vector3(SuccesObj.transform.localPosition.x, posY, SuccesObj.transform.localPosition.z);
        float posYPointer = map(0, 0, 100, StartY, EndY);
        Pointer.transform.localPosition = new Vector3(Pointer.transform.localPosition.x, posYPointer, Pointer.transform.localPosition.z);
        if (Basket)
        {
            GameManager.instance.targetChar.BasketStart();
        }
        PlayerTurn = true;
    }




    void Update()
    {
        if (Playing && PlayerTurn)
        {
            if (Input.GetButtonDown("Click"))
            {
                // The window spans twice succesThreshold, centred on SuccesValue.
                if (Mathf.Abs(pointerValue - SuccesValue) <= succesThreshold)
                {
                    Success();
                }
                else
                {
                    Fail();
                }
            }
            else
            {
                // The pointer turns around only after passing a bound, so it can overshoot 0 or
                // 100 by one frame's step.
                if (GoingUp)
                {

                    if (pointerValue >= 100f)
                    {
                        GoingUp = false;
                    }
                    else
                    {
                        pointerValue += speed * Time.deltaTime;
                    }
                }
                else
                {
                    if (pointerValue <= 0f)
                    {
                        GoingUp = true;
                    }
                    else
                    {
                        pointerValue -= speed * Time.deltaTime;
                    }
                }
                float posY = map(pointerValue, 0, 100, StartY, EndY);
                Pointer.transform.localPosition = new Vector3(Pointer.transform.localPosition.x, posY, Pointer.transform.localPosition.z);
                percentage.text = ((int)pointerValue).ToString() + "%";
            }
        }
    }

    public void Show()
    {
        anim.SetBool("Show", true);
        Playing = true;
        ResetGame();
    }

    public void Hide()
    {
        // Drops a pending ResetGame so a hidden check is not re-armed.
        CancelInvoke("ResetGame");

        if (Basket)
        {
            GameManager.instance.targetChar.StopBasket();
        }

        anim.SetBool("Show", false);
        Playing = false;
    }

    void Success()
    {
        PlayerTurn = false;
        if (Basket)
        {
            GameManager.instance.targetChar.BasketStartShoting(true);
            game.BasketSucces();
        }
        else
        {
            game.Success(reward);
        }
        anim.SetTrigger("Success");
        if (Basket)
        {
            // Basket rounds wait 3 s so the shot can play out.
            Invoke("ResetGame", 3f);
        }
        else
        {
            Invoke("ResetGame", 0.5f);
        }
    }

    void Fail()
    {
        PlayerTurn = false;
        if (Basket)
        {
            GameManager.instance.targetChar.BasketStartShoting(false);
            game.BasketFail();
        }
        else
        {
            game.Fail();
        }
        anim.SetTrigger("Fail");
        if (Basket)
        {
            Invoke("ResetGame", 3f);
        }
        else
        {
            Invoke("ResetGame", 1f);
        }
    }

    /// <summary>
    /// Linear remap of s from a1..a2 to b1..b2, which needs a1 ≠ a2.
    /// </summary>
    float map(float s, float a1, float a2, float b1, float b2)
    {
        return b1 + (s - a1) * (b2 - b1) / (a2 - a1);
    }
    
    public bool Basket;
    bool PlayerTurn;

    public UnityEngine.UI.Text Title;
    public UnityEngine.UI.Text RewardText;
}

using UnityEngine;

//One member of the family: focus, use, speech, seat in the car
public class Character : MonoBehaviour
{
    public enum Type { Adult, Kid, Baby }
    public Type type;
    [HideInInspector] public Stats stats;
    public bool Focused;
    [HideInInspector] public int ID;
    [HideInInspector] public bool Driving;
    [HideInInspector] public bool Interacting;
    [HideInInspector] public GameObject NearUsableObj;
    [HideInInspector] public bool inStation;
    [HideInInspector] public Rigidbody rig;
    [HideInInspector] public Rotations rotations;
    [HideInInspector] public Propeller propeller;
    public Interactable WorkInteractable;
    public TaskReader WorkTask;
    Station station;
    Basket ball;

    void Awake()
    {
        rig = GetComponent<Rigidbody>();
        stats = GetComponent<Stats>();
        propeller = GetComponent<Propeller>();
        rotations = GetComponent<Rotations>();
    }

    void Start()
    {
        //Adults read their task from their job
        if (WorkTask == null && WorkInteractable != null)
        {
            WorkTask = WorkInteractable.task;
        }
        UpdatePropeller();
    }

    void Update()
    {
        UpdatePropeller();
    }

    //Propeller reads the input, so only the member in focus that is free to fly has it on
    void UpdatePropeller()
    {
        if (propeller != null)
        {
            propeller.enabled = Focused && !Driving && !Interacting && !stats.Dead;
        }
    }

    //One member in focus: taking it clears the others (CharactersInOrder keeps the dead, unlike GameManager.Players)
    public void ChangeFocus(bool focus)
    {
        if (focus)
        {
            foreach (Character c in GameManager.instance.CharactersInOrder)
            {
                c.Focused = false;
            }
        }
        Focused = focus;
        UpdatePropeller();
    }

    //Action on the car, a place or anything near that set itself as usable
    public void Use()
    {
        if (NearUsableObj != null && !Driving && !Interacting && !stats.Dead && GameManager.instance.InputsON)
        {
            NearUsableObj.SendMessage("Action");
        }
    }

    //Lets go of the gravity of the station the member is in
    public void DisableCGF()
    {
        if (station != null)
        {
            station.EnableCGF(false);
        }
    }

    public void SaySomething(string text)
    {
        GameManager.instance.SpawnMessage(text, transform, ID, 1, Msj.BackgroundType.Normal);
    }

    //Seated in the car (SpaceShip parents it to the seat) or out of it
    public void InShip(bool inside)
    {
        Driving = inside;
        rig.isKinematic = inside;
        if (inside)
        {
            rig.velocity = Vector3.zero;
        }
        else
        {
            transform.SetParent(null);
        }
        foreach (Collider col in GetComponentsInChildren<Collider>())
        {
            col.enabled = !inside;
        }
        rotations.enabled = !inside && !stats.Dead;
        UpdatePropeller();
    }

    public void ChangeZoom(float zoom)
    {
        Camera.main.GetComponent<CameraFollow>().Zoom = zoom;
    }

    //Basketball minigame: the ball follows the hand until the shot
    public void BasketStart()
    {
        GameObject b = GameObject.FindGameObjectWithTag("Ball");
        if (b != null)
        {
            ball = b.GetComponentInParent<Basket>();
            ball.Hand = transform;
            ball.Track = true;
        }
    }

    //The shot: the ball flies into the net, which answers a good shot and a miss
    public void BasketStartShoting(bool success)
    {
        if (ball != null)
        {
            ball.Succes = success;
            ball.Track = false;
            ball.transform.position = FindObjectOfType<BasketballNet>().transform.position;
        }
    }

    public void StopBasket()
    {
        if (ball != null)
        {
            ball.Track = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<StationArea>() != null)
        {
            inStation = true;
            station = other.GetComponentInParent<Station>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<StationArea>() != null)
        {
            inStation = false;
            station = null;
        }
    }
}

using UnityEngine;

//One usable spot of an InteractableGroup (a seat at the table, a desk at work): the member sits here
public class Interactable : MonoBehaviour
{
    [HideInInspector] public bool Interacting;
    [HideInInspector] public Character character;//The member on this spot
    public int price;//Paid to use it
    public TaskReader task;//The hours of the job or school of this spot
    public MiniGame miniGame;//The work minigame shown while the member on this spot is in focus
    public float WorkRate = 0.1f;//The work bar of GameManager, while working
    public float WorkTotal = 100f;
    public float Food = 1f;//Hunger taken away each game minute when eating at home

    InteractableGroup group;
    SkillBar skillBar;
    bool CanLeave;

    void Start()
    {
        group = GetComponentInParent<InteractableGroup>();
        if (!TimeManager.instance.TimedObjs.Contains(gameObject))
        {
            TimeManager.instance.TimedObjs.Add(gameObject);
        }
        if (miniGame != null)
        {
            MinigamesManager.instance.Interactables.Add(this);
        }
    }

    void Update()
    {
        //The member in focus gets up with Action; work (Action is a minigame key there) ends with the task's hours
        if (Interacting && CanLeave && miniGame == null && character.Focused && Input.GetButtonUp("Action"))
        {
            StopInteracting();
        }
    }

    public void TimeStep()
    {
        if (Interacting)
        {
            if (task != null)
            {
                task.Attended = true;
                if (TimeManager.instance.hours == task.EndTime && TimeManager.instance.mins == 0)
                {
                    StopInteracting();
                    return;
                }
            }
            if (miniGame != null)
            {
                GameManager.instance.TimeAtWork++;
            }
            if (group.Home)
            {
                character.stats.hunger -= Food;
                GameManager.instance.status.UpdateBars();
                if (character.stats.hunger <= 0f)
                {
                    character.stats.hunger = 0f;
                    StopInteracting();
                }
            }
        }
    }

    public void ForcedInteraction(Character c)
    {
        if (price > 0)
        {
            if (MoneyManager.instance.Money < price)
            {
                c.Interacting = false;
                c.SaySomething(TextDatabase.instance.CharacterMessages[Message.noPlata]);
                return;
            }
            MoneyManager.instance.SubtractMoney(price);
        }

        character = c;
        Interacting = true;
        c.Interacting = true;
        c.rig.velocity = Vector3.zero;
        c.rig.isKinematic = true;
        c.rotations.enabled = false;
        c.transform.position = transform.position;
        CanLeave = false;
        CancelInvoke("LeaveCooldown");
        Invoke("LeaveCooldown", 1f);

        if (miniGame != null)
        {
            GameObject bar = Instantiate(GameManager.instance.SkillBar, transform.position, Quaternion.identity);
            bar.transform.SetParent(GameManager.instance.transform, false);
            bar.SetActive(true);
            skillBar = bar.GetComponent<SkillBar>();
            skillBar.Show(c);
            MinigamesManager.instance.Check();
        }
    }

    void LeaveCooldown()
    {
        CanLeave = true;
    }

    public void StopInteracting()
    {
        Interacting = false;
        if (character != null)
        {
            character.Interacting = false;
            character.rig.isKinematic = false;
            character.rotations.enabled = !character.stats.Dead;
            character = null;
        }
        if (skillBar != null)
        {
            skillBar.Hide();
            skillBar = null;
        }
        if (miniGame != null)
        {
            MinigamesManager.instance.Check();
        }
    }
}

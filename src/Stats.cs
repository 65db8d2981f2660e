using UnityEngine;

//Health, needs and work experience of a family member (or the baby), 0..100
public class Stats : MonoBehaviour
{
    public bool Dead;
    public bool Player2;//The mother
    public float health = 100;
    public float hunger;
    public float work;
    public float happines = 100;
    public float HungerRate = 0.05f;//per game minute
    public float WorkExperience;
    public int WorkExperienceLvl = 1;
    public float ExperienceRequired = 30;
    [HideInInspector] public Character character;

    void Awake()
    {
        character = GetComponent<Character>();
    }

    void Start()
    {
        TimeManager.instance.TimedObjs.Add(gameObject);
    }

    public void TimeStep()
    {
        if (!Dead && hunger < 100)
        {
            hunger += HungerRate;
            GameManager.instance.status.UpdateBars();
        }
    }

    void Update()
    {
        //Enough experience: next level, and the next one asks for more
        if (WorkExperience >= ExperienceRequired)
        {
            WorkExperience -= ExperienceRequired;
            WorkExperienceLvl++;
            ExperienceRequired += 10;
        }
    }

    public void ChangeHealth(int value)
    {
        if (Dead)
        {
            return;
        }
        health += value;
        if (health > 100)
        {
            health = 100;
        }
        if (health <= 0)
        {
            health = 0;
            Death();
        }
        GameManager.instance.status.UpdateBars();
    }

    //Stops the member; another one can revive it with the Revive script
    public void Death()
    {
        if (Dead)
        {
            return;
        }
        Dead = true;
        health = 0;
        if (character != null)
        {
            //The driver or the kid falls out of the car (passengers stay seated until they leave)
            SpaceShip ship = GetComponentInParent<SpaceShip>();
            if (character.Driving && ship != null && !ship.Adults.Contains(character))
            {
                ship.DeadInside(character);
            }
            character.propeller.enabled = false;
            character.rotations.enabled = false;
            character.enabled = false;
            if (character.Focused)
            {
                character.SaySomething(TextDatabase.instance.CharacterMessages[22]);
            }
        }
        gameObject.AddComponent<Revive>();
        GameManager.instance.PlayerDeath(gameObject);
    }

    //Called by Revive, which gives the member back to GameManager.Players
    public void Revive()
    {
        Dead = false;
        health = 50;
        GameManager.instance.status.UpdateBars();
    }
}

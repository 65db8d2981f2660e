/*
 * Implements a drop-off area that pulls a baby in, holds it, and hands it back to an adult player.
 * OnTriggerStay decides who is being moved, and MoveToPos eases the baby toward a point on each
 * call and flips state through Interact or Exit. Two ten-second flags stop an immediate re-pull or
 * re-pickup. While a baby is held, TimeStep adds each hour change to a global care-hours total.
 * Areas marked IsHome only work once their home is owned.
 */
using UnityEngine;

public class BabyArea : MonoBehaviour
{
    public enum Type { Food, School }; public Type type;
    bool Interacting;
    public Transform Target;
    Baby baby;
    int atractCounter;
    bool LeaveBabyCooldown;
    bool BabyPickUpCooldown;
    int hour;
    bool once;
    public bool IsHome;
    public Home home;

    void Start()
    {
        TimeManager.instance.TimedObjs.Add(gameObject);
    }

    public void TimeStep()
    {
        if (Interacting)
        {
            // Interact stores the current hour, so the hour in which the baby arrived is not
            // counted; only later hour changes add one.
            if (hour != TimeManager.instance.hours)
            {
                hour = TimeManager.instance.hours;
                GameManager.instance.babyCareHours++;
                if (GameManager.instance.babyCareHours >= 200)
                {
                    AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[20]);
                }
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (IsHome && home != null)
        {
            if (home.IsOwned)
            {
                if (other.tag == "Baby" && Interacting == false && LeaveBabyCooldown == false)
                {
                    baby = other.GetComponent<Baby>();
                    MoveToPos(baby, Target.transform);
                }

                // This needs the pickup cooldown, which Interact sets and Cooldown clears ten
                // seconds later. It moves the held baby back to this area's own transform, where
                // arrival calls Exit.
                if (other.tag == "Player" && Interacting && BabyPickUpCooldown == false)
                {
                    if (other.GetComponent<Character>().type == Character.Type.Adult)
                    {
                        MoveToPos(baby, transform);
                    }
                }
            }
        }
        else
        {
            if (other.tag == "Baby" && Interacting == false && LeaveBabyCooldown == false)
            {
                baby = other.GetComponent<Baby>();
                MoveToPos(baby, Target.transform);
            }

            if (other.tag == "Player" && Interacting && BabyPickUpCooldown == false)
            {
                if (other.GetComponent<Character>().type == Character.Type.Adult)
                {
                    MoveToPos(baby, transform);
                }
            }
        }
    }

    /// <summary>
    /// Each trigger call moves the baby 3% of the remaining distance while it is farther than 0.2.
    /// Arrival, or 120 calls without arriving, toggles the state: Interact when idle, Exit when
    /// holding.
    /// </summary>
    void MoveToPos(Baby babyObj, Transform target)
    {
        float distance = Vector3.Distance(target.transform.position, babyObj.transform.position);
        if (atractCounter < 120)
        {
            atractCounter++;
            if (distance > 0.2)
            {
                // Kinematic keeps physics from fighting the direct position writes. It stays on
                // while the baby is held, and Exit turns it off.
                babyObj.rig.isKinematic = true;
                babyObj.transform.position = Vector3.Lerp(babyObj.transform.position, target.transform.position, 0.03f);
            }
            else
            {
                if (Interacting == false)
                {
                    Interact(babyObj);
                }
                else
                {
                    Exit();
                }
            }
        }
        else
        {
            if (Interacting == false)
            {
                Interact(babyObj);
            }
            else
            {
                Exit();
            }
        }
    }

    void Interact(Baby babyObj)
    {
        hour = TimeManager.instance.hours;
        //------Achievement----Baby left in a care area
        AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[6]);
        baby.inGarden = true;
        // Zeroing the counter gives the next pull its own budget of 120 calls.
        atractCounter = 0;
        Interacting = true;
        LeaveBabyCooldown = false;
        BabyPickUpCooldown = true;
        CancelInvoke("Cooldown");
        CancelInvoke("LeaveCooldown");
        Invoke("Cooldown", 10);
        switch (type)
        {
            case Type.Food:
                break;
            case Type.School:
                break;
            default:
                break;
        }
    }

    void Exit()
    {
        switch (type)
        {
            case Type.Food:
                break;
            case Type.School:
                break;
            default:
                break;
        }
        baby.inGarden = false;
        baby.rig.isKinematic = false;
        atractCounter = 0;
        Interacting = false;
        LeaveBabyCooldown = true;
        CancelInvoke("Cooldown");
        CancelInvoke("LeaveCooldown");
        Invoke("LeaveCooldown", 10);
    }

    void Cooldown()
    {
        BabyPickUpCooldown = false;
    }
    void LeaveCooldown()
    {
        LeaveBabyCooldown = false;
    }
}

/*
 * Floats a work-experience bar above a character. Show stores the character, places this object
 * 15% of screen height above the character's screen point, and starts UpdateBar roughly every 16
 * ms. Each tick repositions the bar, and it shows the level text and experience fill only while
 * the character is Focused. Hide deactivates Parent and destroys this object, which also ends the
 * repeating invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBar : MonoBehaviour
{
    public Bar bar;
    public Image Icon;
    public Text WorkLvl;


    Character character;

    public Animator anim;

    public GameObject Parent;



    public void Show(Character C)
    {
        character = C;

        float offsetPosY = 15 * Screen.height / 100;
        var pos = Camera.main.WorldToScreenPoint(C.transform.position);

        Vector3 newPos = new Vector3(pos.x, pos.y + offsetPosY, pos.z);

        transform.position = newPos;

        Parent.SetActive(true);
       


        // Cancelling first stops a repeated Show from stacking a second repeating call.
        CancelInvoke("UpdateBar");
        InvokeRepeating("UpdateBar", .016f, .016f);

    }

    public void Hide()
    {
        if (Parent != null)
        {
            Parent.SetActive(false);
        }


        Destroy(gameObject);

    }

    public void UpdateBar()
    {
        float offsetPosY = 15 * Screen.height / 100;
        var pos = Camera.main.WorldToScreenPoint(character.transform.position);

        Vector3 newPos = new Vector3(pos.x, pos.y + offsetPosY, pos.z);

        transform.position = newPos;

        // When focus is lost, Parent is hidden but the repeating update keeps tracking position,
        // so the bar reappears as soon as Focused is true again.
        if (character.Focused)
        {
            WorkLvl.text = character.stats.WorkExperienceLvl.ToString();

            bar.ChangeBar(character.stats.WorkExperience, character.stats.ExperienceRequired);

            Parent.SetActive(true);
        }
        else
        {
            Parent.SetActive(false);
        }
    }

}

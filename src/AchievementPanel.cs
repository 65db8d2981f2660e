using UnityEngine;
using UnityEngine.UI;

//The goals panel of the options menu: every achievement, [x] when completed
public class AchievementPanel : MonoBehaviour
{
    public GameObject Panel;
    public Text List;
    public bool Showing
    {
        get { return Panel.activeSelf; }
    }

    public void Show()
    {
        string text = "";
        foreach (Achievement a in AchievementsDatabase.instance.AchievementsData)
        {
            if (AchievementsDatabase.instance.CheckIfInList(a))
            {
                text += "[x] ";
            }
            else
            {
                text += "[ ] ";
            }
            text += a.Name + " - " + a.Description + " ($" + a.Reward + ")\n";
        }
        List.text = text;
        Panel.SetActive(true);
    }

    public void Hide()
    {
        Panel.SetActive(false);
        GameManager.instance.ResumeGame(true);
    }
}

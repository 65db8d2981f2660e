using UnityEngine;
using UnityEngine.UI;

//The game over's goals panel: the achievements completed in this session
public class AchievementEndPanel : MonoBehaviour
{
    public Text List;

    public void ShowEnd()
    {
        string text = "";
        foreach (Achievement a in AchievementsDatabase.instance.AchievementsEarnedThisSession)
        {
            text += "[x] " + a.Name + "\n";
        }
        if (text == "")
        {
            text = "No goals completed";
        }
        List.text = text;
    }
}

/*
 * Shows the status window for GameManager's target character and keeps two sets of bars current.
 * The full Bars list updates only while the panel is open, and MiniBars updates whenever a target
 * character exists. Show follows GameManager's single-window rules: it opens the panel, toggles it
 * closed, or switches windows. Every value is drawn against a maximum of 100. If the target's
 * stats are not set yet, UpdateBars retries itself after 0.1 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatusPanel : MonoBehaviour
{
    public GameObject Panel;

    [HideInInspector] public Character FocusedCharacter;

    /// <summary>
    /// Index 5 is read from both lists, so each needs at least six entries. MiniBars[4] holds the
    /// baby's hunger.
    /// </summary>
    public List<Bar> Bars = new List<Bar>();
    public List<Bar> MiniBars = new List<Bar>();

    public Text Name;
    public Text ActualName;
    public Text WS;

    bool Showing = false;

    [HideInInspector] public bool firstTime = true;

    GameManager manager;
    Baby baby;

    private void Start()
    {
        manager = GameManager.instance;

        firstTime = true;
    }

    public void Show()
    {
        if (!GameManager.instance.WindowOpen)
        {
            // A panel that is already showing with no window flagged open is left unchanged.
            if (!Showing && !GameManager.instance.GameEnded)
            {
                GameManager.instance.OpenCloseWindow(true, gameObject);

                // If target has no Character component, GetComponent returns null and LoadInfo
                // leaves the name text unchanged.
                FocusedCharacter = GameManager.instance.target.GetComponent<Character>();

                Panel.SetActive(true);
                LoadInfo(FocusedCharacter);
                Showing = true;
                // UpdateBars runs again here because the LoadInfo call above happens while Showing
                // is still false, which skips the full Bars.
                UpdateBars();
            }
        }
        else
        {
            if (Showing)
            {
                Hide();
            }
            else if (!GameManager.instance.GameEnded)
            {
                GameManager.instance.ChangeWindow(gameObject);

                FocusedCharacter = GameManager.instance.target.GetComponent<Character>();

                Panel.SetActive(true);
                LoadInfo(FocusedCharacter);
                Showing = true;
                UpdateBars();
            }
               
        }

    }
    public void Close()
    {
        Hide();
    }
    public void Hide()
    {
        GameManager.instance.OpenCloseWindow(false, gameObject);

        Showing = false;

        Panel.SetActive(false);

    }

    /// <summary>
    /// Ignores null. Otherwise it makes the character the focused one, clears firstTime, shows the
    /// object's name (both branches set the same text), and refreshes the bars.
    /// </summary>
    public void LoadInfo(Character character)
    {
        if (character != null)
        {
            FocusedCharacter = character;

            firstTime = false;

            if (FocusedCharacter.type == Character.Type.Kid)
            {
                ActualName.text = character.gameObject.name;
            }
            else
            {
                ActualName.text = character.gameObject.name;
            }
            UpdateBars();
        }

    }



    public void UpdateBars()
    {
        if(manager == null)
        {
            manager = GameManager.instance;
        }
        

        // The bars read manager.targetChar rather than FocusedCharacter, so they follow
        // GameManager's current target. Family is a single GameManager value, not a per-character
        // stat.
        if (Showing && manager.targetChar != null && manager.targetChar.stats != null)
        {
            Bars[0].ChangeBar(manager.targetChar.stats.health, 100);  //Health
            Bars[1].ChangeBar(manager.targetChar.stats.hunger, 100);  //Hunger
            Bars[2].ChangeBar(manager.targetChar.stats.work, 100);   //Work
            Bars[5].ChangeBar(manager.targetChar.stats.happines, 100);  //Happiness

            Bars[3].ChangeBar(manager.Family, 100); //Family
        }


        if (manager.targetChar != null)
        {
            if (manager.targetChar.stats != null)
            {
                MiniBars[0].ChangeBar(manager.targetChar.stats.health, 100);   //Vida
                MiniBars[1].ChangeBar(manager.targetChar.stats.work, 100);    //Trabajo
                MiniBars[2].ChangeBar(manager.targetChar.stats.hunger, 100);   //Hambre
                MiniBars[5].ChangeBar(manager.targetChar.stats.happines, 100);   //Happiness
                MiniBars[3].ChangeBar(manager.Family, 100);  //Family
                // When no baby exists, MiniBars[4] keeps its last value.
                if (manager.baby != null)
                {
                    MiniBars[4].ChangeBar(manager.baby.stats.hunger, 100);//HungerBaby
                }


            }
            else
            {
                // While a target exists without stats, the update is retried every 0.1 s until
                // stats appear. With no target, nothing is retried.
                Invoke("UpdateBars", 0.1f);
            }
        }

     }


}

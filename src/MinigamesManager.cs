using System.Collections.Generic;
using UnityEngine;

//Shows the minigame of the member in focus when it is working, and hides the others
public class MinigamesManager : MonoBehaviour
{
    public static MinigamesManager instance;

    [HideInInspector] public List<Interactable> Interactables = new List<Interactable>();//Work spots with a MiniGame, they add themselves

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Check()
    {
        Interactable working = null;
        foreach (Interactable i in Interactables)
        {
            if (i.Interacting && i.character == GameManager.instance.targetChar)
            {
                working = i;
            }
            else if (i.miniGame.gameObject.activeSelf)
            {
                i.miniGame.Esconder();
            }
        }

        GameManager.instance.EndWork();
        if (working != null)
        {
            if (!working.miniGame.gameObject.activeSelf)
            {
                working.miniGame.gameObject.SetActive(true);
                working.miniGame.Mostrar();
            }
            GameManager.instance.StartWork(working.WorkRate, working.WorkTotal);
        }
    }

    public void TurnOffAllMinigames()
    {
        foreach (Interactable i in Interactables)
        {
            if (i.miniGame.gameObject.activeSelf)
            {
                i.miniGame.Esconder();
            }
        }
        GameManager.instance.EndWork();
    }
}

using System.Collections.Generic;
using UnityEngine;

//Every line the family and the NPCs say
public class TextDatabase : MonoBehaviour
{
    #region singleton
    public static TextDatabase instance;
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
    #endregion

    //Indexed by the scripts: 7-10 car caller, 11 fridge, 12-15 Message constants, 22 dead, 23 car wrecked, 35 no burst; no script reads the others
    public string[] CharacterMessages =
    {
        "", "", "", "", "", "", "",
        "Someone is using the car.",                //7
        "There's no space for the car here.",       //8
        "The car is right here.",                   //9
        "I can't call the car again so soon.",      //10
        "The fridge is empty!",                     //11
        "We found a new home!",                     //12 Message.encontre
        "We can only have one home, and someone is still in ours.", //13 Message.soloUna
        "We don't have enough money.",              //14 Message.noPlata
        "I don't have enough health to help.",      //15 Message.SinVida
        "", "", "", "", "", "",
        "I'm dead",                                 //22
        "The car is wrecked!",                      //23
        "", "", "", "", "", "", "", "", "", "", "",
        "The car is too damaged to burst!",         //35
    };

    public List<Msj> NpcOfficeMessages = new List<Msj>
    {
        new Msj { Texto = "These reports won't file themselves.", Prioridad = 0 },
        new Msj { Texto = "Is it lunch time yet?", Prioridad = 0, backgroundType = Msj.BackgroundType.Think },
    };
    public List<Msj> NpcGymMessages = new List<Msj>
    {
        new Msj { Texto = "No pain, no gain!", Prioridad = 0, backgroundType = Msj.BackgroundType.Shout },
        new Msj { Texto = "Lifting in zero gravity is easy.", Prioridad = 0 },
    };
    public List<Msj> NpcBarMessages = new List<Msj>
    {
        new Msj { Texto = "What can I get you?", Prioridad = 0 },
        new Msj { Texto = "One more round!", Prioridad = 0, backgroundType = Msj.BackgroundType.Shout },
    };
    public List<Msj> NpcBusStopMessages = new List<Msj>
    {
        new Msj { Texto = "The bus is late again.", Prioridad = 0 },
        new Msj { Texto = "I should buy a space car.", Prioridad = 0, backgroundType = Msj.BackgroundType.Think },
    };

    public Msj RandomMSJ(List<Msj> list)
    {
        return list[Random.Range(0, list.Count)];
    }
}

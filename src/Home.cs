/*
 * Tracks who is standing inside a home's trigger, decides when the whole family is there, feeds
 * that presence into the shared music event, and handles buying the home and switching its owned
 * state. Start registers the home with FamilyManager and TimeManager and takes the music event
 * from GameManager. Trigger enter and exit keep CharactersInside and the father, mother, child and
 * BabyInside flags up to date. CheckFamily reads those during TimeStep, and ChangeMusic reads them
 * too. BuyHouse checks money and then FamilyManager.EmptyOwnedHouse before charging, and
 * ChangeOwned switches the minimap icon, the sale sign and the interactables.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FMODUnity;
using System;
using FMOD.Studio;
//This script is for the homes, stats that they give and things like that

public class Home : MonoBehaviour {
    public Tier tier;
    public int Cost;
    private int originalIncreaseSpeed;
    private int originalDecreaseSpeed;
    private int IncreaseStatSpeed = 5;
    private int DecreaseStatSpeed = 35;
    [HideInInspector]
    public List<Character> CharactersInside = new List<Character>();
    public List<Transform> FamilySpawnPoints = new List<Transform>();
    public List<InteractableGroup> Interactables = new List<InteractableGroup>();
    public bool IsOwned;
    private ActionIndicator PurchasePanel;
    private int JustLeaveHouse;
    [HideInInspector]
    public bool FamilyInside;
    [HideInInspector]
    public bool father, mother, child, BabyInside;
    public FMOD.Studio.EventInstance Music;
    SoundManager sound;
    public Fridge fridge;
    public enum Tier { one, two, three } ;//To set the prices
    public Transform CarSpawner;
    public GameObject ForSaleSign;
    /// <summary>
    /// Latches after the first full-house check, so the achievement lookup runs at most once for
    /// each Home instance.
    /// </summary>
    bool once = false;
    bl_MiniMapItem MapItem;
    void Start()
    {
        MapItem = GetComponentInParent<bl_MiniMapItem>();
        sound = SoundManager.instance;
        FamilyManager.instance.Houses.Add(this);//I add this script to this list
        // Only negative values are replaced with 1, so -3 becomes 1 while 0 passes through
        // unchanged; the originals are copied after this clamp.
        if (IncreaseStatSpeed < 0) { IncreaseStatSpeed = 1; } if (DecreaseStatSpeed < 0) { DecreaseStatSpeed = 1; }//To avoid errors
        originalIncreaseSpeed = IncreaseStatSpeed;
            originalDecreaseSpeed = DecreaseStatSpeed;
        TimeManager.instance.TimedObjs.Add(gameObject);
        Music = GameManager.instance.Music;
    }
    public void TimeStep()
    {
       // Unowned homes do no family check and add no time at home.
       if (IsOwned)
        {
            CheckFamily();
            if(CharactersInside.Count > 0)
            {
                // Adds one per character inside for each step, so two characters inside for three
                // steps add 6.
                GameManager.instance.TimeAtHome += CharactersInside.Count;
            }
            
        }
    }
    void CheckFamily()//If the family is in
    {
        int InHouse = CharactersInside.Count;
        // Once a baby exists, the family counts as inside only if the baby flag is set as well.
        // For example, with 3 players, 3 characters inside and no baby flag, FamilyInside stays
        // false.
        if (GameManager.instance.baby != null)
        {
            if (InHouse >= GameManager.instance.Players.Count && BabyInside)
            {
                FamilyInside = true;
                if(once == false)
                {
                    // The achievement is completed only if it is not already in the completed
                    // list, so repeat entries never complete it twice.
                    if (!AchievementsDatabase.instance.CheckIfInList(AchievementsDatabase.instance.AchievementsData[Achievement.FullHouse]))
                    {
                        AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[Achievement.FullHouse]);
                       
                    }
                    once = true;
                }

            }
            else
            {
                FamilyInside = false;
            }
        }
        else {
            if(InHouse >= GameManager.instance.Players.Count)
            {
                FamilyInside = true;
            }
            else
            {
                FamilyInside = false;
            }
        }
    }
    public void OnTriggerEnter(Collider other)//Important for managing who is in and who out
    {
        if (other.CompareTag("Baby"))
        {
            BabyInside = true;
        }
        if (other.CompareTag("Player"))
        {
            Character c = other.GetComponent<Character>();
            // Duplicates are rejected by character ID rather than by reference, so a second
            // collider on the same character cannot add it twice.
            if (c != null && !CheckAlreadyInList(c))
            {
                CharactersInside.Add(c);
                // An adult whose stats have Player2 set is tracked as mother, and any other adult
                // as father; these flags are what ChangeMusic sends to the music event.
                if (c.type == Character.Type.Adult)
                {
                    if (c.stats.Player2)
                    {
                        mother = true;
                    }
                    else
                    {
                        father = true;
                    }

                }
                else if (c.type == Character.Type.Kid)
                {
                    child = true;
                }
            }
        }
        
    }
    public void ChangeMusic()
    {
        // While GameManager blocks music changes, none of the parameters below are touched,
        // including the reset of flags to 0.
        if (!GameManager.instance.CantChangeMusic) {
            // Covers a call that arrives before Start has cached the SoundManager.
            if (sound == null)
            {
                sound = SoundManager.instance;
            }
            // "Change" is only written when it is not already 1, while the four presence
            // parameters are written on every call.
            if (!sound.EventHasThisParameterValue(Music, "Change", 1))
            {
                SoundManager.instance.ChangeParameter(Music, "Change", 1);
            }
            if (father)//If there is someone inside the house, it will change the music for it.
            {
                SoundManager.instance.ChangeParameter(Music, "Father", 1);


            }
            else
            {
                SoundManager.instance.ChangeParameter(Music, "Father", 0);
            }
            if (mother)
            {
                SoundManager.instance.ChangeParameter(Music, "Mother", 1);


            }
            else
            {
                SoundManager.instance.ChangeParameter(Music, "Mother", 0);

            }
            if (child)
            {
                SoundManager.instance.ChangeParameter(Music, "Child", 1);


            }
            else
            {
                SoundManager.instance.ChangeParameter(Music, "Child", 0);

            }
            if (BabyInside)
            {
                SoundManager.instance.ChangeParameter(Music, "Baby", 1);


            }
            else
            {

                SoundManager.instance.ChangeParameter(Music, "Baby", 0);
            }
        }
    }
    public void OnTriggerExit(Collider other)//Important for managing who is in and who out

    {
        if (other.CompareTag("Player"))
        {
            Character c = other.GetComponent<Character>();
            // The mother, father and child flags are cleared on exit even when the character was
            // not in the list.
            if (c != null) { 
            if (CheckAlreadyInList(c))//If is already in the list of CharactersInside, it gets removed
            {
                CharactersInside.Remove(c);

            }
            if (c.type == Character.Type.Adult)//Just checking the id so it knows for who's the house...
            {
                if (c.stats.Player2)
                {
                    mother = false;
                }
                else
                {
                    father = false;
                }

            }
            else if (c.type == Character.Type.Kid)//...and if it is a child or not
            {
                child = false;
            }
        }
        }
        // BabyInside is a single flag, so any Baby-tagged collider leaving clears it.
        if (other.CompareTag("Baby"))
        {
            BabyInside = false;

        }
    }


    public bool BuyHouse()
    {
        bool buy = false;
        // Order matters: money is checked first, then whether an owned house can be given up, and
        // only then is the cost subtracted. Each failure shows its own message and returns false.
        if (MoneyManager.instance.Money >= Cost)//First, it checks the money.
        {
            if (FamilyManager.instance.EmptyOwnedHouse())//If it can buy it...
            {
                buy = true;
                MoneyManager.instance.SubtractMoney(Cost);
                FamilyManager.instance.ChangeHouse(this);
                // The purchase line is spoken by the current target character, not by whoever is
                // inside.
                GameManager.instance.targetChar.SaySomething(TextDatabase.instance.CharacterMessages[Message.encontre]);

            }
            else
            {
                GameManager.instance.targetChar.SaySomething(TextDatabase.instance.CharacterMessages[Message.soloUna]);
            }

        }
        else
        {
            GameManager.instance.targetChar.SaySomething(TextDatabase.instance.CharacterMessages[Message.noPlata]);

        }

        return buy;//...buys it.
    }

    bool CheckAlreadyInList(Character character)
    {
        // Linear scan by ID; an empty list returns false.
        bool answer = false;
        foreach(Character c in CharactersInside)
        {
            if(c.ID == character.ID)
            {
                answer = true;
                break;
            }
        }

        return answer;
    }

    public void ChangeOwned(bool owned)
    {
        //Change the color of the minimap icon
        if (owned)
        {
            // The icon is destroyed before its colour and off-screen settings change and is
            // created again afterwards. Owned homes get a white icon that stays visible off
            // screen, and homes for sale get a blue icon that does not.
            MapItem.DestroyItem(true);
            MapItem.IconColor = new Color32(255, 255, 255, 255);
            MapItem.OffScreenSize = 10;
            MapItem.OffScreen = true;
            MapItem.CreateIcon();
            ForSaleSign.SetActive(false);
            IsOwned = true;
            foreach (InteractableGroup i in Interactables)
            {
                i.EnableDisableInteraction(true);
            }
        }
        else
        {
            MapItem.DestroyItem(true);
            MapItem.IconColor = new Color32(86, 112, 255, 255);
            MapItem.OffScreenSize = 10;
            MapItem.OffScreen = false;
            MapItem.CreateIcon();
            IsOwned = false;
            ForSaleSign.SetActive(true);
            foreach (InteractableGroup i in Interactables)
            {
                i.EnableDisableInteraction(false);
                // When ownership is lost, each group also stops everyone currently using it, not
                // just new interactions.
                i.AllStopInteracting();
            }
        }
    }
}

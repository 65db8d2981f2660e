/*
 * Keeps a fixed catalogue of 30 achievements, the list the player has earned, and the list earned
 * since launch, with one shared instance reachable through a static field. Start loads the earned
 * list from Achievements.dat in persistentDataPath using BinaryFormatter, and marks catalogue
 * entries Completed when an entry with the same name was loaded. If no file exists yet, it writes
 * one holding the empty list. CompleteAchievement, called with an object or an ID, adds an entry
 * only once per name, plays a stinger, shows a message with the icon and pays the reward. The
 * earned list is saved again on quit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using FMODUnity;

public class AchievementsDatabase : MonoBehaviour
{

    public List<Achievement> AchievementsData = new List<Achievement>();
    public List<Achievement> AchievementInventory = new List<Achievement>();
    public List<Achievement> AchievementsEarnedThisSession = new List<Achievement>();
    /// <summary>
    /// Set by the first Awake that runs; any later copy destroys its own GameObject.
    /// </summary>
    public static AchievementsDatabase instance;

    int ID;

    /// <summary>
    /// Created in Start, played on every new completion and released in OnDestroy.
    /// </summary>
    public FMOD.Studio.EventInstance AchievementsComplete;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // IDs come from the list size before each Add, so this entry gets 1 and the last gets 30.
        // Reordering these lines changes which ID SearchForID returns and how Load sorts the
        // earned list.
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Happy Worker", "Go to your first day of work", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Education First", "Catch the school bus", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Climbing the ladder", "Get a better job", 500));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Quality Family Time", "Have all family members inside the house", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Family trip", "Have all family members inside the car", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Designated space driver", "Get in the car", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Independence day", "Drop the baby at daycare", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Old time cafe", "Drink something at the cafe", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Gotta eat something", "Buy food at the store", 500));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "New wheels", "Buy a new car", 500));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Dude where is my car", "Use car spawner", 250));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Space Officer", "Eat 30 Space Douhgnuts", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Between the buns", "Eat 30 Hot Dogs", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Snack Attack", "Eat 30 Fries", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Who sleeps in space", "Drink 30 Coffees", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Sweet Tooth", "Drink 30 Shakes", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Who needs math", "Miss school for 20 days", 1500));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Top of the ladder", "Reach job level 20", 2000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Comfy desk", "Never change jobs during a play session", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Space Monster", "Lose the baby", 500));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Space Neglection", "Leave the baby in daycare for over 200 hours", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Preparing for winter", "Eat 60 meals", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "80% water", "Drink 60 drinks", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Food critic", "Eat at least one time in each food store", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Work dignifies", "Work for over 100hs", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Call an uber", "Use car spawner 100 times", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Luxury life", "Buy the Void runner", 500));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "More leg space", "Buy the Deep space cruiser", 500));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Ball is life", "Score 30 points at Space Basketball", 1000));
        AchievementsData.Add(new Achievement(AchievementsData.Count + 1, "Hall of fame", "Score 100 points at Space Basketball", 1500));
    }

    /// <summary>
    /// Wrapper that lets the whole earned list be written and read back as one object.
    /// </summary>
    [Serializable]
    class SavedAchievements
    {
        public List<Achievement> savedAchievements = new List<Achievement>();
    }

    public void Start()
    {
        Load();
        // Load plays no sound, so creating the event after it is enough.
        AchievementsComplete = RuntimeManager.CreateInstance("event:/Stingers/GoalReached");
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        AchievementsComplete.release();
    }
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/Achievements.dat");

        SavedAchievements data = new SavedAchievements();
        // Holds the same list reference as AchievementInventory, not a copy.
        data.savedAchievements = AchievementInventory;

        bf.Serialize(file, data);
        file.Close();
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/Achievements.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            SavedAchievements data;
            using (FileStream file = File.Open(Application.persistentDataPath + "/Achievements.dat", FileMode.Open))//closed even when the file can't be read
            {
                data = (SavedAchievements)bf.Deserialize(file);
            }

            // The loaded entries are separate objects from the catalogue, which is why
            // CompletedAchievements matches them by Name.
            AchievementInventory = data.savedAchievements;
            CompletedAchievements();
        }
        else
        {
            // With no file yet, this writes the current (empty) earned list, so the next launch
            // finds a file.
            Save();
        }
        // Runs in both branches and orders by ascending ID; for example, loaded IDs 5, 2 become 2,
        // 5.
        AchievementInventory.Sort(delegate (Achievement a, Achievement b) { return a.ID.CompareTo(b.ID); });
    }

    /// <summary>
    /// Only the file and the earned list are cleared. Catalogue Completed flags and
    /// AchievementsEarnedThisSession keep their values, and OnApplicationQuit will write a new file
    /// from whatever is earned afterwards.
    /// </summary>
    public void ResetAchievements()
    {
        if (File.Exists(Application.persistentDataPath + "/Achievements.dat"))
        {
            File.Delete(Application.persistentDataPath + "/Achievements.dat");
        }
        AchievementInventory.Clear();
        settingsMenu.instance.GeneralMessageWarning("Goals Progress Reset! \n    File Deleted Successfully!");
    }

    /// <summary>
    /// Only ever sets Completed to true; entries missing from the earned list keep their previous
    /// flag.
    /// </summary>
    public void CompletedAchievements()
    {
        foreach (var a in AchievementsData)
        {
            if (CheckIfInList(a, AchievementInventory))
            {
                a.Completed = true;
            }
        }
    }

    /// <summary>
    /// Compares by Name, not by reference or ID, and stops at the first match; an empty list gives
    /// false.
    /// </summary>
    public bool CheckIfInList(Achievement achievement, List<Achievement> list)
    {
        bool inList = false;
        foreach (var a in list)
        {
            if (a.Name == achievement.Name)
            {
                inList = true;
                break;
            }
        }
        return inList;
    }

    /// <summary>
    /// Same name check as above, but always against AchievementInventory.
    /// </summary>
    public bool CheckIfInList(Achievement achievement)
    {
        bool inList = false;
        foreach (var a in AchievementInventory)
        {
            if (a.Name == achievement.Name)
            {
                inList = true;
                break;
            }
        }
        return inList;
    }

    public void CompleteAchievement(Achievement achievement)
    {
        // This guard makes repeated calls for the same name do nothing, so the reward is paid at
        // most once per name.
        if (!CheckIfInList(achievement))
        {
            SoundManager.instance.Play(AchievementsComplete);
            AchievementInventory.Add(achievement);
            Sprite image = Resources.Load<Sprite>(achievement.IconLocation);
            GameManager.instance.GeneralMessage(achievement.Name + " Completed!", image);
            AchievementsEarnedThisSession.Add(achievement);
            MoneyManager.instance.AddMoney(achievement.Reward);
        }
    }

    public void CompleteAchievement(int achievementID)
    {
        // IDs outside 1..30 give null and return silently, with no sound or message.
        Achievement a = SearchForID(achievementID);

        if (a == null)
        {
            return;
        }

        if (!CheckIfInList(a))
        {
            SoundManager.instance.Play(AchievementsComplete);
            AchievementInventory.Add(a);
            Sprite image = Resources.Load<Sprite>(a.IconLocation);
            GameManager.instance.GeneralMessage(a.Name + " Completed!", image);
            AchievementsEarnedThisSession.Add(a);
            MoneyManager.instance.AddMoney(a.Reward);
        }
    }

    /// <summary>
    /// Scans the entire catalogue without stopping and returns the last match, or null. Because the
    /// IDs are unique, at most one entry can match.
    /// </summary>
    public Achievement SearchForID(int ID)
    {
        Achievement achievement = null;
        foreach (var a in AchievementsData)
        {
            if (a.ID == ID)
            {
                achievement = a;
            }
        }
        return achievement;
    }

    /// <summary>
    /// The earned list is written on quit, so anything earned is kept only if this runs.
    /// </summary>
    private void OnApplicationQuit()
    {
        Save();
    }

}

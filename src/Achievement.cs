//A goal of the game: AchievementsDatabase lists them and saves the completed ones with BinaryFormatter
[System.Serializable]
public class Achievement
{
    public const int FullHouse = 3;//Index of "Quality Family Time" in AchievementsDatabase.AchievementsData

    public int ID;
    public string Name;
    public string Description;
    public int Reward;
    public string IconLocation;//Resources path of its icon
    public bool Completed;

    public Achievement(int ID, string Name, string Description, int Reward)
    {
        this.ID = ID;
        this.Name = Name;
        this.Description = Description;
        this.Reward = Reward;
        IconLocation = "Icons/Achievements/" + ID;
    }
}

//One upgrade of UpgradesManager; Type is its list, Order its place in the list
[System.Serializable]
public class Upgrade
{
    public enum Type { Propeller, SpaceSuit, BabyCapsule };
    public enum Order { First, Second, Third, Fourth };

    public bool Owned;
    public string Name;
    public string Description;
}

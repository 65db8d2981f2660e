using System.Collections.Generic;
using UnityEngine;

public class UpgradesManager : MonoBehaviour
{
    public static UpgradesManager instance;

    public List<Upgrade> PropellerU = new List<Upgrade>();
    public List<Upgrade> SpaceSuitU = new List<Upgrade>();
    public List<Upgrade> BabyCapsuleU = new List<Upgrade>();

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

        //Propeller, SpaceShip and Revive read PropellerU[0..3] and SpaceSuitU[3]: the lists get their four upgrades if the scene left them empty
        Fill(PropellerU, "Turbo Propeller", "Twice the propeller force", "Power Burst", "Bursts recharge twice as fast",
            "Boost Booster", "Boost pickups last twice as long", "Armored Car", "The car takes half the damage");
        Fill(SpaceSuitU, "Suit Upgrade I", "A better space suit", "Suit Upgrade II", "A better space suit",
            "Suit Upgrade III", "A better space suit", "Medic Suit", "Reviving a family member costs half the health");
        Fill(BabyCapsuleU, "Capsule Upgrade I", "A better baby capsule", "Capsule Upgrade II", "A better baby capsule",
            "Capsule Upgrade III", "A better baby capsule", "Capsule Upgrade IV", "A better baby capsule");
    }

    void Fill(List<Upgrade> list, params string[] info)
    {
        if (list.Count == 0)
        {
            for (int i = 0; i < info.Length; i += 2)
            {
                list.Add(new Upgrade { Name = info[i], Description = info[i + 1] });
            }
        }
    }

    public Upgrade SearchUpgrade(Upgrade.Type type, Upgrade.Order order)
    {
        switch (type)
        {
            case Upgrade.Type.Propeller: return PropellerU[(int)order];
            case Upgrade.Type.SpaceSuit: return SpaceSuitU[(int)order];
            default: return BabyCapsuleU[(int)order];
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

//Propeller, SpaceShip and Revive read PropellerU[0..3] and SpaceSuitU[3]
public class UpgradesManager : MonoBehaviour
{
    public static UpgradesManager instance;

    public List<Upgrade> PropellerU = new List<Upgrade>
    {
        new Upgrade { Name = "Turbo Propeller", Description = "Twice the propeller force" },
        new Upgrade { Name = "Power Burst", Description = "Bursts recharge twice as fast" },
        new Upgrade { Name = "Boost Booster", Description = "Boost pickups last twice as long" },
        new Upgrade { Name = "Armored Car", Description = "The car takes half the damage" },
    };
    public List<Upgrade> SpaceSuitU = new List<Upgrade>
    {
        new Upgrade { Name = "Suit Upgrade I", Description = "A better space suit" },
        new Upgrade { Name = "Suit Upgrade II", Description = "A better space suit" },
        new Upgrade { Name = "Suit Upgrade III", Description = "A better space suit" },
        new Upgrade { Name = "Medic Suit", Description = "Reviving a family member costs half the health" },
    };
    public List<Upgrade> BabyCapsuleU = new List<Upgrade>
    {
        new Upgrade { Name = "Capsule Upgrade I", Description = "A better baby capsule" },
        new Upgrade { Name = "Capsule Upgrade II", Description = "A better baby capsule" },
        new Upgrade { Name = "Capsule Upgrade III", Description = "A better baby capsule" },
        new Upgrade { Name = "Capsule Upgrade IV", Description = "A better baby capsule" },
    };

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

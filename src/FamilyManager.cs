using System.Collections.Generic;
using UnityEngine;

//The family's homes, and the family stat: it grows while the whole family is at home, falls while it is apart
public class FamilyManager : MonoBehaviour
{
    #region singleton
    public static FamilyManager instance;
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

    public List<Home> Houses = new List<Home>();
    public List<Home> OwnedHouses = new List<Home>();//The scene sets the home the family starts in
    const int IncreaseEvery = 5;//game minutes together at home for +1
    const int DecreaseEvery = 35;//game minutes apart for -1
    int together, apart;

    void Start()
    {
        TimeManager.instance.TimedObjs.Add(gameObject);
    }

    public void TimeStep()
    {
        bool inside = false;
        foreach (Home h in OwnedHouses)
        {
            if (h.FamilyInside)
            {
                inside = true;
            }
        }
        if (inside)
        {
            apart = 0;
            together++;
            if (together >= IncreaseEvery)
            {
                together = 0;
                GameManager.instance.ChangeFamilyStat(1);
            }
        }
        else
        {
            together = 0;
            apart++;
            if (apart >= DecreaseEvery)
            {
                apart = 0;
                GameManager.instance.ChangeFamilyStat(-1);
            }
        }
    }

    //Nobody is left in the home the family owns, so it can move
    public bool EmptyOwnedHouse()
    {
        foreach (Home h in OwnedHouses)
        {
            if (h.CharactersInside.Count > 0 || h.BabyInside)
            {
                return false;
            }
        }
        return true;
    }

    //The family moves: the old home goes back on sale
    public void ChangeHouse(Home home)
    {
        foreach (Home h in OwnedHouses)
        {
            h.ChangeOwned(false);
        }
        OwnedHouses.Clear();
        home.ChangeOwned(true);
        OwnedHouses.Add(home);
    }
}

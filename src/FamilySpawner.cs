/*
 * Sets up the family at scene start according to the PlayerPrefs key "Random". When the key is 1,
 * it instantiates adult, kid and baby prefabs at random spawn points, in either fixed or random
 * counts. Each spawned Character is numbered, renamed and added to GameManager's lists, and then
 * one Player-tagged character is given focus. Otherwise, after a short delay, it moves the
 * existing characters, the baby and the ship to the first owned house's spawn points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FamilySpawner : MonoBehaviour
{

    public Transform[] SpawnPoints;
    public GameObject[] AdultPrefabs;
    public GameObject[] KidPrefabs;
    public GameObject[] BabyPrefabs;
    public int adults = 2;
    public int kids = 1;
    public int babys = 1;

    /// <summary>
    /// One counter shared by all three groups. With 2 adults, 1 kid and 1 baby, the names are
    /// Player0, Player1, Kid2 and Baby3.
    /// </summary>
    int ID;
    GameManager manager;
    bool Spawn;

    List<Character> characters = new List<Character>();

    public bool random;

    private void Start()
    {
        // GetInt returns 0 for a missing key, so the house-placement branch is the default.
        if (PlayerPrefs.GetInt("Random") == 1)
        {
            Spawn = true;
            gameObject.SetActive(true);
        }
        else
        {
            Spawn = false;
        }

        // Must be set before spawning, because LoadManagerList and SetFocus both use manager.
        manager = GameObject.FindGameObjectWithTag("Canvas").GetComponent<GameManager>();

        if (Spawn)
        {
            if (random)
            {
                // The integer Random.Range excludes its upper bound, so adults + 1 yields 0 to
                // adults inclusive; with adults = 2, the result is 0, 1 or 2, and none may spawn.
                int rnd = Random.Range(0, adults + 1);
                SpawnObj(AdultPrefabs, rnd);
                print(rnd);
                rnd = Random.Range(0, kids + 1);
                SpawnObj(KidPrefabs, rnd);
                rnd = Random.Range(0, babys + 1);
                SpawnObj(BabyPrefabs, rnd);
            }
            else
            {
                SpawnObj(AdultPrefabs, adults);
                SpawnObj(KidPrefabs, kids);
                SpawnObj(BabyPrefabs, babys);
            }


            SetFocus();
        }
        else
        {
            //old house
            StartCoroutine("RandomHouse");
        }
    }


    IEnumerator RandomHouse()
    {
        yield return new WaitForSeconds(0.2f);
        int index = 0;
        foreach (var c in GameManager.instance.CharactersInOrder)
        {
            // Character i goes to spawn point i, so the house needs at least as many points as
            // CharactersInOrder has entries.
            c.transform.position = FamilyManager.instance.OwnedHouses[0].FamilySpawnPoints[index].position;
            index++;
        }
        // The baby always uses spawn point index 3.
        GameManager.instance.baby.transform.position = FamilyManager.instance.OwnedHouses[0].FamilySpawnPoints[3].position;
        GameObject.FindGameObjectWithTag("Ship").transform.position = FamilyManager.instance.OwnedHouses[0].CarSpawner.position;
    }

    public void SpawnObj(GameObject[] obj, int cantidad)
    {
        for (int i = 0; i < cantidad; i++)
        {
            // Prefab and spawn point are picked independently, so two spawns can land on the same
            // point.
            GameObject GO = Instantiate(obj[Random.Range(0, obj.Length)], SpawnPoints[Random.Range(0, SpawnPoints.Length)].position, Quaternion.identity);
            LoadManagerList(GO);
        }
    }

    void LoadManagerList(GameObject obj)
    {
        var character = obj.GetComponent<Character>();

        // Objects without a Character are neither numbered nor registered, and ID does not
        // advance.
        if (character != null)
        {
            switch (character.type)
            {
                case Character.Type.Adult:
                    obj.name = "Player" + ID;
                    break;
                case Character.Type.Kid:
                    obj.name = "Kid" + ID;
                    break;
                case Character.Type.Baby:
                    obj.name = "Baby" + ID;
                    break;

            }
            character.ID = ID;
            ID++;
            manager.Players.Add(obj);
            manager.CharactersInOrder.Add(character);
        }
    }

    /// <summary>
    /// Collects every Player-tagged object, not just spawned ones. The first already-focused
    /// character keeps focus and all others lose it; if none is focused, index 0 gets focus, so at
    /// least one Player-tagged object must exist.
    /// </summary>
    public void SetFocus()
    {
        bool focused = false;
        Character c = new Character();

        foreach (GameObject P in GameObject.FindGameObjectsWithTag("Player"))
        {
            characters.Add(P.GetComponent<Character>());
        }

        foreach (Character e in characters)
        {
            if (e.Focused)
            {
                focused = true;
                c = e;
                break;
            }
        }

        if (focused)
        {
            foreach (Character e in characters)
            {
                if (e != c)
                {
                    e.Focused = false;
                }
            }
        }
        else
        {
            characters[0].Focused = true;
            c = characters[0];
        }

        manager.Change(c.transform);
    }
}

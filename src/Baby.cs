using System.Collections.Generic;
using UnityEngine;

//The family's baby: care areas hold it (inGarden), spawn points register on it
public class Baby : MonoBehaviour
{
    [HideInInspector] public Rigidbody rig;
    [HideInInspector] public bool inGarden;
    [HideInInspector] public List<Transform> AlienSpawnPoints = new List<Transform>();
    [HideInInspector] public Stats stats;

    void Awake()
    {
        rig = GetComponent<Rigidbody>();
        stats = GetComponent<Stats>();
    }

    void Start()
    {
        GameManager.instance.baby = this;
    }
}

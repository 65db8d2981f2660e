/*
 * Seat marker: accepted character type, current occupant, and driver flag.
 */
using UnityEngine;

public class SpawnInCar : MonoBehaviour {

    public Character.Type type;
    public Character character;
    public bool driver;

}

using UnityEngine;

//The player profiles of the game over screen (GameManager.CheckPlayerProfile)
public class EndGameProfile : MonoBehaviour
{
    #region singleton
    public static EndGameProfile instance;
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

    //0 spends it all, 1 spends little, 2 home, 3 work, 4 car, 5 floating, 6 spends most
    public string[] CharacterProfile = { "Big Spender", "Saver", "Homebody", "Workaholic", "Space Driver", "Space Floater", "Shopper" };
}

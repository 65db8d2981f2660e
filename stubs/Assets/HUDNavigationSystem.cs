// Stand-in for the HUD Navigation System asset (SickscoreGames.HUDNavigationSystem): keeps the transform it follows.
using UnityEngine;

namespace SickscoreGames.HUDNavigationSystem
{
    public class HUDNavigationSystem : MonoBehaviour
    {
        public Transform PlayerController;
    }
}

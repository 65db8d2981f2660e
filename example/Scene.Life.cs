// The scene's homes, places, work minigames, baby care, schedule.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildLife()
    {
    }
}

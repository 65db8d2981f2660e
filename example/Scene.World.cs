// The scene's stations, traffic and hazards, minimap, small effects.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildWorld(bool random)
    {
    }
}

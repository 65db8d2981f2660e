// The scene's upgrades and tooltips, achievements, pause menu, settings.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildMenus()
    {
    }
}

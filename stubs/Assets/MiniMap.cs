// Stand-in for the bl_MiniMap asset (global namespace): the minimap keeps its target; items keep whether their
// icon exists and is shown, its colour and off-screen settings. Nothing is drawn.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public static class bl_MiniMapUtils
{
    public static bl_MiniMap GetMiniMap(int id)
    {
        bl_MiniMap[] maps = Object.FindObjectsOfType<bl_MiniMap>();
        return maps.Length > 0 ? maps[0] : null;
    }
}

public class bl_MiniMapItem : MonoBehaviour
{
    public Color32 IconColor = new Color32(255, 255, 255, 230);
    public float OffScreenSize = 10f;
    public bool OffScreen = true;
    // Host-visible: the icon exists / is shown.
    public bool HasIcon, IconShown;
    bool touched; // CreateIcon or DestroyItem already called: Start leaves the icon as the scripts set it

    void Start()
    {
        if (!touched) CreateIcon();
    }

    public void CreateIcon() { touched = HasIcon = IconShown = true; }
    public void DestroyItem(bool inmediate) { touched = true; HasIcon = IconShown = false; }
    public void ShowItem() { IconShown = HasIcon; }
    public void HideItem() { IconShown = false; }
}

// The scene Unity would load: there is no scene file, so it is made here in code, with each component's
// inspector fields set as the scene would set them and prefabs as inactive templates.
// One object of each kind that the scripts use; nothing for show.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scene
{
    public static GameObject Canvas, Manager, Prefabs;

    public static void Build(bool random)
    {
        Prefabs = null;
        BuildCore(random);   // HUD, managers, camera, family, car (Scene.Core.cs)
        BuildLife();         // homes, places, work, baby, schedule (Scene.Life.cs)
        BuildMenus();        // upgrades, achievements, pause menu, settings (Scene.Menus.cs)
        BuildWorld(random);  // stations, traffic, hazards, minimap, effects (Scene.World.cs)
    }

    // x, y: the world position; a child given none sits on its parent.
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (parent == null || x != 0 || y != 0) go.transform.position = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        return go;
    }

    // A template that scripts Instantiate: kept under an inactive root, as a prefab asset is out of the scene.
    public static GameObject Prefab(string name)
    {
        if (Prefabs == null) { Prefabs = Obj("Prefabs"); Prefabs.SetActive(false); }
        return Obj(name, Prefabs);
    }

    public static Text Label(GameObject parent, string name, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Picture(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    public static Button Btn(GameObject parent, string name, UnityAction onClick)
    {
        var go = Obj(name, parent);
        var b = go.AddComponent<Button>();
        b.image = go.AddComponent<Image>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Rigidbody Body(GameObject go, float mass, float drag = 1f)
    {
        var rig = go.AddComponent<Rigidbody>();
        rig.mass = mass;
        rig.drag = drag;
        return rig;
    }

    public static BoxCollider Box(GameObject go, float size, bool trigger = false)
    {
        var col = go.AddComponent<BoxCollider>();
        col.size = new Vector3(size, size, size);
        col.isTrigger = trigger;
        return col;
    }
}

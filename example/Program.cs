// The host's part: Unity would load the scene and run the player loop. Here Scene.Build makes the scene
// in code and the frames run on typed commands, one a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    public bool Running = true;

    public Host(bool random)
    {
        Engine.Reset();
        PlayerPrefs.SetInt("Random", random ? 1 : 0);
        Engine.LoadScene(() => Scene.Build(random));
        Engine.Step();
    }

    // Runs one typed command and the frames after it; the output goes to `output`.
    public void Execute(string line, TextWriter output)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "press": Input.Hold(w[1]); Engine.Step(); Input.Release(w[1]); Engine.Step(); break;
            case "hold": Input.Hold(w[1]); Engine.Step(); break;
            case "release": Input.Release(w[1]); Engine.Step(); break;
            case "axis": Input.SetAxis(w[1], Number(w[2])); Engine.Step(); break;
            case "mouse":
                if (w.Length > 4) Input.mousePosition = new Vector3(Number(w[3]), Number(w[4]), 0);
                Input.SetMouseButton(int.Parse(w[1]), w[2] == "down");
                Engine.Step();
                break;
            case "click":
                var clicked = Find(w[1]);
                if (!Disabled(clicked)) clicked.GetComponent<Button>().onClick.Invoke();
                Engine.Step();
                break;
            case "hover":
                foreach (var h in Find(w[1]).GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData(EventSystem.current));
                Engine.Step();
                break;
            case "unhover":
                foreach (var h in Find(w[1]).GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData(EventSystem.current));
                Engine.Step();
                break;
            case "wait": Engine.Run(Number(w[1])); break;
            case "screen": output.Write(Screen()); break;
            case "quit": Running = false; break;
            default: output.WriteLine("unknown command: " + w[0]); break;
        }
        if (SceneManager.RequestedScene >= 0)
        {
            output.WriteLine("Loading scene " + SceneManager.RequestedScene + " (the main menu, not part of this game's code)");
            Running = false;
        }
    }

    public void Quit()
    {
        foreach (var go in Engine.Objects.ToList())
            go.SendMessage("OnApplicationQuit");
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The active object of that name (a button, a panel).
    public static GameObject Find(string name) => Engine.Objects.Last(o => o.name == name && o.activeInHierarchy);

    // A control (the button or one it belongs to, as a dropdown's choice) that a script disabled: it doesn't answer a click.
    static bool Disabled(GameObject go) =>
        go.GetComponents<Selectable>().Any(s => !s.enabled) || go.transform.parent != null && Disabled(go.transform.parent.gameObject);

    // What a player would see: every shown panel, every active Text, coloured images, bars, markers, bodies, lights,
    // hidden map icons, camera and listener.
    public static string Screen()
    {
        var sb = new StringBuilder("--- screen ---\n");
        var canvas = GameObject.FindGameObjectWithTag("Canvas");
        var shown = Engine.Objects.Where(o => o.activeInHierarchy && Under(o, canvas)).ToList();
        sb.AppendLine("  shown: " + string.Join(", ", shown.Where(o => o.transform.childCount > 0 && o.GetComponent<Text>() == null).Select(o => o.name)));
        foreach (var go in shown)
        {
            var image = go.GetComponent<Image>();
            var bar = go.GetComponent<Bar>();
            if (image != null && image.color != Color.white)
                sb.AppendLine("  " + go.name + " colour " + Colour(image.color));
            if (image != null && image.sprite != null)
                sb.AppendLine("  " + go.name + " shows " + image.sprite.name);
            if (go.GetComponent<RawImage>() is RawImage raw && raw.texture != null)
                sb.AppendLine("  " + go.name + " shows " + raw.texture.name);
            if (go.GetComponent<Tweener>() != null) // popping in
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} scale {1:0.00}", go.name, go.transform.localScale.x));
            if (go.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha < 1)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} alpha {1:0.00}", go.name, g.alpha));
            if (go.GetComponent<Dropdown>() is Dropdown d && d.options.Count > 0)
                sb.AppendLine("  " + go.name + ": " + d.options[d.value]);
            if (go.GetComponent<Toggle>() is Toggle t)
                sb.AppendLine("  " + go.name + (t.isOn ? " on" : " off"));
            if (go.GetComponent<Slider>() is Slider sl)
                sb.AppendLine("  " + go.name + " " + sl.value.ToString(CultureInfo.InvariantCulture));
            if (go.transform.childCount == 0 && (go.GetComponents<Component>().Length == 1 || go.GetComponent<TimingObj>() != null)) // a marker: where it stands, where it points if turned
                sb.AppendLine("  " + go.name + " at " + Position(go.transform.position) + (go.transform.up != Vector3.up ? " points " + Position(go.transform.up) : ""));
            if (bar != null)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} {1:0.00}", go.name, bar.Fill.transform.localScale.x));
        }
        foreach (var text in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()))
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                sb.AppendLine("  " + text.name + ": " + text.text.Replace("\n", " | "));
        foreach (var rig in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null))
            sb.AppendLine("  body " + rig.name + " at " + Position(rig.transform.position) + (rig.isKinematic ? " (held)" : ""));
        foreach (var lights in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BurstLights>()).Where(l => l != null))
            sb.AppendLine("  " + lights.transform.parent.name + " lights " + string.Join(", ", lights.Lights.Select(l => l.GetComponent<Renderer>().material.name)));
        sb.AppendLine("  map icons hidden: " + string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<bl_MiniMapItem>() is bl_MiniMapItem m && !m.IconShown).Select(o => o.name)));
        if (Camera.main != null) sb.AppendLine("  camera at " + Position(Camera.main.transform.position) + string.Format(CultureInfo.InvariantCulture, " z {0:0.0}", Camera.main.transform.position.z));
        foreach (var listener in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<MoveListener>() != null))
            sb.AppendLine("  sound listener at " + Position(listener.transform.position));
        return sb.ToString();
    }

    static bool Under(GameObject go, GameObject root)
    {
        for (var t = go.transform.parent; t != null; t = t.parent)
            if (t.gameObject == root) return true;
        return false;
    }

    static string Position(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", p.x, p.y);
    static string Colour(Color c) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", c.r, c.g, c.b);
}

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(args.Contains("--random"));
        string line;
        while (host.Running && (line = Console.ReadLine()) != null)
            host.Execute(line, Console.Out);
        host.Quit();
    }
}

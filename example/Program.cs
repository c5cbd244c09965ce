// The start: does the host's part that Unity would (shared/start.md). It registers the scenes in
// build order, loads the one named on the command line, and turns typed commands into input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Main either exits with code 1 on an unknown scene or reads commands until standard input ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Scenes must be registered before any scene is loaded; Register guards itself, so a
        // second call adds nothing.
        Scenes.Register();
        // With no argument the singlePlayer scene is loaded.
        string scene = args.Length > 0 ? args[0] : "singlePlayer";
        if (!Engine.LoadScene(scene))
        {
            Console.Write(Commands.NoScene(scene));
            Environment.Exit(1);
        }
        // ReadLine gives null at end of input, which ends the loop; commands that print nothing
        // return an empty string.
        string line;
        while ((line = Console.ReadLine()) != null) Console.Write(Commands.Run(line));
    }
}

public static class Scenes
{
    static bool registered;

    /// <summary>The scenes in build order: MainGame must be index 1.</summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        // Registration order sets the build index: Lobby is 0 and MainGame 1, which
        // PhotonNetwork.LoadLevel(int) depends on.
        Engine.RegisterScene("Lobby", MultiplayerScenes.BuildLobby);
        Engine.RegisterScene("MainGame", MultiplayerScenes.BuildMainGame);
        Engine.RegisterScene("singlePlayer", SinglePlayerScene.Build);
        // MainMenu has an empty builder, so loading it gives an empty scene.
        Engine.RegisterScene("MainMenu", () => { });
    }
}

public static class Commands
{
    /// <summary>
    /// Numbers the host-played room owners: the first room command opens a room owned by "Other
    /// #1", the next by "Other #2".
    /// </summary>
    static int otherPlayers;

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Splits on single spaces and drops empty pieces, so repeated spaces are harmless; tabs
        // are not separators.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        switch (w[0])
        {
            // When a case's guard fails, for example "wait abc", control falls to the default case
            // and the command is reported as unknown.
            case "wait" when w.Length == 2 && Num(w[1], out float s):
                Engine.Run(s);
                return "";
            // The key name must match a KeyCode member case-sensitively; one frame is then run so
            // scripts see the press.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                Input.PressKey(key);
                Engine.Frame();
                return "";
            case "stick" when w.Length == 3 && Num(w[1], out float x) && Num(w[2], out float y):
                Joystick stick = UnityEngine.Object.FindObjectOfType<Joystick>();
                if (stick == null) return "no joystick in this scene\n";
                // The offset is given in joystick radii: with the joystick at (0,0) and radius
                // 100, "stick 1 0" puts the pointer at (100,0), which Joystick reads as Horizontal
                // 1.
                Vector2 at = (Vector2)stick.transform.position + new Vector2(x, y) * stick.radius;
                // Only an exact "0 0" lifts the stick; any other pair presses and then drags to
                // the point.
                if (x == 0 && y == 0) PointerInput.Up(stick.gameObject, at);
                else { PointerInput.Down(stick.gameObject, at); PointerInput.Drag(stick.gameObject, at); }
                return "";
            case "fire" when w.Length == 2 && (w[1] == "down" || w[1] == "up"):
                joyButton button = UnityEngine.Object.FindObjectOfType<joyButton>();
                if (button == null) return "no fire button in this scene\n";
                // The position is irrelevant here, because joyButton only sets Pressed.
                if (w[1] == "down") PointerInput.Down(button.gameObject, Vector2.zero);
                else PointerInput.Up(button.gameObject, Vector2.zero);
                return "";
            case "click" when w.Length >= 2:
                // The remaining words are joined again, so names that contain spaces still match.
                string name = string.Join(" ", w.Skip(1));
                // A match is an active object with that name, or one whose direct children include
                // a Text with that text; the first such object with a Button in SceneObjects order
                // wins.
                Button b = Engine.SceneObjects().Where(g => g.activeInHierarchy && (g.name == name || g.transform.Cast<Transform>().Any(c => c.GetComponent<Text>()?.text == name)))
                    .Select(g => g.GetComponent<Button>()).FirstOrDefault(x => x != null);
                if (b == null) return "no button " + name + "\n";
                b.onClick.Invoke();
                return "";
            case "room" when w.Length >= 2:
                PhotonServer.OpenRoom(string.Join(" ", w.Skip(1)), "Other #" + ++otherPlayers);
                return "";
            case "scene" when w.Length == 2:
                // Loading returns false for an unregistered name, which produces the same message
                // as at startup.
                return Engine.LoadScene(w[1]) ? "" : NoScene(w[1]);
            case "show":
                return Show();
            default:
                return "unknown command: " + line.Trim() + "\n";
        }
    }

    public static string NoScene(string name) => "no scene " + name + "\n";
    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale is.
    /// </summary>
    static bool Num(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    static string F(float f, string format = "0.0") => f.ToString(format, CultureInfo.InvariantCulture);

    /// <summary>The screen: scene, texts, buttons, sounds since the last show, sprites near the camera, UI images, labels.</summary>
    public static string Show()
    {
        var o = new StringBuilder();
        o.Append("scene: ").Append(Engine.ActiveScene).Append('\n');
        var active = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList();
        foreach (GameObject g in active)
        {
            // Text is checked first, then TextMeshProUGUI, then TextMesh; line breaks become " | "
            // so each text stays on one output line.
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text ?? g.GetComponent<TextMesh>()?.text;
            if (text != null) o.Append("text ").Append(g.name).Append(": ").Append(text.Replace("\n", " | ")).Append('\n');
        }
        foreach (GameObject g in active.Where(g => g.GetComponent<Button>() != null)) o.Append("button ").Append(g.name).Append('\n');
        // Every AudioSource is read, including inactive ones, and its played list is cleared so
        // each sound is reported only once.
        foreach (AudioSource src in Engine.SceneObjects().SelectMany(g => g.GetComponents<AudioSource>()))
        {
            foreach (AudioClip clip in src.played) o.Append("sound ").Append(clip.name).Append('\n');
            src.played.Clear();
        }
        // The first active camera is used; Vector2 drops z, so a camera at (53.26, 29.82, -10) is
        // 0 units from a sprite at (53.26, 29.82, 0), and sprites within 18 units are listed.
        GameObject cam = active.FirstOrDefault(g => g.GetComponent<Camera>() != null);
        if (cam != null)
            foreach (SpriteRenderer r in active.Select(g => g.GetComponent<SpriteRenderer>()).Where(r => r != null))
            {
                Vector3 p = r.transform.position;
                if (Vector2.Distance(p, cam.transform.position) <= 18)
                    o.Append("see ").Append(r.gameObject.tag).Append(' ').Append(r.gameObject.name).Append(' ').Append(r.sprite?.name ?? "none")
                        .Append(" at ").Append(F(p.x)).Append(',').Append(F(p.y)).Append('\n');
            }
        foreach (GameObject g in active)
            foreach (Image i in g.GetComponents<Image>())
                o.Append("image ").Append(g.name).Append(' ').Append(i.sprite?.name ?? "none")
                    .Append(" fill ").Append(F(i.fillAmount, "0.00")).Append(" alpha ").Append(F(i.color.a, "0.00")).Append('\n');
        // Labels are printed last, after every scene object.
        foreach (string label in GUI.Labels) o.Append("label ").Append(label).Append('\n');
        return o.ToString();
    }
}

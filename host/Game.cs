// The host's side of the game: starts the engine on a data folder and a phone screen, then plays a player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Screen size in pixels; OnScreen takes half of each as its bounds around the UI camera, and
    /// ScreenX scales the field's width onto Width.
    /// </summary>
    public const int Width = 720, Height = 1280;
    const float FINGER_Y = 200;
    public const string Help = "commands: click NAME | key escape | tap | touch X | drag X | wait N | pause | resume | show | help | quit  (X: screen pixels, 0 to 720)";
    /// <summary>
    /// The x of the last touch or drag; a drag's delta is measured from it, so after Start (360) a
    /// drag to 500 moves by +140.
    /// </summary>
    static float finger;

    public static void Start(string dataDir)
    {
        Engine.Reset();
        finger = Width / 2f;
        Directory.CreateDirectory(dataDir);
        Engine.DataPath = dataDir;
        Engine.SetScreen(Width, Height, 320);
        // Register maps the scene names to their build methods, so it has to run before LoadScene
        // asks for one of them.
        Scenes.Register();
        Engine.LoadScene("SceneMenu");
        for (int i = 0; i < 30; i++)
            Engine.Step();
    }

    // Plays one command line; false once the player quits or the game has ended the program.
    public static bool Run(string line, TextWriter output)
    {
        // At most two parts, the command word and the rest; 'click  BtnPlay' gives 'click' and
        // 'BtnPlay', and the rest is trimmed again below.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Only the command is lowercased; button names must be typed with the case that show
        // prints.
        string command = words.Length > 0 ? words[0].ToLowerInvariant() : "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        float x;
        int n;
        switch (command)
        {
            case "":
                break;
            case "click":
                GameObject button = Buttons().Where(b => b.Key == arg).Select(b => b.Value).FirstOrDefault();
                if (button == null)
                {
                    output.WriteLine("no button '" + arg + "' on screen");
                    break;
                }
                // Press, click, release, in the order a real tap sends them; objects lacking a
                // handler are not required to take a message.
                button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                Frame();
                break;
            case "key":
                if (arg.ToLowerInvariant() != "escape")
                {
                    output.WriteLine("unknown key '" + arg + "' (only escape)");
                    break;
                }
                Input.FeedKeyDown(KeyCode.Escape);
                Frame();
                break;
            case "tap":
                Input.FeedMouseUp(0);
                Frame();
                break;
            case "touch":
            case "drag":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                {
                    output.WriteLine("usage: " + command + " X (screen pixels)");
                    break;
                }
                // Touch raises a finger-down at (x, 200); drag raises the position and the move
                // since the last finger x, so going from 360 to 200 gives a delta of (-160, 0).
                if (command == "touch")
                    FingerGestures.RaiseFingerDown(0, new Vector2(x, FINGER_Y));
                else
                    FingerGestures.RaiseDragMove(new Vector2(x, FINGER_Y), new Vector2(x - finger, 0));
                finger = x;
                Frame();
                break;
            case "wait":
                if (!int.TryParse(arg, out n) || n < 0)
                {
                    output.WriteLine("usage: wait N (frames)");
                    break;
                }
                // Plain steps with no scene-change handling, stopping as soon as a step asks to
                // quit.
                for (int i = 0; i < n && !Engine.QuitRequested; i++)
                    Engine.Step();
                break;
            case "pause":
            case "resume":
                Application.SendPause(command == "pause");
                Frame();
                break;
            case "show":
                Show(output);
                break;
            case "help":
                output.WriteLine(Help);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command '" + command + "'; " + Help);
                break;
        }
        // Every other command returns false once a frame has requested quitting, which ends
        // Program's read loop.
        return !Engine.QuitRequested;
    }

    // One frame; when it opened another scene, the frames that start that scene too.
    static void Frame()
    {
        // Up to four steps, going on only while a step changes the loaded scene's name: if a click
        // opens SceneLoading and the next step opens ScenePlay, this takes three steps.
        for (int i = 0; i < 4 && !Engine.QuitRequested; i++)
        {
            string scene = Application.loadedLevelName;
            Engine.Step();
            if (scene == Application.loadedLevelName)
                break;
        }
    }

    static string F(float v)
    {
        return v.ToString("0.0", CultureInfo.InvariantCulture);
    }

    static bool OnScreen(GameObject panel)
    {
        // With no CameraUI in the scene, no panel counts as on screen.
        GameObject cam = GameObject.Find("CameraUI");
        if (cam == null)
            return false;
        Vector3 d = panel.transform.position - cam.transform.position;
        // Strictly within 360 by 640 of the camera, the integer halves of the screen; a panel at x
        // -2000 is off, and so is one at exactly -360.
        return Math.Abs(d.x) < Width / 2 && Math.Abs(d.y) < Height / 2;
    }

    static IEnumerable<GameObject> Panels()
    {
        return Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<UIPanel>() != null && OnScreen(g));
    }

    // The active objects of a panel, in order, without those of the panels inside it.
    static IEnumerable<GameObject> Walk(GameObject g, bool top = true)
    {
        // The first object passes even if it is a panel; below it, a nested panel and its children
        // are cut off, as is any inactive object's subtree.
        if (!g.activeInHierarchy || (!top && g.GetComponent<UIPanel>() != null))
            yield break;
        yield return g;
        foreach (Transform child in g.transform)
            foreach (GameObject o in Walk(child.gameObject, false))
                yield return o;
    }

    static bool IsButton(GameObject g)
    {
        // Any enabled collider counts, so the menu logo and the Play Games buttons are listed too.
        Collider c = g.GetComponent<Collider>();
        return c != null && c.enabled;
    }

    static string Text(GameObject g)
    {
        UILabel l = g.GetComponent<UILabel>();
        // Disabled, empty or transparent labels (alpha 0.001 or less) give null; line breaks
        // become ' / ' to keep one line per panel.
        return l != null && l.enabled && l.color.a > 0.001f && !string.IsNullOrEmpty(l.text) ? l.text.Replace("\n", " / ") : null;
    }

    static IEnumerable<string> Texts(GameObject g)
    {
        return Walk(g).Select(Text).Where(t => t != null);
    }

    // The buttons on screen, each named by its object name, else parent/name, else its caption, whichever is unique.
    static List<KeyValuePair<string, GameObject>> Buttons()
    {
        // The position in this list is the i of the fallback names, so it shifts as panels appear
        // or go.
        List<GameObject> all = Panels().SelectMany(p => Walk(p)).Where(IsButton).ToList();
        Func<GameObject, string>[] names = {
            g => g.name,
            g => g.transform.parent.name + "/" + g.name,
            g => Texts(g).FirstOrDefault() ?? "",
        };
        var list = new List<KeyValuePair<string, GameObject>>();
        for (int i = 0; i < all.Count; i++)
        {
            string id = null;
            foreach (var name in names)
            {
                string s = name(all[i]);
                // The first candidate that is non-empty and unique among the on-screen buttons
                // under that same candidate wins; two BtnMenu buttons on screen at once would be
                // named PanelPause/BtnMenu and PanelGameOver/BtnMenu.
                if (id == null && s != "" && all.Count(g => name(g) == s) == 1)
                    id = s;
            }
            // With no unique candidate, the name plus the position: a fifth button named Level
            // becomes 'Level#4'.
            list.Add(new KeyValuePair<string, GameObject>(id ?? all[i].name + "#" + i, all[i]));
        }
        return list;
    }

    static void Show(TextWriter o)
    {
        o.WriteLine("scene: " + Application.loadedLevelName);
        var ids = Buttons().ToDictionary(b => b.Value, b => b.Key);
        foreach (GameObject p in Panels())
        {
            var line = new StringBuilder("panel " + p.name + ":");
            var inButton = new HashSet<GameObject>();
            foreach (GameObject g in Walk(p))
            {
                // Everything below a button is folded into its bracket, so its captions and stars
                // are not printed again.
                if (inButton.Contains(g.transform.parent?.gameObject))
                {
                    inButton.Add(g);
                    continue;
                }
                string id;
                if (ids.TryGetValue(g, out id))
                {
                    inButton.Add(g);
                    // A ' *' follows for every lit star inside the button, so two lit stars add '
                    // * *'.
                    line.Append(" [" + id + State(g) + string.Concat(Walk(g).Select(Star)));
                    foreach (string t in Texts(g).Where(t => t != id))
                        line.Append(" \"" + t + "\"");
                    line.Append("]");
                    continue;
                }
                line.Append(Star(g));
                if (Text(g) != null)
                    line.Append(" \"" + Text(g) + "\"");
            }
            // Every appended piece ends in a quote, bracket or star, so a line still ending in its
            // colon got nothing and is skipped.
            if (!line.ToString().EndsWith(":"))
                o.WriteLine(line);
        }
        ManagerGame game = ManagerGame.Instance;
        if (Application.loadedLevelName == "ScenePlay" && game != null)
        {
            o.WriteLine("score: " + game.var_score);
            o.WriteLine("lives: " + game.var_life);
            o.WriteLine("coins: " + ManagerVars.Instance.getCoins());
            o.WriteLine("bricks: " + GameObject.FindGameObjectsWithTag("Cube").Length);
            // The ball's child collider is also tagged Ball; the component test keeps it out.
            foreach (GameObject b in GameObject.FindGameObjectsWithTag("Ball").Where(b => b.GetComponent<Ball>() != null))
                o.WriteLine("ball: " + F(b.transform.position.x) + " " + F(b.transform.position.y)
                    + " (screen x " + F(ScreenX(b.transform.position.x)) + ")" + (b.transform.parent != null ? " on the paddle" : ""));
            float px = game.player.transform.position.x;
            o.WriteLine("paddle: " + F(px) + " (screen x " + F(ScreenX(px)) + ")");
            var icons = Walk(ManagerUI.Instance.gridItems.gameObject).Select(g => g.GetComponent<UISprite>()).Where(s => s != null && s.enabled);
            o.WriteLine("bonus: " + (icons.Any() ? string.Join(" ", icons.Select(s => s.spriteName)) : "none"));
        }
        var music = ManagerSounds.Instance == null ? new AudioSource[0] : ManagerSounds.Instance.listAudio.Where(a => a != null && a.isPlaying && a.clip != null).ToArray();
        o.WriteLine("music: " + (music.Any() ? string.Join(" ", music.Select(a => a.clip.name)) : "none"));
        var banners = AndroidPlugin.Adskit.ShownBanners;
        o.WriteLine("banners: " + (banners.Any() ? string.Join(" ", banners) : "none"));
    }

    static string Star(GameObject g)
    {
        // A star counts only once its sprite is enabled, as with the hidden stars of a level
        // button.
        return g.name.StartsWith("Star") && g.GetComponent<UISprite>()?.enabled == true ? " *" : "";
    }

    // A checkbox's state, a level's or pack's progress.
    static string State(GameObject g)
    {
        UICheckbox check = g.GetComponent<UICheckbox>();
        string sprite = g.GetComponent<UISprite>()?.spriteName ?? "";
        Texture icon = g.GetComponent<UITexture>()?.mainTexture;
        if (check != null)
            return check.isChecked ? " on" : " off";
        if (icon != null)
            return " (" + (string.IsNullOrEmpty(icon.name) ? "icon " + icon.width + "x" + icon.height : icon.name) + ")";
        // Everything after the first underscore: 'level_12' gives ' 12'.
        return sprite.StartsWith("level_") || sprite.StartsWith("pack_") ? " " + sprite.Substring(sprite.IndexOf('_') + 1) : "";
    }

    // The screen x (pixels) that a touch needs to reach world x on the play field.
    static float ScreenX(float worldX)
    {
        Camera cam = Camera.main;
        float half = cam.orthographicSize * cam.aspect;
        // The field's left edge maps to 0 and its right edge to Width: with size 22 and aspect
        // 0.5625, half is 12.375, and with the camera at x 0, world x 6 gives (6 + 12.375) / 24.75
        // * 720 ≈ 534.5.
        return (worldX - cam.transform.position.x + half) / (2 * half) * Width;
    }
}

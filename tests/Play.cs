// Test helper: one game in a fresh data folder, driven by the host's commands, its console captured; a script exception fails the test.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

sealed class Play : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "breakout-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter(), err = new StringWriter();
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;
    public bool Running = true;

    public static ManagerGame G => ManagerGame.Instance;
    public static ManagerVars V => ManagerVars.Instance;

    // files: (name in the data folder, content), written before the game starts.
    public Play(params (string name, string text)[] files)
    {
        Directory.CreateDirectory(Dir);
        foreach (var f in files)
            File.WriteAllText(Data(f.name), f.text.Replace("{dir}", Dir));
        Console.SetOut(log);
        Console.SetError(err);
        MenuHome.CurrentQuest = null;
        Start();
    }

    // (Re)starts the program on the same data folder.
    public void Start()
    {
        Game.Start(Dir);
        Check();
    }

    public string Data(string name) => Path.Combine(Dir, name);

    // What the services printed so far.
    public string Log => log.ToString();

    public string Run(params string[] lines)
    {
        var o = new StringWriter();
        foreach (string line in lines)
            Running = Game.Run(line, o);
        Check();
        return o.ToString();
    }

    public string Show(int wait = 0) => Run("wait " + wait, "show");

    // The line of `show` that starts with what, e.g. "panel PanelMode:" or "lives:".
    public string Line(string what, int wait = 0) => Show(wait).Split('\n').FirstOrDefault(l => l.StartsWith(what))?.Trim();

    void Check()
    {
        Assert.DoesNotContain("[exception]", err.ToString());
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        try { Directory.Delete(Dir, true); } catch (IOException) { }
        Check();
    }

    // PlayerPrefs holding a saved progress record.
    public static (string, string) Prefs(string progress) => ("prefs.txt", JsonSerializer.Serialize(new { progress }));

    // The saved record of ManagerVars: shop holds the 7 shop levels (enlarge fire glue life multiball saver shoot), stars one digit a level.
    public static string Progress(int pack = 0, int level = 0, int coins = 0, int best = 0, string shop = "0000000", string stars = "")
        => "stars=" + stars.PadRight(60, '0') + "\nmaxPack=" + pack + "\nmaxLevel=" + level + "\ncoins=" + coins + "\nbest=" + best
            + string.Concat(new[] { "enlarge", "fire", "glue", "life", "multiball", "saver", "shoot" }.Select((k, i) => "\n" + k + "=" + shop[i])) + "\n";

    // From the home screen into a level of a pack (1-based), through the packs and levels screens.
    public string OpenLevel(int pack, int level) => Run("click BtnPlay", "click BtnChallenge", "wait 30", "click Pack " + pack, "wait 30", "click " + level.ToString("00"), "wait 30", "show");

    // Loses the ball: launches it, moves the paddle away, then waits for the panels to slide in.
    public void LoseBall()
    {
        int lives = G.var_life;
        Run("tap", "drag 700");
        for (int i = 0; i < 600 && G.var_life == lives; i++)
            Run("wait 1");
        Run("wait 25");
    }

    public static GameObject[] Bricks => GameObject.FindGameObjectsWithTag("Cube");

    // Breaks every standing brick as a fireball would, then lets the game end the level.
    public void BreakAll(int wait = 250)
    {
        Run("wait 1");
        foreach (GameObject b in Bricks.Where(b => !b.GetComponent<Brick>().immortal))
            b.GetComponent<Brick>().disappear();
        Run("wait " + wait);
    }

    // Drops a bonus (or coin, type null) onto the paddle and lets it be caught.
    public void Drop(ManagerItems.types? type)
    {
        GameObject o = type == null ? G.spawnerCoins.dequeue() : G.spawnerItems.dequeue();
        if (type != null)
        {
            o.GetComponent<Item>().reset();
            o.GetComponent<Item>().type = type.Value;
        }
        o.transform.position = new Vector3(G.player.transform.position.x, -11, 0.5f);
        o.SetActiveRecursively(true);
        Run("wait 30");
    }

    // The sprite names of the bonus icons in the HUD, shown or blinking.
    public static string Icons => string.Join(" ", ManagerUI.Instance.gridItems.transform.Cast<Transform>().Select(t => t.GetComponent<UISprite>().spriteName));

    static float ScreenX(float x)
    {
        Camera c = Camera.main;
        float half = c.orthographicSize * c.aspect;
        return (x - c.transform.position.x + half) / (2 * half) * Game.Width;
    }

    // Folds a straight path between the side walls back into the field.
    static float Fold(float x)
    {
        float u = ((x + 12.5f) % 50 + 50) % 50;
        return u <= 25 ? u - 12.5f : 50 - u - 12.5f;
    }

    // Plays like a player until done() or max frames: launches the ball under a brick, then meets each falling
    // ball with the paddle at the offset that sends it at a standing brick.
    public void Rally(Func<bool> done, int max = 8000)
    {
        bool planned = false;
        for (int frame = 0; frame < max && !done() && G.isPlaying; frame++)
        {
            GameObject ball = GameObject.FindGameObjectsWithTag("Ball").Where(o => o.GetComponent<Ball>() != null).OrderBy(o => o.transform.position.y).FirstOrDefault();
            var bricks = Bricks.Where(o => o.GetComponent<Brick>().life >= 0 && !o.GetComponent<Brick>().disappearing).Select(o => o.transform.position).ToList();
            if (ball == null || G.pause)
            {
                Run("wait 1");
                continue;
            }
            Vector3 v = ball.GetComponent<Rigidbody>().velocity, p = ball.transform.position;
            if (ball.transform.parent != null && v == Vector3.zero)
            {
                if (bricks.Count > 0)
                    Run("drag " + ScreenX(bricks[0].x));
                Run("tap");
                planned = false;
                continue;
            }
            if (v.y < 0 && !planned && p.y < 10)
            {
                float land = Fold(p.x + v.x * (p.y + 14) / -v.y), best = 0, score = float.MaxValue;
                for (float o = -2.4f; o <= 2.4f; o += 0.05f)
                    foreach (Vector3 b in bricks)
                    {
                        float d = Math.Abs(Fold(land + 5 * o * (b.y - 0.95f + 14.5f) / (30 - 5 * Math.Abs(o))) - b.x);
                        if (d < 0.9f && d + Math.Abs(o) * 0.01f < score)
                        {
                            score = d + Math.Abs(o) * 0.01f;
                            best = o;
                        }
                    }
                float x = Math.Max(-9.9f, Math.Min(9.9f, land - best));
                Run("drag " + ScreenX(G.player.inversed ? -x : x));
                planned = true;
                continue;
            }
            if (v.y > 0)
                planned = false;
            Run("wait 1");
        }
    }
}

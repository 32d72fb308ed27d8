// The start: it does the engine's part for this headless build. It builds the scene that the engine
// would load (blank art, plain colours), fills the scripts' fields, runs the frames on the stand-in in
// stubs/ and plays typed commands, printing what the screen would show after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public const string Commands = "commands: tap | drag DX | wait S | continue | watch | testads | quit";

    /// <summary>
    /// Build can run again at any time, since NewScene wipes the previous scene first. Each
    /// component goes onto an active object, so its Awake runs inside AddComponent, before the
    /// fields set on the following lines. Only Start, run by the final Engine.Step(1), sees them
    /// all.
    /// </summary>
    public static void Build()
    {
        Engine.NewScene();
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 2.8f, -10);

        GameObject ball = new GameObject("Player");
        ball.transform.position = new Vector3(0, 0.8f, 0);
        ball.AddComponent<SpriteRenderer>().color = new Color(1, 0.4f, 0.2f, 1);
        ball.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        Player player = ball.AddComponent<Player>();
        player._rigidbody = ball.AddComponent<Rigidbody2D>();
        // One bounce at 14 units/s rises about 2.4: over the next tube, 1.8 higher, and short of the
        // bottom collider of the one after.
        player._rigidbody.gravityScale = 4.2f;

        // This tube becomes the manager's prefab. It is switched off before Cyclinder is added, so
        // in this stub neither Awake nor any frame message reaches the template itself.
        GameObject tube = new GameObject("Cyclinder");
        tube.SetActive(false);
        tube.transform.position = new Vector3(0, -100, 0);
        Cyclinder cyclinder = tube.AddComponent<Cyclinder>();
        cyclinder._boxCollider2D = Box(tube, "Cyclinder", 0, new Vector2(1.2f, 0.4f), false);
        cyclinder._boxCollider2D.enabled = false;
        cyclinder._boxCollider2D.gameObject.AddComponent<MeshRenderer>();
        cyclinder._rigidbody2D = Child(tube, "Body", 0).AddComponent<Rigidbody2D>();
        cyclinder._rigidbody2D.gravityScale = 0;
        cyclinder._rigidbody2D.gameObject.SetActive(false);
        // Just below the top and wide, so the ball rising from the tube below opens this one in time
        // to land on it, wherever it is steered.
        cyclinder.bottomCollider = Box(tube, "BottomCollider", -0.3f, new Vector2(12, 0.2f), true).gameObject;
        cyclinder.bottomCollider.SetActive(false);
        GameObject ring = Child(tube, "Ring", 0);
        ring.AddComponent<MeshRenderer>();
        cyclinder.childToScale = ring.transform;
        cyclinder.gold = Box(tube, "Gold", 0.6f, new Vector2(0.4f, 0.4f), true).gameObject.AddComponent<Gold>();

        // Texts and panels are wired by hand. Only the main panel starts active, and the countdown
        // image is a child of the second-chance panel.
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.inGameScoreText = new GameObject("InGameScore").AddComponent<Text>();
        ui.inGameGoldText = new GameObject("InGameGold").AddComponent<Text>();
        ui.endMenuScoreText = new GameObject("EndMenuScore").AddComponent<Text>();
        ui.endMenuBestScoreText = new GameObject("EndMenuBest").AddComponent<Text>();
        ui.mainMenuPanel = new GameObject("main");
        ui.endMenuPanel = Panel("end");
        ui.inGamePanel = Panel("ingame");
        ui.secondChancePanel = Panel("secondchance");
        ui.toFillImage = Child(ui.secondChancePanel, "Countdown", 0).AddComponent<Image>();
        ui.splashAnims = new List<SplashyAnim>();
        ui.particles = new List<ParticleSystem>();
        // Three of each are added in step, so the two lists always have equal length.
        for (int i = 0; i < 3; i++)
        {
            GameObject splash = new GameObject("Splash");
            splash.AddComponent<MeshRenderer>();
            ui.splashAnims.Add(splash.AddComponent<SplashyAnim>());
            ui.particles.Add(new GameObject("Particle").AddComponent<ParticleSystem>());
        }

        // The manager is added last, so the UIManager and the ball already exist when its Awake
        // runs. Its prefab and player fields are set afterwards and are first seen by Start in the
        // frame below.
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.cyclinderPrefab = tube;
        manager.player = player;
        new GameObject("ReklamKontrol").AddComponent<ReklamKontrol>();
        Engine.Step(1);
    }

    static GameObject Child(GameObject parent, string name, float y)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(0, y, 0);
        return child;
    }

    /// <summary>
    /// Makes a child collider whose tag equals its name, such as "Gold" or "BottomCollider", so
    /// contact handlers can tell the parts apart. isTrigger picks between OnTriggerEnter2D and
    /// OnCollisionEnter2D in the stub's physics.
    /// </summary>
    static BoxCollider2D Box(GameObject parent, string tag, float y, Vector2 size, bool isTrigger)
    {
        GameObject child = Child(parent, tag, y);
        child.tag = tag;
        BoxCollider2D box = child.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Plays one typed command and returns what the screen then shows, or the list of commands.
    /// </summary>
    public static string Command(string line)
    {
        // The switch key is the lone word, or the first word plus " N" when exactly two words come
        // and the second parses as an invariant-culture number. Anything else, an empty line
        // included, gives "" and the command list. For example, "drag 72" gives "drag N" with
        // amount 72, while "drag x" or "tap 3" gives the list.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float amount = 0;
        bool numbered = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
        UIManager ui = UIManager.instance;
        switch (words.Length == 1 ? words[0] : numbered ? words[0] + " N" : "")
        {
            // A tap is one press frame and one release frame, 0.04 s at the 0.02 s frame.
            case "tap":
                Input.Press();
                Engine.Step(1);
                Input.Release();
                Engine.Step(1);
                break;
            // The move is spread over five frames, so "drag 72" moves 14.4 per frame, then
            // releases: seven frames in all.
            case "drag N":
                Input.Press();
                Engine.Step(1);
                for (int i = 0; i < 5; i++)
                {
                    Input.Move(amount / 5);
                    Engine.Step(1);
                }
                Input.Release();
                Engine.Step(1);
                break;
            case "wait N":
                // Seconds become whole frames: "wait 0.1" is 5 frames. Math.Round rounds halves to
                // even, so "wait 0.01" runs none, and a negative wait also runs none.
                Engine.Step((int)Math.Round(amount / Time.deltaTime));
                break;
            case "continue":
                // These reach the handlers the end-menu and second-chance buttons would call.
                // "testads" sits on no panel, so it always runs.
                Click(ui.endMenuPanel, ui.tapToContinueClicked);
                break;
            case "watch":
                Click(ui.secondChancePanel, ReklamKontrol.obje.IkinciSansIcinReklamIzle);
                break;
            case "testads":
                Click(null, ReklamKontrol.obje.TestHeyzap);
                break;
            default:
                return Commands;
        }
        return Show();
    }

    /// <summary>
    /// A button can be pressed only while its panel shows, if it is on one; the press takes a frame.
    /// </summary>
    static void Click(GameObject panel, Action onClick)
    {
        if (panel == null || panel.activeSelf)
        {
            onClick();
        }
        // The frame runs even when the press is refused, so a refused click still advances time by
        // 0.02 s.
        Engine.Step(1);
    }

    public static string Show()
    {
        UIManager ui = UIManager.instance;
        // Active panels are listed in this fixed order, so "end,secondchance" means both show. The
        // ball and the first four tubes follow at two decimals, with dots whatever the locale.
        string panels = string.Join(",", new[] { ui.mainMenuPanel, ui.endMenuPanel, ui.inGamePanel, ui.secondChancePanel }.Where(panel => panel.activeSelf).Select(panel => panel.name));
        return GameManager.instance.gameState + " | texts '" + ui.inGameScoreText.text + "' '" + ui.inGameGoldText.text + "' '" + ui.endMenuScoreText.text + "' '" + ui.endMenuBestScoreText.text
            + "' | panels " + panels + " | ball " + At(GameManager.instance.player.transform) + " | tubes " + string.Join(" ", GameManager.instance.cyclinderList.Take(4).Select(c => At(c.transform)));
    }

    static string At(Transform transform)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", transform.position.x, transform.position.y);
    }
}

public static class Program
{
    static void Main()
    {
        GameScene.Build();
        Console.WriteLine(GameScene.Show());
        // Reads until end of input or a line that is quit after trimming. "quit" never reaches
        // Command, whose switch has no case for it.
        for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            Console.WriteLine(GameScene.Command(line));
        }
    }
}

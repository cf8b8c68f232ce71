// The start: does the engine's part for the level scripts in src/ on the stand-in engine in stubs/. It
// builds each level as its scene would hold it, then turns typed lines into frames, contacts and messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Panel objects, created in this order; Build assigns them by index (0 pause, 1 lose, 2 win, 3
    /// skin, 4 loading) and Status reports open ones by these names, so a new panel must be added
    /// in both places.
    /// </summary>
    static readonly string[] panels = { "Pause", "Lose", "Win", "Skin", "Loading" };

    static void Main(string[] args)
    {
        // With no argument scene 3 loads, the first index Build fills with a level.
        Load(args.Length > 0 ? int.Parse(args[0]) : 3);
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine(Status());
        }
    }

    public static void Load(int level)
    {
        // The builder must be set before loading, because Application.Load calls it last; any
        // later LoadLevel, including one finished by an AsyncOperation, rebuilds the level through
        // it too.
        Host.sceneBuilder = Build;
        Application.LoadLevel(level);
    }

    public static GameObject Find(string name)
    {
        // Searches every live object, active or not, in creation order, so with duplicate names
        // the oldest wins; destroyed objects are no longer listed, and no match gives null.
        return Host.Objects.FirstOrDefault(g => g.name == name);
    }

    /// <summary>Scenes 3 and up are levels, each built the same; any other scene is empty.</summary>
    static void Build()
    {
        // A load by name sets loadedLevel to -1, so it also gives an empty scene, which Status
        // reports as empty because no Canvas exists.
        if (Application.loadedLevel < 3)
        {
            Console.WriteLine("[scene] " + Application.loadedLevelName + " is no level: an empty scene");
            return;
        }
        // Every object is made inactive, so that its fields are set before it wakes, as in a scene.
        List<(GameObject, bool)> made = new List<(GameObject, bool)>();
        // AddComponent on an inactive object holds back Awake and OnEnable, so wiring done after
        // Make is in place before any script wakes; the wanted state waits in made until the end
        // of Build.
        GameObject Make(string name, float x = 0, float y = 0, bool active = true)
        {
            GameObject g = new GameObject(name);
            g.SetActive(false);
            g.transform.position = new Vector3(x, y, 0);
            made.Add((g, active));
            return g;
        }
        T[] Add<T>(params GameObject[] objects) where T : Component, new()
        {
            return objects.Select(g => g.AddComponent<T>()).ToArray();
        }
        AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        GameObject[] panel = panels.Select(name => Make(name, active: false)).ToArray();
        GameObject canvas = Make("Canvas"), player = Make("Player"), hudPumpkin = Make("HudPumpkin", 0, 6);
        GameObject[] effect = { Make("CoinEffect", active: false), Make("ItemEffect", active: false), Make("PumpkinEffect", active: false), Make("EnemyEffect", active: false) };

        CanvasController cc = canvas.AddComponent<CanvasController>();
        GameController gc = canvas.AddComponent<GameController>();
        canvas.AddComponent<AdsManager>();
        (cc.canvasPause, cc.canvasLose, gc.canvasWin, cc.canvasSelectSkin, cc.loadingCanvas) = (panel[0], panel[1], panel[2], panel[3], panel[4]);
        // The coin text sits on the Lose panel and the progress Image on the Loading panel; Status
        // reads that Image's fillAmount while Loading is active.
        cc.textCoinGO = panel[1].AddComponent<Text>();
        cc.progressBar = panel[4].AddComponent<Image>();
        gc.totalCoinText = Make("TotalCoin").AddComponent<Text>();
        (gc.effectCoin, gc.effectGetItem, gc.effectGetPumpkin, gc.effectEnemyDisapear) = (effect[0], effect[1], effect[2], effect[3]);

        SoundManager sm = Make("Sound").AddComponent<SoundManager>();
        sm.effectSource = sm.gameObject.AddComponent<AudioSource>();
        sm.musicSource = sm.gameObject.AddComponent<AudioSource>();
        (sm.gamePlayMusic, sm.coinCollectSound, sm.manyCoinSound, sm.powerUpSound, sm.magnetSound) = (Clip("gameplay"), Clip("coin"), Clip("many coins"), Clip("power up"), Clip("magnet"));
        (sm.clickSound, sm.waterSound, sm.loseSound, sm.winSound) = (Clip("click"), Clip("water"), Clip("lose"), Clip("win"));

        // Player's components wake in the order added, so AnimatorHashIDs' Awake has run before
        // CharacterState's.
        player.tag = "Player";
        Add<Animator>(player);
        Add<AnimatorHashIDs>(player);
        Add<Collider2D>(player);
        CharacterInteract ci = player.AddComponent<CharacterInteract>();
        CharacterState cs = player.AddComponent<CharacterState>();
        (cs.speed, cs.effectTime, cs.transformedLook, cs.starEffect) = (5, 5, Make("TransformedLook", active: false), Make("StarEffect", active: false));
        CoinCollector collector = player.AddComponent<CoinCollector>();
        (collector.range, collector.attractTime) = (5, 5);
        UIPumpkin ui = hudPumpkin.AddComponent<UIPumpkin>();
        ui.pumpkinText = hudPumpkin.AddComponent<Text>();

        // Layout along x: player 0, Start 1, Magnet 2, coins 3, 4 and 12, Pumpkin 8, Star 10, Lak
        // 14, Ghost 16, Hunter and Trap 18, Water 20, Bat 25, Finish 40.
        GameObject start = Make("Start", 1), finish = Make("Finish", 40), water = Make("Water", 20, -3), ghost = Make("Ghost", 16, -2);
        GameObject hunter = Make("Hunter", 18), trap = Make("Trap", 18), shop = Make("Shop"), bat = Make("Bat", 25, 3);
        GameObject[] coins = { Make("Coin1", 3, 1), Make("Coin2", 4, 1), Make("Coin3", 12, 1) };
        // Index order matters: 0 to 2 are coins, 3 Pumpkin, 4 Star, 5 Lak, 6 Magnet, matching the
        // Item table in the loop below and items[3] for PumpkinMoveTo.
        GameObject[] items = coins.Concat(new[] { Make("Pumpkin", 8, 1), Make("Star", 10, 1), Make("Lak", 14, 1), Make("Magnet", 2, 1) }).ToArray();
        // Touch hands each side the other's Collider2D, so an object left without one, such as
        // Shop or Bat, hands over null.
        Add<Collider2D>(start, finish, water, ghost, hunter, trap);
        Add<Collider2D>(items);
        Add<Animator>(items);
        Add<Start>(start);
        Finish fin = finish.AddComponent<Finish>();
        (fin.gcScript, fin.ciScript) = (gc, ci);
        water.AddComponent<PlayerKiller>().effectBanNuoc = Make("Splash", active: false).transform;
        GhostMovement rise = ghost.AddComponent<GhostMovement>();
        (rise.destTop, rise.speed) = (new Vector3(0, 2, 0), 4);
        // The drift starts disabled, so Frame skips its Start and Update until something enables
        // it.
        MoveDirection drift = ghost.AddComponent<MoveDirection>();
        (drift.enabled, drift.direction, drift.speed) = (false, Direction.LEFT, 2);
        hunter.tag = "Hunter";
        trap.AddComponent<GhostClearTrap>().gcScript = gc;
        Add<InAppPurcharse>(shop);
        Add<Animator>(bat)[0].enabled = false;
        Add<EnableAnimatorOnVisible>(bat);

        for (int i = 0; i < items.Length; i++)
        {
            // whichItem is picked by the same index: i 6, the Magnet, gets Item.CC, the kind
            // CoinCollector starts attracting on.
            FlyIdle fly = items[i].AddComponent<FlyIdle>();
            (fly.speed, fly.offsetY) = (1, 0.5f);
            EffectOnTaken taken = items[i].AddComponent<EffectOnTaken>();
            (taken.whichItem, taken.gcScript, taken.cmScript, taken.ciScript) = (new[] { Item.COIN, Item.COIN, Item.COIN, Item.PUMPKIN, Item.STAR, Item.LAK, Item.CC }[i], gc, cs, ci);
        }
        foreach (GameObject coin in coins)
        {
            // CheckForAttracted switches MoveToward on once the collector attracts and the coin is
            // within 5 units: Coin1 at (3, 1) is 3.16 from a player at x 0, while Coin3 at (12, 1)
            // waits until the player passes about x 7.1.
            MoveToward move = coin.AddComponent<MoveToward>();
            (move.enabled, move.destPos, move.speed, move.coinCollector) = (false, player.transform, 5, collector);
            (move.effectOnTaken, move.flyIdle) = (coin.GetComponent<EffectOnTaken>(), coin.GetComponent<FlyIdle>());
            coin.AddComponent<CheckForAttracted>().coinCollector = collector;
        }
        // Only the Pumpkin gets a PumpkinMoveTo, disabled and aimed at the HUD pumpkin at (0, 6).
        PumpkinMoveTo toHud = items[3].AddComponent<PumpkinMoveTo>();
        (toHud.enabled, toHud.moveToPosition, toHud.speed, toHud.uiPumpkin, toHud.gcScript) = (false, hudPumpkin.transform, 2, ui, gc);

        // Activation follows creation order; objects made inactive, such as the panels and
        // effects, stay unwoken.
        foreach ((GameObject g, bool active) in made)
            g.SetActive(active);
    }

    /// <summary>Runs one typed line: wait SECONDS, touch A B, or send A MESSAGE [VALUE].</summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // Each frame is 1/60 s, so wait 0.5 runs 30 frames; zero or negative seconds run
                // none.
                for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
                    Host.Frame(1 / 60f);
            }
            else if (words.Length == 3 && words[0] == "touch")
            {
                // Both objects must exist and be active; a receives b's collider first, then b
                // receives a's.
                GameObject a = Active(words[1]), b = Active(words[2]);
                if (a != null && b != null)
                {
                    a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                    b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
                }
            }
            else if ((words.Length == 3 || words.Length == 4) && words[0] == "send")
                Active(words[1])?.SendMessage(words[2], words.Length == 4 ? Value(words[3]) : null);
            else
                Console.WriteLine("unknown: " + line + " (use wait SECONDS, touch A B, send A MESSAGE [VALUE])");
        }
        catch (Exception e)
        {
            // Call invokes with DoNotWrapExceptions, so a script's exception arrives with its own
            // message, and the input loop goes on.
            Console.WriteLine("error: " + e.Message);
        }
    }

    static GameObject Active(string name)
    {
        GameObject g = Find(name);
        // An object is refused when it is missing or its own active flag is off.
        if (g == null || !g.activeSelf)
            Console.WriteLine(name + (g == null ? ": no such object" : ": inactive"));
        return g != null && g.activeSelf ? g : null;
    }

    static object Value(string word)
    {
        // The order of the checks decides the type: true gives a bool, 3 an int, 3.5 a float, and
        // anything else stays a string; Call then converts it, e.g. an int 3 for a float
        // parameter.
        if (bool.TryParse(word, out bool flag))
            return flag;
        if (int.TryParse(word, out int whole))
            return whole;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            return number;
        return word;
    }

    /// <summary>Level, coins, pumpkins, open panels, time scale, loading progress, and the player.</summary>
    public static string Status()
    {
        GameObject canvas = Find("Canvas");
        if (canvas == null)
            return "scene " + Application.loadedLevelName + " (empty)";
        GameController gc = canvas.GetComponent<GameController>();
        GameObject player = Find("Player");
        string open = string.Join(",", panels.Where(name => Find(name).activeSelf));
        return string.Format(CultureInfo.InvariantCulture, "level {0} | coins {1} (+{2}) | pumpkins {3} | panels {4} | time x{5}{6} | player x {7:0.00} {8}",
            Application.loadedLevel, gc.TotalCoin, gc.CoinEarned, gc.Pumpkin, open == "" ? "none" : open, Time.timeScale,
            Find("Loading").activeSelf ? " | loading " + Find("Loading").GetComponent<Image>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "",
            player.transform.position.x, player.GetComponent<Animator>().GetBool(Animator.StringToHash("Run")) ? "running" : "standing");
    }
}

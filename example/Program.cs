// The host's part, as Unity plays it: builds the game's two scenes in code from its own components,
// runs frames, and delivers clicks and animation events. Commands come one a line on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GravityBox.AngryDroids;
using Invector;
using Invector.vCharacterController;
using Invector.vCharacterController.AI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string Gameplay = "Gameplay";

    public static void Main()
    {
        // Start registers the scene builders and runs one frame before any command, so the main
        // menu already exists when the first input line is read.
        Start();
        string line;
        // Reading stops at end of input. Each line is one command, and an exception from it is
        // printed as "error: ..." while the loop goes on to the next line.
        while ((line = Console.ReadLine()) != null)
        {
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    public static void Start()
    {
        // Builders must be registered before the first frame, because Host.Frame looks up the
        // pending scene's name in this dictionary when it applies a load.
        SceneManager.builders["MainMenu"] = BuildMainMenu;
        SceneManager.builders[Gameplay] = BuildGameplay;
        // LoadScene only marks the scene as pending. The Frame call that follows builds it and
        // runs Awake, OnEnable, Start and Update on its components within that one frame.
        SceneManager.LoadScene("MainMenu");
        Host.Frame();
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so "wait  2" still gives two words, and a blank line gives
        // none and falls to the null case.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null: break;
            case "level":
                // The level number is stored before the load, so code that reads "CurrentLevel"
                // later, such as LevelManger.LevelCompleted, sees it.
                PlayerPrefs.SetInt("CurrentLevel", int.Parse(w[1]));
                SceneManager.LoadScene(Gameplay);
                break;
            case "scene": SceneManager.LoadScene(w[1]); break;
            case "click":
                // A numeric word indexes PanelButtons, built as Button0 to Button19, so "click 16"
                // presses Button16. Any other word names an object, and one without a Button gives
                // a null reference that Main prints as an error.
                var button = int.TryParse(w[1], out var n) ? MyGameManager.instance.PanelButtons[n] : Find(w[1]).GetComponent<Button>();
                button.onClick.Invoke();
                break;
            case "send": Send(Find(w[1]), w[2], w.ElementAtOrDefault(3)); break;
            // The invariant culture makes "1.5" mean one and a half on any machine. Host.Run turns
            // seconds into frames of 1/30 s, so "wait 1.5" runs 45 frames.
            case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
            case "checkpoint": MyGameManager.isCheckPoint = true; break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Only the scene list is searched, so prefabs are never found by name, only their copies named
    /// with "(Clone)". When two objects share a name, the one created first wins.
    /// </summary>
    public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// Calls the first method of that name on the object's components, as an animation event or an
    /// inspector-wired button does (Unity's events reach non-public methods too).
    /// </summary>
    static void Send(GameObject target, string method, string arg)
    {
        // Components are tried in the order they were added, Transform first. First throws when
        // none has the method, and Main reports that as an error.
        var m = target.components.Select(c => (c, m: c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))).First(p => p.m != null);
        var p = m.m.GetParameters();
        // Only the first parameter gets a value, converted from the text, so "send MyGameManager
        // preTransform true" passes the bool true. A missing word for a value-type parameter
        // throws.
        m.m.Invoke(m.c, p.Length == 0 ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) });
    }

    static void Show()
    {
        // Only objects switched on with SetActive are listed, in creation order.
        var live = Host.objects.Where(g => g.activeSelf).ToList();
        Console.WriteLine($"active scene {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}, volume {AudioListener.volume}");
        Console.WriteLine("active: " + string.Join(" ", live.Select(g => g.name)));
        foreach (var g in live)
        {
            if (g.GetComponent<TextMeshProUGUI>() is { } t) Console.WriteLine($"text {g.name}: {t.text}");
            if (g.GetComponent<Image>() is { } i) Console.WriteLine($"fill {g.name}: {i.fillAmount}");
        }
    }

    static GameObject Obj(string name, bool active = true, float z = 0)
    {
        var g = new GameObject(name);
        // An inactive object gets no Awake or frames from Host until the game switches it on.
        g.SetActive(active);
        g.transform.position = new Vector3(0, 0, z);
        return g;
    }

    static T Add<T>(string name, bool active = true) where T : Component, new() => Obj(name, active).AddComponent<T>();

    static void BuildMainMenu()
    {
        Add<MainMenu>("MainMenu");
        Add<Button>("LevelsButton").gameObject.AddComponent<SceneToLoad>().SceneName = "LevelSelection";
        // Music is the object that the KeptAcrossScenes test expects to survive the switch to
        // gameplay.
        Add<DontDestroyOnLoadScritpt>("Music");
        var pizza = Add<PizzaScene>("PizzaScene");
        pizza.pizza1 = Obj("pizza1", false);
        pizza.pizza2 = Obj("pizza2", false);
    }

    /// <summary>
    /// A beam along z from z0: the player's hurts enemies, an enemy's the player.
    /// </summary>
    static LaserEffect Laser(string name, float z0, float forward, string thisTag, string otherTag)
    {
        // The laser starts inactive, and its LineRenderer's two positions are what the LaserBeam
        // test reads as the beam's ends.
        var laser = Add<LaserEffect>(name, false);
        laser.gameObject.AddComponent<LineRenderer>();
        laser.transform.position = new Vector3(0, 0, z0);
        // In this engine forward is a plain field, so +1 or -1 sets which way along z the beam
        // points.
        laser.transform.forward = new Vector3(0, 0, forward);
        laser.thisTag = thisTag;
        laser.otherTag = otherTag;
        laser.damage = new vDamage { damageValue = 10 };
        laser.speedOfPropogation = 30;
        return laser;
    }

    /// <summary>
    /// Spawn points are made one per enemy at z 5, 10, 15 and so on. For example, level 1's droid
    /// and alien get Level1Spawn1 at z 5 and Level1Spawn2 at z 10.
    /// </summary>
    static PlayerData Level(int n, string instruction, float time, params GameObject[] enemies) => new PlayerData
    {
        Name = "Level" + n,
        Instruction = instruction,
        TotalTime = time,
        Level = Obj("Level" + n, false),
        LevelStartPosition = Obj($"Level{n}Start"),
        Enemies = enemies,
        EnemySpawnPoints = enemies.Select((e, i) => Obj($"Level{n}Spawn{i + 1}", true, 5 + 5 * i)).ToArray(),
    };

    /// <summary>
    /// The gameplay scene: enemies stand on the player's line of fire at z 5 and 10, the player
    /// starts at 0, and the alien's beam comes back from z 3.
    /// </summary>
    static void BuildGameplay()
    {
        // All of the wiring below happens before the game manager's Awake, because Awake runs only
        // on the next frame, not when the component is added.
        var gm = Obj("MyGameManager").AddComponent<MyGameManager>();
        gm.transform.parent = Add<AudioSource>("GameManagerParent").transform;
        var shown = new[] { "tutorialPanel", "adRemoveBtn", "MainCamera", "nativePnl", "prefabClone" };
        // Every public GameObject field gets an object named after the field, active only if it is
        // listed in shown. Every public text field gets an active text object, so Find and the
        // tests reach them by the field names.
        foreach (var f in typeof(MyGameManager).GetFields())
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(gm, Obj(f.Name, shown.Contains(f.Name)));
            if (f.FieldType == typeof(TextMeshProUGUI)) f.SetValue(gm, Add<TextMeshProUGUI>(f.Name));
        }
        // Both camera objects exist only after the loop above. mRCCCamera starts inactive, so
        // Camera.main finds MainCamera at first.
        gm.MainCamera.AddComponent<Camera>();
        gm.mRCCCamera.AddComponent<Camera>();
        gm.MenuSeceneName = "MainMenu";
        gm.StoreSceneName = "Store";
        gm.reviveImg = Add<Image>("reviveImg");
        gm.StarsImage = new[] { Add<Image>("Star1", false), Add<Image>("Star2", false), Add<Image>("Star3", false) };
        gm.PanelButtons = Enumerable.Range(0, 20).Select(i => Add<Button>("Button" + i)).ToArray();
        // Plays of these clips show up as "sound win" and "sound fail" lines, which the tests
        // count.
        gm.clips = new[] { new AudioClip("win"), new AudioClip("fail") };
        gm.stringShowTime = 0.03f;
        gm.mLight = Add<Light>("mLight");

        // The player starts inactive at z -20. The LevelStart test expects it to be at Level1Start
        // after loading.
        var player = Obj("Player", false, -20);
        player.AddComponent<Collider>();
        // The player's laser starts at z 0 facing +z, so the first collider in its path is the
        // enemy at spawn z 5.
        player.AddComponent<vThirdPersonController>().LaserEffect = Laser("PlayerLaser", 0, 1, "Player", "Enemy");
        player.AddComponent<Animator>();
        var special = player.AddComponent<PlayerSpecialAttack>();
        // GroundDestroyer, like Droid, Alien and Fireball below, is a prefab outside the scene
        // list, so it gets no frames and no ray hits until it is copied.
        special.groundDestroyer = Host.Prefab("GroundDestroyer");
        special.atk1Clip = new AudioClip("laser");
        special.atk2Clip = new AudioClip("ground");
        var hits = player.AddComponent<HitSounds>();
        hits.RPunch = new AudioClip("rightPunch");
        hits.LPunch = new AudioClip("leftPunch");
        hits.RKick = new AudioClip("kick");
        var beam = player.AddComponent<AttackOnAnimation>();
        beam.SetActiveAttack = Add<WSP_LaserBeamWS>("Beam", false).gameObject;
        beam.attackAudio = new AudioClip("beam");
        beam.animationTimeDelay = 0.5f;
        beam.attackDestroyTime = 1;
        gm.Player = new[] { player };
        var bar = Add<Image>("HealthBar");
        bar.gameObject.AddComponent<PlayerHealth>().healthbar = bar;

        var droid = Host.Prefab("Droid");
        droid.AddComponent<Collider>();
        droid.AddComponent<DroidHealth>().health = 20;
        var alien = Host.Prefab("Alien");
        alien.AddComponent<Collider>();
        alien.AddComponent<v_AIController>().maxHealth = 20;
        alien.AddComponent<Animator>();
        alien.AddComponent<EnemyAttcks>();
        var laser = alien.AddComponent<EnemyAnimPlayer>();
        // Only the third laser is a LaserEffect: it starts at z 3 facing -z, toward the player at
        // z 0. The first two are plain objects that are only switched on and off.
        laser.LaserComponents = new[] { Obj("EnemyLaser1", false), Obj("EnemyLaser2", false), Laser("EnemyLaser3", 3, -1, "Enemy", "Player").gameObject };
        laser.attackSound = new AudioClip("alienLaser");
        var shot = alien.AddComponent<AttackOnAnimation>();
        shot.InstantiateableAttack = Host.Prefab("Fireball");
        shot.attackAudio = new AudioClip("fireball");
        shot.attackDestroyTime = 2;
        // Level 2 lists the same droid prefab twice, so it gets two spawn points, at z 5 and z 10.
        gm.playerData = new[] { Level(1, "Destroy the droid and the alien", 60, droid, alien), Level(2, "Destroy both droids", 90, droid, droid) };

        // These components set their static singletons in Awake, which runs with the rest of the
        // scene on the next frame.
        Add<bl_MiniMap>("Minimap");
        Add<NativeAdScene>("NativeAd");
        Add<LevelManger>("LevelManger");
    }
}

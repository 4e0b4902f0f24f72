// The host that Unity would be: builds the scene from the game's scripts, wired as the Inspector wires them,
// runs frames at 60 a second and turns typed commands into keyboard, mouse and click input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using _20Advanced2DShaderEffects.CustomLitAndEmission_FX;
using _Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static class Program
{
    public static void Main() => new Game().Run(Console.In, Console.Out);
}

public class Game
{
    public const int RocksLayer = 8;
    private readonly List<GameObject> _roots = new List<GameObject>();
    public readonly GameObject Ship, Weapon, Hud, HealthNumber, Number, Tool, Intro, Light, Pack, Particles;
    public readonly Camera Camera;
    public readonly Material ShaderLight;
    public readonly SeaweedSpawner Spawner;
    public readonly AudioSource EngineSound, Clicks, Water;
    public readonly List<ScriptAnimateSteins> Steins = new List<ScriptAnimateSteins>();
    public PoisonState Poison = PoisonState.NotPoisoned;
    public roundState Round;

    /// <summary>Clears the engine and builds the scene; it starts on the first frame.</summary>
    public Game()
    {
        Engine.Reset();
        CameraSeaweed.OnPoisoned += state => Poison = state;
        SpawnManagerRepeat.RoundStateChanged += round => Round = round;

        var gameManager = Create("GameManager").AddComponent<GameManager>();
        var health = Create("Health").AddComponent<HealthScript>();
        var fishCounter = Create("FishCounter").AddComponent<FishCounterScript>();
        var cameraObject = Create("Main Camera", 0, 0, "MainCamera");
        cameraObject.transform.localPosition = new Vector3(0, 0, -10);
        Camera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraSeaweed>();
        Ship = Create("Ship", 0, 0, "Player");
        cameraObject.AddComponent<CameraFollowScript>().target = Ship.transform;

        // Prefabs, out of the scene until instantiated.
        var laser = Prefab("Laser", "Untagged", 0);
        var net = Prefab("Net", "Untagged", 0);
        var radialShoot = net.AddComponent<RadialShoot>();
        radialShoot.rangeRadius = 2;
        radialShoot.speed = 4;
        var wave = Prefab("SteamWave", "Untagged", 0);
        wave.AddComponent<RadialSteamWave>().rangeRadius = 6;
        var weed = Prefab("Seaweed", "Seaweed", 0.5f, true);
        weed.AddComponent<SeaweedScript>();
        var fish = Prefab("Fish", "Fish", 0.3f);
        var robot = Prefab("Robot", "Robot", 0.5f);
        var robotB = Prefab("RobotB", "Enemy", 0.5f);
        var cinematicEnemy = Prefab("CinematicEnemy", "Enemy", 0.5f);

        // HUD.
        Hud = Create("HUD");
        Hud.AddComponent<ToggleHideHeadsUpDisplay>();
        var steamImage = Create("SteamButton", parent: Hud).AddComponent<Image>();
        steamImage.gameObject.AddComponent<PowerButtonNet>().image = steamImage;
        var healthButton = Create("HealthButton", parent: Hud).AddComponent<PowerButtonHealth>();
        healthButton.fishMeter = fishCounter;
        healthButton.healthButtonSlider = healthButton.gameObject.AddComponent<Image>();
        HealthNumber = Create("HealthNumber", parent: Hud);
        HealthNumber.AddComponent<TextMeshProUGUI>().text = "<sprite index=10>";
        health.onHealthChange.AddListener(HealthNumber.AddComponent<PrintNumberLogic>().OnHealthChangeNumberDis);
        Number = Create("PrintNumber", parent: Hud);
        Number.AddComponent<TextMeshProUGUI>().text = "<sprite index=10>";
        Number.AddComponent<PrintNumber>();
        var damagePanel = Create("DamagePanel", parent: Hud).AddComponent<DamagePanelScript>();
        damagePanel.panelImage = damagePanel.gameObject.AddComponent<Image>();
        var poisonHeadsUp = Create("PosonHeadsUp", parent: Hud);
        poisonHeadsUp.AddComponent<Animator>();
        poisonHeadsUp.AddComponent<PosonHeadsUp>();

        // The player's ship and its weapon.
        Ship.AddComponent<SpriteRenderer>();
        Ship.AddComponent<Animator>();
        Ship.AddComponent<CircleCollider2D>();
        Ship.AddComponent<Rigidbody2D>();
        var player = Ship.AddComponent<PlayerController>();
        player.mainCamera = Camera;
        player.laser = laser.transform;
        player.projectile = net;
        player.radialWavePrefab = wave;
        player.panelDamage = damagePanel;
        player.imageSteamButton = steamImage;
        player.collisionLayer = 1 << RocksLayer;
        player.animatorControllerInGame = new RuntimeAnimatorController { name = "ShipInGame" };
        Ship.AddComponent<MoveOnCinem>().enabled = false;
        Ship.AddComponent<ShowOnCinematic>().startPointCinematic = Create("CinematicStart", 0, 240).transform;
        Ship.AddComponent<ScaleOnCinematic>();
        EngineSound = Ship.AddComponent<AudioSource>();
        Ship.AddComponent<ShipAudio>().engineSource = EngineSound;
        Weapon = Create("Weapon", 0, 0.3f, parent: Ship);
        Weapon.AddComponent<Animator>();
        var weaponController = Weapon.AddComponent<WeaponControllerB>();
        weaponController.mainCamera = Camera;
        weaponController.laser = laser.transform;
        Clicks = Weapon.AddComponent<AudioSource>();
        var weaponAudio = Weapon.AddComponent<WeaponAudio>();
        weaponAudio.clickSource = Clicks;
        weaponAudio.whirSource = Weapon.AddComponent<AudioSource>();
        weaponAudio.clickA = new AudioClip { name = "gearClickA" };
        weaponAudio.clickB = new AudioClip { name = "gearClickB" };

        // Intro: clicks on Intro step through its panels; a click on IntroClose closes it and resumes time.
        Intro = Create("Intro", 0, 0, "Intro");
        var introCanvas = Intro.AddComponent<Canvas>();
        Intro.AddComponent<NotifyAnimUIFinished>();
        var panels = Intro.AddComponent<ScriptOnclick>();
        panels.canvasIntro = introCanvas;
        panels.panelControls = Create("Controls", parent: Intro).AddComponent<Canvas>();
        panels.panelIntroduction = Create("Introduction", parent: Intro).AddComponent<Canvas>();
        panels.panelInstructions = Create("Instructions", parent: Intro).AddComponent<Canvas>();
        panels.panelIntroduction.enabled = panels.panelInstructions.enabled = false;
        var close = Create("IntroClose").AddComponent<TempOnPointer>();
        close.canvasPointed = introCanvas;
        close.nextCanvas = panels.panelInstructions;
        close.director = Create("Timeline").AddComponent<PlayableDirector>();
        close.cinematicCamera = Create("CinematicCamera");
        close.cinematicCamera.AddComponent<Camera>();

        // Poison overlays: three, of three images each.
        var steinsManager = Create("Steins").AddComponent<SteinsManager>();
        steinsManager.steins = Steins;
        for (var i = 1; i <= 3; i++)
        {
            var stein = Create("Stein" + i, parent: steinsManager.gameObject).AddComponent<ScriptAnimateSteins>();
            stein.images = Enumerable.Range(1, 3)
                .Select(j => Create($"{stein.name}Image{j}", parent: stein.gameObject).AddComponent<Image>()).ToList();
            Steins.Add(stein);
        }

        // Seaweed: one drifting weed, and a spawner that adds one every 5 seconds in game.
        var sceneWeed = Create("Seaweed", -3.5f, 4, "Seaweed");
        Collider(sceneWeed, 0.5f, true);
        sceneWeed.AddComponent<SeaweedScript>();
        Spawner = Create("SeaweedSpawner", 0, 12).AddComponent<SeaweedSpawner>();
        Spawner.seaweeds = new List<GameObject> { weed };
        Spawner.seaweedsSave = new List<GameObject>();
        Spawner.snapshot = ScriptableObject.CreateInstance<scriptableSave>();

        // Creature waves, spawned around three points that move with the camera.
        var approach = Create("EnemyApproach").AddComponent<ScriptEnemyApproach>();
        approach.animator = approach.gameObject.AddComponent<Animator>();
        approach.enemyApproachPanel = approach.gameObject.AddComponent<Image>();
        var spawnPoints = new[] { 1, 2, 3 }
            .Select(i => Create($"SpawnPoint0{i}", i * 4 - 8, 8, parent: cameraObject)).ToList();
        spawnPoints.ForEach(p => p.transform.localPosition += new Vector3(0, 0, 10));
        var creatures = Create("Creatures");
        creatures.AddComponent<DestroyGameObject>();
        var spawnManager = Create("SpawnManager", parent: creatures).AddComponent<SpawnManagerRepeat>();
        spawnManager.spawnPoint01 = spawnPoints[0].AddComponent<RandomPos>();
        spawnManager.spawnPoint02 = spawnPoints[1].AddComponent<RandomPos>();
        spawnManager.spawnPoint03 = spawnPoints[2].AddComponent<RandomPos>();
        spawnManager.pointPositionsToSpawn = spawnPoints;
        spawnManager.enemies = new List<GameObject> { fish, robot, robotB };
        spawnManager.cinematicEnemies = new List<GameObject> { cinematicEnemy };
        spawnManager.player = Ship;
        spawnManager.scriptApproachEnemy = approach;

        // The world: a rock left of the start, the finish zone far above, the death zone below.
        var rock = Create("Rock", -4, 0, "Rocks");
        rock.layer = RocksLayer;
        Collider(rock, 1.5f, false);
        rock.AddComponent<RockScript>().player = Ship;
        var finish = Create("FinishZone", 0, 230);
        finish.AddComponent<OnTriggerFinishZone>().gameManager = gameManager;
        Collider(finish, 20, true);
        var death = Create("DeathZone", 0, -15);
        death.AddComponent<OnTriggerDies>();
        Collider(death, 5, true);
        Light = Create("CinematicLight");
        Light.AddComponent<Light2D>();
        Light.AddComponent<ShowLightOnGameState>();

        // Followers, sound and a tool.
        Pack = Create("Pack");
        Pack.AddComponent<PackFollow>().target = Ship.transform;
        Particles = Create("Particles");
        Particles.AddComponent<ParticleFollow>().player = Ship.transform;
        var shaderLight = Create("ShaderLight").AddComponent<ShaderLightFollowsTarget>();
        ShaderLight = new Material { name = "CustomLitAndEmission" };
        Serialize(shaderLight, "m_Material", ShaderLight);
        Serialize(shaderLight, "m_Target", Ship.transform);
        var waterSound = Create("WaterSound").AddComponent<WaterSound>();
        Water = waterSound.audioSource = waterSound.gameObject.AddComponent<AudioSource>();
        waterSound.bgAudioSource = waterSound.gameObject.AddComponent<AudioSource>();
        waterSound.clips = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "water" + i }).ToList();
        Tool = Create("Tool", 6, 0);
        Tool.AddComponent<SpriteRenderer>();
        var toolScript = Tool.AddComponent<ToolScript>();
        toolScript.upgradeSprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "tool" + i }).ToArray();
        toolScript.rangeRadius = 2;
        toolScript.reloadTime = 3;
        toolScript.upgradeCost = 15;
        toolScript.sellCost = 5;
        toolScript.sellIncrementCost = 3;
        toolScript.upgradeIncrementCost = 10;

        // The mouse starts above the ship, so the ship faces up.
        Mouse.current.position.value = new Vector2(960, 1000);
        foreach (var root in _roots)
            root.SetActive(true);
    }

    /// <summary>A scene object; roots stay inactive until the scene is complete, then wake in this order.</summary>
    private GameObject Create(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var created = new GameObject(name) { tag = tag };
        if (parent == null)
        {
            created.SetActive(false);
            _roots.Add(created);
        }
        else
            created.transform.SetParent(parent.transform, false);

        created.transform.localPosition = new Vector3(x, y, 0);
        return created;
    }

    private static GameObject Prefab(string name, string tag, float radius, bool trigger = false)
    {
        var prefab = Engine.Prefab(name);
        prefab.tag = tag;
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        if (radius > 0)
            Collider(prefab, radius, trigger);
        return prefab;
    }

    private static void Collider(GameObject target, float radius, bool trigger)
    {
        var collider = target.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    /// <summary>Sets a private [SerializeField] field, as the Inspector does.</summary>
    private static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(target, value);

    public void Run(TextReader input, TextWriter output)
    {
        output.WriteLine("Commands: hold KEY, release KEY, mouse X Y, click OBJECT, call OBJECT METHOD, wait SECONDS, status, quit");
        for (var line = input.ReadLine(); line != null && line.Trim() != "quit"; line = input.ReadLine())
        {
            var answer = Command(line);
            if (answer != null)
                output.WriteLine(answer);
        }
    }

    /// <summary>Runs one typed command; returns what it prints, or null.</summary>
    public string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            case "hold" when words.Length == 2:
            case "release" when words.Length == 2:
                var control = InputSystem.FindControl("<Keyboard>/" + words[1]) ??
                              InputSystem.FindControl("<Mouse>/" + words[1]);
                if (control == null)
                    return $"no key or mouse button named {words[1]}";
                control.isPressed = words[0] == "hold";
                return null;
            case "mouse" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
                Mouse.current.position.value = new Vector2(x, y);
                return null;
            case "click" when words.Length == 2:
                var handler = target?.GetComponent<IPointerClickHandler>();
                if (handler == null)
                    return $"no clickable object named {words[1]}";
                return Guard(() => handler.OnPointerClick(new PointerEventData()));
            case "call" when words.Length == 3:
                var script = target?.GetComponents<MonoBehaviour>()
                    .FirstOrDefault(c => c.GetType().GetMethod(words[2], Type.EmptyTypes) != null);
                if (script == null)
                    return target == null ? $"no object named {words[1]}" : $"{words[1]} has no method {words[2]}";
                return Guard(() => script.GetType().GetMethod(words[2], Type.EmptyTypes)!.Invoke(script, null));
            case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
                Wait(seconds);
                return null;
            case "status" when words.Length == 1:
                return Status();
            default:
                return $"unknown command: {line.Trim()}";
        }
    }

    private static string Guard(Action action)
    {
        try
        {
            action();
            return null;
        }
        catch (Exception e)
        {
            var error = e is TargetInvocationException { InnerException: { } inner } ? inner : e;
            return $"{error.GetType().Name}: {error.Message}";
        }
    }

    public void Wait(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Frame(1f / 60);
    }

    /// <summary>One line standing in for the screen and the speakers.</summary>
    public string Status()
    {
        var health = HealthScript.SharedInstance;
        var player = Ship.GetComponent<PlayerController>();
        var tool = Tool.GetComponent<ToolScript>();
        var light = ShaderLight.GetVector(Shader.PropertyToID("_TargetPosition"));
        var intro = Intro.GetComponent<Canvas>().enabled
            ? new[] { "Controls", "Introduction", "Instructions" }.First(n => GameObject.Find(n).GetComponent<Canvas>().enabled)
            : "closed";
        return $"state {GameManager.currentState} time {Time.timeScale:0.##} intro {intro}"
               + $" | ship {At(Ship)} rot {Ship.transform.eulerAngles.z:0} scale {Ship.transform.localScale.x:0.##}"
               + $" speed {player.GetSpeed():0.00} anim {Played(Ship)} control {(player.enabled ? "player" : "cinematic")}"
               + $" | weapon rot {Weapon.transform.eulerAngles.z:0} anim {Played(Weapon)} lasers {Count(o => o.name == "Laser")}"
               + $" | health {health.healthCount} {health.GetHealthState()} shown {Shown(HealthNumber)} damage panel {OnOff(GameObject.Find("DamagePanel") != null)}"
               + $" | fish {FishCounterScript.SharedInstance.fishCount} refill {Fill("HealthButton")} steam {Fill("SteamButton")}"
               + $" | poison {Poison} overlays {Steins.Count(s => s.images[0].color.a > 0)} weeds {Count(o => o.CompareTag("Seaweed"))} saved {Spawner.snapshot.positions.Count}"
               + $" | round {Round} creatures {Creatures().Count()} nearest fish {Nearest("Fish")} robot {Nearest("Robot")} enemy {Nearest("Enemy")}"
               + $" hud {OnOff(Hud.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf))} heads-up {GameObject.Find("PosonHeadsUp")?.GetComponent<Animator>().triggers.LastOrDefault() ?? "-"} light {OnOff(Light.GetComponent<Light2D>().enabled)}"
               + $" | camera {At(Camera.gameObject)} pack {At(Pack)} particles {At(Particles)} shader light ({light.x:0.00}, {light.y:0.00})"
               + $" | engine pitch {EngineSound.pitch:0.00} volume {EngineSound.volume:0.00} clicks {Clicks.oneShots.Count} water {Water.oneShots.Count}"
               + $" | number {Shown(Number)} tool {(GameObject.Find("Tool") == null ? "gone" : "on")} level {tool.currentUpgradeLevel} range {tool.rangeRadius} upgrade {tool.upgradeCost} sell {tool.sellCost} sprite {Tool.GetComponent<SpriteRenderer>().sprite?.name ?? "-"}";
    }

    private static string At(GameObject o) => ((Vector2)o.transform.position).ToString();
    private static string OnOff(bool on) => on ? "on" : "off";
    private static string Played(GameObject o) => o.GetComponent<Animator>().played.LastOrDefault() ?? "-";
    private static string Shown(GameObject o) => new string(o.GetComponent<TextMeshProUGUI>().text.Where(char.IsDigit).ToArray());
    private static string Fill(string name) => GameObject.Find(name)?.GetComponent<Image>().fillAmount.ToString("0.00") ?? "-";
    private static IEnumerable<GameObject> Objects() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

    private static IEnumerable<GameObject> Creatures() =>
        Objects().Where(o => o.CompareTag("Fish") || o.CompareTag("Robot") || o.CompareTag("Enemy"));

    private string Nearest(string tag) =>
        Creatures().Where(o => o.CompareTag(tag))
            .OrderBy(o => ((Vector2)(o.transform.position - Ship.transform.position)).magnitude)
            .Select(At).FirstOrDefault() ?? "-";

    private static int Count(Func<GameObject, bool> match) => Objects().Count(match);
}

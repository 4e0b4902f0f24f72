/*
 * Drives each game feature end to end: every test builds a fresh scene with Scene.Start, feeds
 * text commands (hold, release, mouse, click, call) through game.Command, advances simulated time
 * with game.Wait, and then checks positions, counters, animator and audio records. The game keeps
 * static state such as singletons and Time.timeScale, so each test depends on Scene.Start
 * resetting it and on tests running one at a time. Player reads the ship's controller, and Shown
 * reduces a TextMeshPro label to its digits.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering.Universal;
using Xunit;

/// <summary>The game's features, each driven through the program's scene by keys, mouse, clicks and frames.</summary>
public class GameplayTests
{
    /// <summary>
    /// Looked up on every call, so each read sees the controller as it stands after the latest
    /// Wait.
    /// </summary>
    private static PlayerController Player(Game game) => game.Ship.GetComponent<PlayerController>();

    /// <summary>
    /// Three phases: d alone for 3 seconds must carry the ship right with a speed of 1 to 2.5;
    /// adding leftShift for 8 seconds must lift speed above 5.5; releasing d must lose more than
    /// 0.3 of that speed within a second, not drop it to zero at once. Last, a pointer at screen
    /// point (1900, 540) must bring the ship's z angle into 260 to 330 within 3 seconds.
    /// </summary>
    [Fact]
    public void FlyAcceleratesDoublesEasesAndTurnsTowardTheMouse()
    {
        var game = Scene.Start();
        game.Command("hold d");
        game.Wait(3);
        Assert.True(game.Ship.transform.position.x > 1);
        Assert.InRange(Player(game).GetSpeed(), 1, 2.5f);
        game.Command("hold leftShift");
        game.Wait(8);
        var top = Player(game).GetSpeed();
        Assert.True(top > 5.5f);
        game.Command("release d");
        game.Wait(1);
        Assert.True(Player(game).GetSpeed() < top - 0.3f);
        game.Command("mouse 1900 540");
        game.Wait(3);
        Assert.InRange(game.Ship.transform.eulerAngles.z, 260, 330);
    }

    [Fact]
    public void MovingIntoARockSlidesAlongItsFace()
    {
        var game = Scene.Start();
        var rock = GameObject.Find("Rock").transform.position;
        game.Command("hold a");
        var closest = float.MaxValue;
        var slide = 0f;
        // Stepping in 1/60 s frames for six seconds, rather than one long Wait, lets each frame's
        // movement be measured on its own.
        for (var i = 0; i < 6 * 60; i++)
        {
            var from = game.Ship.transform.position;
            game.Wait(1 / 60f);
            // Clamp with closest as its upper bound returns the smaller of the two, so this keeps
            // a running minimum: with closest 2.0, a distance of 1.6 gives 1.6, and a later 1.8
            // keeps 1.6.
            closest = Mathf.Clamp(((Vector2)(game.Ship.transform.position - rock)).magnitude, 0, closest);
            // Only frames where the controller's timeCounter is positive count toward slide.
            if (Player(game).timeCounter > 0)
                slide = System.Math.Max(slide, ((Vector2)(game.Ship.transform.position - from)).magnitude);
        }

        // The ship must stay more than 1.3 units from the rock's center, still move during those
        // frames, and end left of it.
        Assert.True(closest > 1.3f);
        // Along the rock the ship moves once a frame, at 2 units a second at most.
        Assert.InRange(slide, 0.001f, 2 / 60f + 0.0001f);
        Assert.True(game.Ship.transform.position.x < rock.x);
    }

    [Fact]
    public void ShootFiresEveryPointSixSecondsAndTheWeaponTurnsWithGearSounds()
    {
        var game = Scene.Start();
        game.Command("hold leftButton");
        game.Wait(2);
        // Counts live transforms named Laser after 2 seconds of holding the button, and expects
        // exactly three.
        Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Laser"));
        Assert.Equal("WeaponAnimationC", game.Weapon.GetComponent<Animator>().played.Last());
        game.Command("mouse 1900 540");
        game.Wait(0.3f);
        // The weapon's second AudioSource must be playing at nonzero volume 0.3 s after the
        // pointer moves; a second later the weapon's angle must lie in 240 to 300.
        var whir = game.Weapon.GetComponents<AudioSource>()[1];
        Assert.True(whir.isPlaying && whir.volume > 0);
        game.Wait(1);
        Assert.InRange(game.Weapon.transform.eulerAngles.z, 240, 300);
        Assert.True(game.Clicks.oneShots.Count > 3);
    }

    [Fact]
    public void ShootRadialThrowsTheNetThatCatchesFish()
    {
        var game = Scene.Start();
        // The fish sits at (0, 3).
        var fish = Scene.Thing("Fish", 0, 3);
        game.Command("mouse 1500 1000");
        game.Wait(0.05f);
        Scene.Press(game, "rightButton");
        // The pointer is up and right at (5, 4.26) from the ship; the net mirrors that angle.
        Assert.Equal(319.6f, GameObject.Find("Net").transform.eulerAngles.z, 0);
        game.Wait(1);
        // One second after the throw the fish is counted and reparented under the Net object.
        Assert.Equal(1, FishCounterScript.SharedInstance.fishCount);
        Assert.Equal("Net", fish.transform.parent.name);
        game.Wait(3);
        // Scene.Thing names objects "Test" plus the tag, so this checks that the caught fish is
        // gone.
        Assert.Null(GameObject.Find("TestFish"));
    }

    [Fact]
    public void SteamWavePushesEnemiesAndRestartsTheSteamButton()
    {
        var game = Scene.Start();
        // Enemy at (2, 0) and Robot at (-2, 1) tell apart which tags the wave moves.
        var enemy = Scene.Thing("Enemy", 2, 0);
        var robot = Scene.Thing("Robot", -2, 1);
        game.Wait(5);
        Scene.Press(game, "e");
        game.Wait(0.4f);
        // The Enemy is pushed below y = -3 while the Robot keeps y = 1, so the wave moves
        // Enemy-tagged objects and leaves Robot-tagged ones in place.
        Assert.True(enemy.transform.position.y < -3);
        Assert.Equal(1, robot.transform.position.y);
        Assert.InRange(GameObject.Find("SteamButton").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.2f, 0.35f);
    }

    [Fact]
    public void LifeRefillSpendsFiveFishOnlyWhenThereAreFive()
    {
        var game = Scene.Start();
        // A Robot on (0, 0) costs health within the first second: 10 becomes 8.
        var robot = Scene.Thing("Robot", 0, 0);
        game.Wait(1);
        Assert.Equal(8, HealthScript.SharedInstance.healthCount);
        Assert.Equal("8", Shown(game.HealthNumber));
        FishCounterScript.SharedInstance.fishCount = 4;
        // With 4 fish the press changes nothing.
        Scene.Press(game, "r");
        Assert.Equal(8, HealthScript.SharedInstance.healthCount);
        FishCounterScript.SharedInstance.fishCount = 6;
        Scene.Press(game, "r");
        game.Wait(0.5f);
        // With 6 fish the refill takes health to 10 and spends five fish, leaving 1.
        Assert.Equal(10, HealthScript.SharedInstance.healthCount);
        Assert.Equal(1, FishCounterScript.SharedInstance.fishCount);
        Assert.Equal("10", Shown(game.HealthNumber));
    }

    [Fact]
    public void RobotsCostTwoHealthShowDamageWhenLowAndEndTheGameAtZero()
    {
        var game = Scene.Start();
        // Parked at x = 50, away from the ship, so contact happens only when the loop moves it.
        var robot = Scene.Thing("Robot", 50, 0);
        game.Wait(1);
        Assert.Equal("10", Shown(game.HealthNumber));
        // Each pass moves the robot onto (0, 0) for 0.05 s and back out, one fresh contact per
        // pass; four contacts take health from 10 to 2.
        for (var hit = 0; hit < 4; hit++)
        {
            Scene.Place(robot, 0, 0);
            game.Wait(0.05f);
            Scene.Place(robot, 50, 0);
            game.Wait(0.05f);
        }

        Assert.Equal(2, HealthScript.SharedInstance.healthCount);
        Assert.NotNull(GameObject.Find("DamagePanel"));
        Assert.Equal("shipDamage", game.Ship.GetComponent<Animator>().played.Last());
        // The shown number is checked only after a further second, so the label may lag the count.
        game.Wait(1);
        Assert.Equal("2", Shown(game.HealthNumber));
        // A fifth contact at 2 health ends the game.
        Scene.Place(robot, 0, 0);
        game.Wait(0.05f);
        Assert.Equal(GameState.GameOver, GameManager.currentState);
    }

    [Fact]
    public void SeaweedPoisonsHalvesSpeedShowsOverlaysAndWearsOff()
    {
        var game = Scene.Start();
        var weed = GameObject.Find("Seaweed");
        // Puts the ship on the scene's Seaweed before thrusting.
        Scene.Place(game.Ship, weed.transform.position.x, weed.transform.position.y);
        game.Command("hold w");
        game.Wait(1);
        Assert.Equal(PoisonState.Poisoned, game.Poison);
        Assert.True(game.Steins[0].images[0].color.a > 0);
        var weedAt = weed.transform.position;
        var spin = weed.transform.eulerAngles.z;
        game.Wait(3.5f);
        // Three and a half seconds later speed is 2.5 to two decimals; the weed keeps its x but
        // its z angle has changed.
        Assert.Equal(2.5f, Player(game).GetSpeed(), 2);
        Assert.Equal(weedAt.x, weed.transform.position.x);
        Assert.NotEqual(spin, weed.transform.eulerAngles.z);
        game.Wait(1.5f);
        Assert.Equal(PoisonState.NotPoisoned, game.Poison);
        Assert.True(Player(game).GetSpeed() > 2.6f);
        // Command returns null when it ran the line, as Scene.Press also requires.
        Assert.Null(game.Command("call PosonHeadsUp OnClickDebugPoison"));
        Assert.Contains("Poison", GameObject.Find("PosonHeadsUp").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void SeaweedSpawnsEveryFiveSecondsAndTheSaveButtonStoresAndRespawnsPositions()
    {
        var game = Scene.Start();
        game.Wait(5.1f);
        // Exactly one seaweed after 5.1 seconds, parented under the spawner and listed in
        // seaweedsSave.
        var spawned = Assert.Single(game.Spawner.seaweedsSave);
        Assert.Equal(game.Spawner.transform, spawned.transform.parent);
        Assert.Null(game.Command("call SeaweedSpawner OnClickUpdateList"));
        Assert.Equal(spawned.transform.position, game.Spawner.snapshot.positions.Single());
        var weeds = Scene.Count("Seaweed");
        // Entering InGame again adds exactly one Seaweed, matching the single stored position.
        GameManager.Instance.UpdateGameState(GameState.InGame);
        Assert.Equal(weeds + 1, Scene.Count("Seaweed"));
    }

    [Fact]
    public void WavesSpawnFishThenWarnOfRobotsInSlowMotion()
    {
        var game = Scene.Start();
        // After 1.6 seconds the round is fish with two Fish present.
        game.Wait(1.6f);
        Assert.Equal(roundState.fish, game.Round);
        Assert.Equal(2, Scene.Count("Fish"));
        // Moving the ship to y = 160 switches the round to enemies within 1.5 s, plays FadeAlpha
        // once, slows timeScale to between 0.2 and 0.99, spawns one Robot, and restores timeScale
        // to 1 a further 1.5 s later.
        Scene.Place(game.Ship, 0, 160);
        game.Wait(1.5f);
        Assert.Equal(roundState.enemies, game.Round);
        Assert.Equal("FadeAlpha", GameObject.Find("EnemyApproach").GetComponent<Animator>().played.Single());
        Assert.InRange(Time.timeScale, 0.2f, 0.99f);
        Assert.Equal(1, Scene.Count("Robot"));
        game.Wait(1.5f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FinishZoneStartsTheCinematicForAllItsListeners()
    {
        var game = Scene.Start();
        game.Wait(1.6f);
        // Reaching y = 215 enters Cinematic: scale 0.2, PlayerController off, MoveOnCinem on, ship
        // moved to y 240 to 241, Light2D on, every HUD child inactive and all fish removed.
        Scene.Place(game.Ship, 0, 215);
        game.Wait(0.1f);
        Assert.Equal(GameState.Cinematic, GameManager.currentState);
        Assert.Equal(0.2f, game.Ship.transform.localScale.x);
        Assert.False(Player(game).enabled);
        Assert.True(game.Ship.GetComponent<MoveOnCinem>().enabled);
        Assert.InRange(game.Ship.transform.position.y, 240, 241);
        Assert.True(game.Light.GetComponent<Light2D>().enabled);
        Assert.All(game.Hud.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
        Assert.Equal(0, Scene.Count("Fish"));
        game.Wait(3);
        // Three seconds on, the ship has moved past y = 245 and a CinematicEnemy exists.
        Assert.True(game.Ship.transform.position.y > 245);
        Assert.NotNull(GameObject.Find("CinematicEnemy"));
    }

    [Fact]
    public void DeathZoneEndsTheGame()
    {
        var game = Scene.Start();
        // At y = -11 the game is over within 0.1 s and the manager reports no coroutine running.
        Scene.Place(game.Ship, 0, -11);
        game.Wait(0.1f);
        Assert.Equal(GameState.GameOver, GameManager.currentState);
        Assert.False(GameManager.Instance.isRunningCoroutine);
    }

    [Fact]
    public void IntroStopsTimeStepsThroughItsPanelsAndResumesTimeWhenClosed()
    {
        // With the intro left open, time stands still at scale 0.
        var game = Scene.Start(closeIntro: false);
        Assert.Equal(0, Time.timeScale);
        // Single throws unless exactly one of the three canvases is enabled, so this also proves
        // only one panel shows at a time.
        string Shown() => new[] { "Controls", "Introduction", "Instructions" }
            .Single(n => GameObject.Find(n).GetComponent<Canvas>().enabled);
        Assert.Equal("Controls", Shown());
        game.Command("click Intro");
        Assert.Equal("Introduction", Shown());
        game.Command("click Intro");
        Assert.Equal("Instructions", Shown());
        game.Command("click Intro");
        Assert.False(game.Intro.GetComponent<Canvas>().enabled);
        // Closing restores timeScale 1, stops the Timeline director and removes the
        // CinematicCamera.
        game.Command("click IntroClose");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("Timeline").GetComponent<PlayableDirector>().stopped);
        Assert.Null(GameObject.Find("CinematicCamera"));
    }

    [Fact]
    public void CameraPackParticlesAndShaderLightFollowTheShip()
    {
        var game = Scene.Start();
        Scene.Place(game.Ship, 5, 5);
        game.Wait(3);
        // After 3 seconds the camera sits at the ship's x and y with z = -10, the pack at z = 15,
        // the particles 3 units above; the ToString forms are compared, not the vectors.
        Assert.Equal(new Vector3(5, 5, -10).ToString(), game.Camera.transform.position.ToString());
        Assert.Equal(new Vector3(5, 5, 15).ToString(), game.Pack.transform.position.ToString());
        Assert.Equal(new Vector3(5, 8, 0).ToString(), game.Particles.transform.position.ToString());
        var light = game.ShaderLight.GetVector(Shader.PropertyToID("_TargetPosition"));
        Assert.Equal((5f, 5f), (light.x, light.y));
    }

    [Fact]
    public void EngineFollowsSpeedAndWaterClipsPlayOverTheMusic()
    {
        var game = Scene.Start();
        game.Wait(1);
        // Resting engine pitch is 0.8 to two decimals.
        Assert.Equal(0.8f, game.EngineSound.pitch, 2);
        game.Command("hold d");
        game.Command("hold leftShift");
        game.Wait(10);
        // Ten seconds of full thrust must raise pitch above 1.1 and volume above 0.55.
        Assert.True(game.EngineSound.pitch > 1.1f && game.EngineSound.volume > 0.55f && game.EngineSound.isPlaying);
        game.Wait(10);
        // Over the next 10 seconds the water source plays 3 to 10 clips while its second
        // AudioSource keeps playing.
        Assert.InRange(game.Water.oneShots.Count, 3, 10);
        Assert.True(game.Water.gameObject.GetComponents<AudioSource>()[1].isPlaying);
    }

    [Fact]
    public void UpgradeTowerRaisesTheToolUntilTheLastSpriteAndDestroyToolRemovesIt()
    {
        var game = Scene.Start();
        var tool = game.Tool.GetComponent<ToolScript>();
        game.Command("call Tool UpgradeTower");
        // One upgrade gives level 1, range 3, reload 2, upgrade cost 25, sell cost 8 and sprite
        // tool1.
        Assert.Equal((1, 3f, 2f, 25, 8, "tool1"), (tool.currentUpgradeLevel, tool.rangeRadius, tool.reloadTime,
            tool.upgradeCost, tool.sellCost, game.Tool.GetComponent<SpriteRenderer>().sprite.name));
        game.Command("call Tool UpgradeTower");
        game.Command("call Tool UpgradeTower");
        game.Command("call Tool UpgradeTower");
        // After three more calls the level is 3, not 4: the extra call changes nothing and
        // isUpgradable is false.
        Assert.Equal((3, 4f, "tool2", false), (tool.currentUpgradeLevel, tool.rangeRadius,
            game.Tool.GetComponent<SpriteRenderer>().sprite.name, tool.isUpgradable));
        game.Command("call Tool DestroyTool");
        // Removal is checked only after a short Wait, not right after DestroyTool.
        game.Wait(0.05f);
        Assert.Null(GameObject.Find("Tool"));
    }

    [Fact]
    public void OnUpdateNumberCountsTheNumberDownFromTenToOne()
    {
        var game = Scene.Start();
        game.Wait(1);
        Assert.Null(game.Command("call PrintNumber OnUpdateNumber"));
        game.Wait(0.5f);
        // Half a second after the call the number lies between 4 and 7; a second later it shows 1.
        Assert.InRange(int.Parse(Shown(game.Number)), 4, 7);
        game.Wait(1);
        Assert.Equal("1", Shown(game.Number));
    }

    /// <summary>
    /// Keeps only digit characters, so a label reading "HP 10" yields "10".
    /// </summary>
    internal static string Shown(GameObject number) =>
        new string(number.GetComponent<TextMeshProUGUI>().text.Where(char.IsDigit).ToArray());
}

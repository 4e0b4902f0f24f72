/*
 * Checks the numeric rules behind gameplay by calling game scripts directly: health bands and
 * limits, the refill price and button fill, poison overlay levels, spawn counts and spawn bands,
 * and game state listeners. The last test sends a script of text commands to game.Run and reads
 * its printed output. Every test starts from Scene.Start.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the gameplay rests on, and the program's command loop.</summary>
public class RuleTests
{
    [Fact]
    public void HealthStateGoesByThirdsAndHealthStaysWithinZeroAndTen()
    {
        Scene.Start();
        var health = HealthScript.SharedInstance;
        var changes = new List<HealthState>();
        HealthScript.OnHealthStateChange += changes.Add;
        // +5 clamps to 10; then -3 gives 7 (High), -1 gives 6 (Medium), -2 gives 4 (Medium), -1
        // gives 3 (Low), and -20 clamps to 0.
        health.AddHealth(5);
        Assert.Equal(10, health.healthCount);
        health.AddHealth(-3);
        Assert.Equal(HealthState.High, health.GetHealthState());
        health.AddHealth(-1);
        Assert.Equal(HealthState.Medium, health.GetHealthState());
        health.AddHealth(-2);
        Assert.Equal(HealthState.Medium, health.GetHealthState());
        health.AddHealth(-1);
        Assert.Equal(HealthState.Low, health.GetHealthState());
        health.AddHealth(-20);
        // Unsubscribed before asserting, because the static event outlives this test.
        HealthScript.OnHealthStateChange -= changes.Add;
        Assert.Equal(0, health.healthCount);
        // Only real band changes fire: 7 to 6 and 4 to 3, not the other calls and not the fall to
        // 0.
        Assert.Equal(new[] { HealthState.Medium, HealthState.Low }, changes);
        Assert.Equal(GameState.GameOver, GameManager.currentState);
    }

    [Fact]
    public void HealthButtonFillsTowardThePriceAndFiveFishPayForARefill()
    {
        var game = Scene.Start();
        var fill = GameObject.Find("HealthButton").GetComponent<Image>();
        FishCounterScript.SharedInstance.fishCount = 3;
        game.Wait(5);
        // With 3 fish the fill is 0.6 to one decimal, 3 of the 5-fish price.
        Assert.Equal(0.6f, fill.fillAmount, 1);
        HealthScript.SharedInstance.AddHealth(-6);
        FishCounterScript.SharedInstance.fishCount = 5;
        game.Wait(0.1f);
        Assert.Equal(1, fill.fillAmount);
        Scene.Press(game, "r");
        // Health rises from 4 back to 10 and all 5 fish are spent.
        Assert.Equal((10f, 0f), (HealthScript.SharedInstance.healthCount, FishCounterScript.SharedInstance.fishCount));
        Assert.True(fill.fillAmount < 0.01f);
    }

    [Fact]
    public void PoisonLevelPicksTheOverlayAndWearingOffStartsAgainAtTheFirst()
    {
        var game = Scene.Start();
        var poison = CameraSeaweed.instance;
        bool Shown(int stein) => game.Steins[stein].images[0].color.a > 0;
        poison.SetPoisoned(PoisonState.Poisoned);
        poison.SetPoisoned(PoisonState.NotPoisoned);
        poison.SetPoisoned(PoisonState.Poisoned);
        poison.SetPoisoned(PoisonState.Poisoned);
        game.Wait(0.5f);
        // Without the reset from NotPoisoned, three Poisoned calls would light steins 0, 1 and 2;
        // only 0 and 1 show, so the count restarted.
        Assert.Equal(new[] { true, true, false }, new[] { Shown(0), Shown(1), Shown(2) });
        poison.SetPoisoned(PoisonState.Poisoned);
        game.Wait(0.5f);
        Assert.True(Shown(2));
    }

    [Fact]
    public void RobotBandSpawnsThreeRobotsThenFiveEnemiesAndPointsAlternateBands()
    {
        var game = Scene.Start();
        Scene.Place(game.Ship, 0, 160);
        // In the robot band, 25 seconds yield 3 Robots and 5 Enemies, and 5 more seconds add none.
        game.Wait(25);
        Assert.Equal((3, 5), (Scene.Count("Robot"), Scene.Count("Enemy")));
        game.Wait(5);
        Assert.Equal((3, 5), (Scene.Count("Robot"), Scene.Count("Enemy")));
        var fish = Scene.Count("Fish");
        Scene.Place(game.Ship, 0, 205);
        game.Wait(1.5f);
        // At y = 205 the round returns to fish and one Fish is added.
        Assert.Equal(roundState.fish, game.Round);
        Assert.Equal(fish + 1, Scene.Count("Fish"));

        var point = GameObject.Find("SpawnPoint02").GetComponent<RandomPos>();
        var x = point.transform.position.x;
        var y = point.transform.position.y;
        // Forty positions from one point: y stays within 10 of it, and x offsets alternate between
        // a narrow band of ±2.5 and a wide one of ±7.5.
        var positions = Enumerable.Range(0, 40).Select(_ => point.OrderPosition()).ToList();
        var offsets = positions.Select(p => p.x - x).ToList();
        Assert.All(positions, p => Assert.InRange(p.y - y, -10, 10));
        // Picks whichever parity, even or odd calls, lies wholly within ±2.5 as the narrow band;
        // the other parity must reach beyond it at least once.
        var narrow = offsets.Where((_, i) => i % 2 == 0).All(d => d >= -2.5f && d <= 2.5f) ? 0 : 1;
        Assert.All(offsets.Where((_, i) => i % 2 == narrow), d => Assert.InRange(d, -2.5f, 2.5f));
        Assert.All(offsets, d => Assert.InRange(d, -7.5f, 7.5f));
        Assert.Contains(offsets.Where((_, i) => i % 2 != narrow), d => d > 2.5f || d < -2.5f);
    }

    [Fact]
    public void StateListenersIgnoreARepeatedStateAndAGoneSpawnerHearsNone()
    {
        var game = Scene.Start();
        game.Ship.transform.localScale = Vector3.one;
        // Scene.Start already left the game InGame, so repeating InGame must leave the scale of 1
        // untouched.
        GameManager.Instance.UpdateGameState(GameState.InGame);
        Assert.Equal(1, game.Ship.transform.localScale.x);
        GameManager.Instance.UpdateGameState(GameState.Cinematic);
        Assert.Equal(0.2f, game.Ship.transform.localScale.x);
        GameManager.Instance.UpdateGameState(GameState.InGame);
        Assert.Equal(0.5f, game.Ship.transform.localScale.x);
        Assert.True(game.Ship.GetComponent<PlayerController>().enabled);

        // A spawner that is gone no longer answers the state: no cinematic round is raised.
        Object.Destroy(GameObject.Find("Creatures"));
        // The Wait lets the destroy take effect before the next state change.
        game.Wait(0.05f);
        var rounds = new List<roundState>();
        SpawnManagerRepeat.RoundStateChanged += rounds.Add;
        GameManager.Instance.UpdateGameState(GameState.Cinematic);
        SpawnManagerRepeat.RoundStateChanged -= rounds.Add;
        Assert.Empty(rounds);
    }

    [Fact]
    public void CommandLoopRunsTypedLinesAndSaysWhatItCannotRun()
    {
        var game = Scene.Start();
        var output = new StringWriter();
        game.Run(new StringReader("hold w\nwait 1\nfly away\nclick Nothing\ncall Tool Nope\nhold zz\nstatus\nquit\nstatus\n"), output);
        // Skip(1) drops the first printed line, which is not checked; quit stops the loop, so the
        // last status never prints and five lines remain.
        var lines = output.ToString().Trim().Split('\n').Select(l => l.Trim()).Skip(1).ToList();
        Assert.Equal(new[]
        {
            "unknown command: fly away", "no clickable object named Nothing", "Tool has no method Nope",
            "no key or mouse button named zz"
        }, lines.Take(4));
        // The status line reflects the single wait of one second and the closed intro.
        Assert.StartsWith("state InGame time 1 intro closed | ship (0.00, ", lines[4]);
        Assert.Equal(5, lines.Count);
    }
}

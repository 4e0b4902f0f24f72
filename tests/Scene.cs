using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state (singletons, static events, time scale), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from the scene the program builds, with the game's static state as at launch.</summary>
internal static class Scene
{
    public static Game Start(bool closeIntro = true)
    {
        typeof(NotifyAnimUIFinished).GetField("_hasRun", BindingFlags.NonPublic | BindingFlags.Static)!
            .SetValue(null, false);
        PowerButtonNet.timeCount = 1;
        UnityEngine.Random.InitState(7);
        var game = new Game();
        game.Wait(1 / 60f);
        if (closeIntro)
            Assert.Null(game.Command("click IntroClose"));
        return game;
    }

    /// <summary>A creature of the given tag, standing in the scene with a collider.</summary>
    public static GameObject Thing(string tag, float x, float y)
    {
        var thing = new GameObject("Test" + tag) { tag = tag };
        thing.AddComponent<CircleCollider2D>();
        Place(thing, x, y);
        return thing;
    }

    public static void Place(GameObject target, float x, float y) => target.transform.position = new Vector3(x, y, 0);

    public static void Press(Game game, string key)
    {
        Assert.Null(game.Command("hold " + key));
        game.Wait(0.05f);
        Assert.Null(game.Command("release " + key));
        game.Wait(0.05f);
    }

    public static int Count(string tag) => Object.FindObjectsOfType<Transform>().Count(t => t.CompareTag(tag));
}

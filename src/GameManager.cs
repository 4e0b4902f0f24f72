using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the game state and tells every listener when it changes; its coroutine runs the game until
/// it is over.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public static GameState currentState;
    public static event Action<GameState> OnGameStateChange;

    /// <summary>
    /// True while the game coroutine runs; SpawnManagerRepeat waits for it to start its waves.
    /// </summary>
    public bool isRunningCoroutine;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        StartCoroutine(GameRoutine());
    }

    private IEnumerator GameRoutine()
    {
        isRunningCoroutine = true;
        UpdateGameState(GameState.InGame);
        while (currentState != GameState.GameOver)
        {
            yield return null;
        }

        isRunningCoroutine = false;
    }

    /// <summary>
    /// The one place the state is set, so the static state and the event always agree.
    /// </summary>
    public void UpdateGameState(GameState newState)
    {
        currentState = newState;
        OnGameStateChange?.Invoke(newState);
    }

    public GameState CurrentGameState()
    {
        return currentState;
    }

    /// <summary>
    /// Freezes game time; closing the intro canvas sets the time scale back to 1.
    /// </summary>
    public void StopTime()
    {
        Time.timeScale = 0;
    }

    public void OnGameOver()
    {
        UpdateGameState(GameState.GameOver);
    }

    /// <summary>
    /// Reaching the finish zone starts the closing cinematic.
    /// </summary>
    public void OnGameSuccessful()
    {
        UpdateGameState(GameState.Cinematic);
    }
}

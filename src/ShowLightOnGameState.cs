/*
 * Enables the Light2D only while the game state is Cinematic, and ignores repeated notifications
 * of the current state.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Light2D))]
public class ShowLightOnGameState : MonoBehaviour
{
    private Light2D _light2D;
    private GameManager _gameManager;
    private GameState _currentState;

    private void Awake()
    {
        _light2D = GetComponent<Light2D>();
        _gameManager = GameManager.Instance;
    }

    private void OnEnable()
    {
        GameManager.OnGameStateChange += HandleGameStateChange;
    }

    private void OnDisable()
    {
        GameManager.OnGameStateChange -= HandleGameStateChange;
    }

    private void HandleGameStateChange(GameState state)
    {
        // _currentState starts at the enum's default, so a first event carrying that value is
        // skipped and the light keeps its scene setting.
        if (state == _currentState)
        {
            return;
        }

        _currentState = state;
        _light2D.enabled = state == GameState.Cinematic;

    }

}

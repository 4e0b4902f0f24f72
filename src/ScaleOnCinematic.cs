/*
 * Sets this object's scale to 0.2 when GameManager enters Cinematic and to 0.5 on InGame,
 * listening to the static OnGameStateChange only while enabled.
 */
using UnityEngine;

public class ScaleOnCinematic : MonoBehaviour
{
    private Transform _transform;
    private GameManager _gameManager;
    private GameState _currentState;

    private void Awake()
    {
        _transform = GetComponent<Transform>();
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
        // _currentState starts at GameState's default value, so a first event equal to that
        // default is ignored and the scale stays as authored.
        if (state == _currentState)
        {
            return;
        }

        _currentState = state;

        if (state == GameState.Cinematic)
        {
            _transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }

        if (state == GameState.InGame)
        {
            _transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }
}

/*
 * When the state becomes Cinematic, moves this object to the cinematic start point and hands
 * motion from PlayerController to MoveOnCinem. When the state becomes InGame, it hands control
 * back; other states change neither component.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ShowOnCinematic : MonoBehaviour
{
    
    private PlayerController _playerController;
    public Transform startPointCinematic;
    private MoveOnCinem _moveCinematic;
    
    private GameManager _gameManager;
    private GameState _currentState;

    private void Awake()
    {
        _gameManager = GameManager.Instance;
        // Both components must sit on this same GameObject, because GetComponent does not search
        // children.
        _playerController = GetComponent<PlayerController>();
        _moveCinematic = GetComponent<MoveOnCinem>();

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
        // Repeats of the stored state are skipped, including a first event equal to the enum's
        // default.
        if (state == _currentState)
        {
            return;
        }
        _currentState = state;

        if (_currentState == GameState.Cinematic)
        {
            transform.position = startPointCinematic.position;
            _moveCinematic.enabled = true;
            _playerController.enabled = false;
            
        }
        if (_currentState == GameState.InGame)
        {
            _playerController.enabled = true;
            _moveCinematic.enabled = false;
        }
    }
}

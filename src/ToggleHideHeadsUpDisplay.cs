/*
 * On each change to a new game state, deactivates every direct child of this object if the manager
 * reports Cinematic. Nothing here turns the children back on.
 */
using UnityEngine;

public class ToggleHideHeadsUpDisplay : MonoBehaviour
{
  private GameState _currentGameState;
    private GameManager _gameManager;
    
    private void Awake()
    {
        _gameManager = GameManager.Instance;
    }

    private void OnEnable()
    {
        GameManager.OnGameStateChange += HandleGameState;

    }

    private void OnDisable()
    {
        GameManager.OnGameStateChange -= HandleGameState;
    }

    private void HandleGameState(GameState gameState)
    {

        // A first event equal to the enum's default is skipped, because _currentGameState starts
        // at that value.
        if (gameState == _currentGameState)
        {
            return;
        }

        _currentGameState = gameState;

        
       
        
        // This checks the manager's current state rather than the gameState argument.
        if (GameManager.Instance.CurrentGameState() == GameState.Cinematic)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

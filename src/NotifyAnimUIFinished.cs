using UnityEngine;

public class NotifyAnimUIFinished : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag is shared by every instance and survives scene reloads; StopTime runs at
    /// most once per play session.
    /// </summary>
    private static bool _hasRun;

    GameManager _gameManager;

    // Start is called before the first frame update
    void Start()
    {
        _gameManager = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (_hasRun)
        {
            return;
        }

        if (!_hasRun)
        {
            // Runs on the first Update rather than in Start, so every Start, including the one
            // that caches the manager, has already happened.
            OnAnimationFinished();
            _hasRun = true;
        }
    }

    private void OnAnimationFinished()
    {
        _gameManager.StopTime();
    }
}

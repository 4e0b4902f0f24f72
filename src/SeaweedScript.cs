/*
 * Moves a weed right at a steady pace with a sine bob. The first time the player touches it, it
 * reports a poisoning to CameraSeaweed, and from then on it spins in place every frame. It also
 * records each state broadcast by CameraSeaweed.OnPoisoned.
 */
using UnityEngine;

public class SeaweedScript : MonoBehaviour
{
    private Transform _player;
    private CameraSeaweed _cameraSeaweed;
    private SteinsManager _steinsManager;
    private PoisonState _currentPoisonState;
    private bool _stopped;
    private bool _localIsPoisoned;
    
    private void OnEnable()
    {
        CameraSeaweed.OnPoisoned += OnPoisoned;
    }

    private void OnDisable()
    {
        CameraSeaweed.OnPoisoned -= OnPoisoned;
    }

    private void OnPoisoned(PoisonState state)
    {
        if (state == PoisonState.NotPoisoned)
        {
            _currentPoisonState = state;
        }

        if (state ==PoisonState.Poisoned)
        {
            _currentPoisonState= PoisonState.Poisoned;
        }
    }

    private void Start()
    {
        _cameraSeaweed = CameraSeaweed.instance;
        _steinsManager = FindFirstObjectByType<SteinsManager>();
        // Requires an object tagged Player when Start runs; with none, the lookup returns null and
        // .transform throws.
        _player = GameObject.FindGameObjectWithTag("Player").transform;

        var scaleFactor = Random.Range(0.8f, 1.2f);
        transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
    }

    private void Update()
    {
        MoveSeaweed();
        if (_stopped)
        {
           
            StopSeaweed();
        }
    }

    private void MoveSeaweed()
    {
        if (!_stopped)
        {
            // The vector (0.5, sin * 0.2) times 2 gives 1 unit per second to the right and a
            // vertical speed between -0.4 and 0.4.
            var sinOsci = Mathf.Sin(Time.time * 2);


            sinOsci *= 0.2f;
            gameObject.transform.localPosition += new Vector3(0.5f, sinOsci, 0) * (2.0f * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // _localIsPoisoned lets each weed report a poisoning only once, even if the player
            // re-enters its trigger.
            if (!_localIsPoisoned)
            {
                _cameraSeaweed.SetPoisoned(PoisonState.Poisoned);
                _cameraSeaweed.EnableYielded();
                _localIsPoisoned = true;
            }
            _stopped = true;
            StopSeaweed();
        }
    }

    private void StopSeaweed()
    {
        gameObject.transform.localPosition += new Vector3(0.0f, 0.0f,0.0f);
        // Adds 1 degree of z rotation per call, which is once per frame after contact, so the spin
        // rate depends on frame rate.
        gameObject.transform.eulerAngles += new Vector3(0.0f, 0.0f, 1.0f);
    }
}

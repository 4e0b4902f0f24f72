using UnityEngine;

/// <summary>
/// Engine loop whose pitch and volume follow the ship's speed.
/// </summary>
public class ShipAudio : MonoBehaviour
{
 
    [Header("Audio Sources")] 
    public AudioSource engineSource;


    [Header("Settings")] public float maxSpeedThreshold = 20f;
    [Range(0f,2f)]public float minPitch = 0.8f;
[Range(0f,2f)]    public float maxPitch = 2f;
    

    
    private Vector3 _lastPosition;
    void Start()
    {
        _lastPosition = transform.position;

        if (engineSource != null)
        {
            engineSource.loop = true;
            engineSource.Play();

        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is distance per frame over delta time, normalised by the threshold; e.g. 10
        // units/s with threshold 20 gives 0.5; with time stopped it is 0.
        var speed = Time.deltaTime > 0 ? Mathf.Clamp01((transform.position - _lastPosition).magnitude /
                                                       Time.deltaTime / maxSpeedThreshold) : 0f;

        if (engineSource != null)
        {
            engineSource.pitch = Mathf.Lerp(minPitch, maxPitch, speed);
            // Volume never drops below 0.4, so the engine stays audible when idle.
            engineSource.volume = Mathf.Lerp(0.4f, 1.0f, speed);
        }


        _lastPosition = transform.position;
    }
}

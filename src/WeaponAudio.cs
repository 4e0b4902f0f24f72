/*
 * Turns this object's rotation into gear audio. Each frame the angle turned since the last frame
 * is added to an accumulator, and each click spends one tooth's worth of degrees, alternating
 * between two clips. A looping whir's volume and pitch follow angular speed relative to a
 * threshold. Start records the first rotation and starts the whir silent before Update begins
 * measuring.
 */
using UnityEngine; 

public class WeaponAudio : MonoBehaviour
{
    [Header("Sounds")]
    public AudioSource clickSource; 
    public AudioClip clickA;  
    public AudioClip clickB;  

    [Header("High Speed Whir")]
    public AudioSource whirSource;

    [Header("Settings")]
    public float degreesPerTooth = 10f; 
    public float maxSpeedThreshold = 1000f; 

    private float _accumulatedAngle = 0f;
    private Quaternion _lastRotation; 
    private bool _useClickA = true;

    [Header("Optimization")]
    public float minTimeBetweenClicks = 0.03f; 
    private float _lastClickTime = 0f;

    void Start()
    {
        _lastRotation = transform.rotation;

        if (whirSource != null)
        {
            whirSource.loop = true;
            whirSource.volume = 0f;
            whirSource.Play();
        }
    }

    void Update()
    {
        float angularDistanceThisFrame = Quaternion.Angle(transform.rotation, _lastRotation);
        // Degrees per second this frame, e.g. 5 degrees in 0.01 s gives 500, which with the
        // default threshold of 1000 is a speed ratio of 0.5; with time stopped it is 0.
        float currentDegreesPerSecond = Time.deltaTime > 0 ? angularDistanceThisFrame / Time.deltaTime : 0f;

        //Accumulate the rotation
        _accumulatedAngle += angularDistanceThisFrame;
        float speedRatio = currentDegreesPerSecond / maxSpeedThreshold;
        // Mathf.Lerp clamps the ratio, so at 1000 or more degrees per second this volume bottoms
        // out at 0.4.
        float whirVol = Mathf.Lerp(1f, 0.4f, speedRatio);
        
        if (_accumulatedAngle >= degreesPerTooth)
        {
          TriggerGearSound(whirVol);
          // Subtracting keeps the leftover degrees, so 13 accumulated with 10 per tooth leaves 3.
          // The tooth is spent even when the cooldown skips the sound.
          _accumulatedAngle -= degreesPerTooth;
        }


        // A second tooth can be spent in the same frame here, with no cooldown and a slight random
        // pitch.
        if (_accumulatedAngle >= degreesPerTooth)
        {
            AudioClip clip = _useClickA ? clickA : clickB;
            float clickVol = Mathf.Lerp(1f, 0.3f, speedRatio);
            
            clickSource.pitch = Random.Range(0.98f, 1.02f);
            clickSource.PlayOneShot(clip, clickVol);
            
            _useClickA = !_useClickA; 
            _accumulatedAngle -= degreesPerTooth; 
        }

        if (whirSource != null)
        {
            // Fade in the whir as speed increases
            float t = currentDegreesPerSecond / maxSpeedThreshold;
            whirSource.volume = Mathf.Lerp(0f, 1f, t);
            // Pitch rises from 0.8 at rest to 1.5 at the threshold speed.
            whirSource.pitch = Mathf.Lerp(0.8f, 1.5f, t);
        }

        // Storing the rotation last means the next frame measures only its own turn.
        _lastRotation = transform.rotation;
    }

    /// <summary>
    /// Only a click that actually plays flips the clip and resets the timer.
    /// </summary>
    void TriggerGearSound(float clickVol)
    {
        // COOLDOWN CHECK: Only play if enough time has passed
        if (Time.time - _lastClickTime >= minTimeBetweenClicks)
        {
            AudioClip clip = _useClickA ? clickA : clickB;
            clickSource.PlayOneShot(clip, clickVol);
            
            _useClickA = !_useClickA; 
            _lastClickTime = Time.time; // Update the timer
        }
    }
}

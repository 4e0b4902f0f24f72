/*
 * Starts background music at a random offset within the first 252 seconds. It also runs an endless
 * loop that waits 2 to 8 seconds and then plays a random clip as a one-shot on a separate source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterSound : MonoBehaviour
{

    public AudioSource audioSource;
    public AudioSource bgAudioSource;
    public List<AudioClip> clips = new List<AudioClip>();
    private readonly float _maxTime = 8;
    private readonly float _minTime = 2;
    private float _randomTime;
    private int _randomIndex;
    private readonly float _timeBgMusic = 252;


    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(PlayRandomSound());
        bgAudioSource.time = Random.Range(0f,_timeBgMusic);
        bgAudioSource.Play();
    }


    private IEnumerator PlayRandomSound()
    {
        while (true)
        {

            _randomTime = Random.Range(_minTime, _maxTime);

            // The clip index is drawn before the wait. With no clips it is 0, and the count check
            // after the wait skips playback.
            _randomIndex = Random.Range(0, clips.Count);

         

            yield return new WaitForSeconds(_randomTime);
            if (clips.Count > 0)
            {
                audioSource.PlayOneShot(clips[_randomIndex]);
            }
         

        }
    }
}

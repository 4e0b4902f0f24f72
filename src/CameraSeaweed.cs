using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tells every listener when the ship is poisoned by seaweed, and when the poison wears off.
/// </summary>
public class CameraSeaweed : MonoBehaviour
{
    public static CameraSeaweed instance;
    public static event Action<PoisonState> OnPoisoned;

    /// <summary>
    /// Seconds of game time the poison lasts after EnableYielded.
    /// </summary>
    public float poisonTime = 5f;

    private void Awake()
    {
        instance = this;
    }

    public void SetPoisoned(PoisonState state)
    {
        OnPoisoned?.Invoke(state);
    }

    public void EnableYielded()
    {
        StartCoroutine(WearOff());
    }

    private IEnumerator WearOff()
    {
        yield return new WaitForSeconds(poisonTime);
        SetPoisoned(PoisonState.NotPoisoned);
    }
}

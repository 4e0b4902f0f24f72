using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The ship's health from 0 to 10; reports its state by thirds and every change to the display.
/// </summary>
public class HealthScript : MonoBehaviour
{
    public static HealthScript SharedInstance;
    public static event Action<HealthState> OnHealthStateChange;

    /// <summary>
    /// One number sprite per whole value, so health stays within 0 and maxHealth.
    /// </summary>
    public float healthCount = 10;
    public float maxHealth = 10;

    /// <summary>
    /// Raised on every health change; wired in the scene to PrintNumberLogic.OnHealthChangeNumberDis.
    /// </summary>
    public UnityEvent onHealthChange = new UnityEvent();

    private HealthState _currentHealthState;

    private void Awake()
    {
        SharedInstance = this;
        _currentHealthState = GetHealthState();
    }

    /// <summary>
    /// Low up to a third of maxHealth, Medium up to two thirds, High above.
    /// </summary>
    public HealthState GetHealthState()
    {
        if (healthCount <= maxHealth / 3)
        {
            return HealthState.Low;
        }

        if (healthCount <= maxHealth * 2 / 3)
        {
            return HealthState.Medium;
        }

        return HealthState.High;
    }

    public void AddHealth(float amount)
    {
        healthCount = Mathf.Clamp(healthCount + amount, 0, maxHealth);
        OnHealthChanged();

        if (healthCount <= 0)
        {
            GameManager.Instance.OnGameOver();
        }
    }

    public void HealthRefill()
    {
        healthCount = maxHealth;
        OnHealthChanged();
    }

    private void OnHealthChanged()
    {
        var state = GetHealthState();
        if (state != _currentHealthState)
        {
            _currentHealthState = state;
            OnHealthStateChange?.Invoke(state);
        }

        onHealthChange.Invoke();
    }
}

/*
 * Shows the player's health as a TextMeshPro sprite tag, stepping the shown value down by one
 * every 0.1 seconds toward the latest health. HealthScript.SharedInstance must exist by this
 * Awake. Nothing is drawn until the target first differs from the shown value, and
 * OnHealthChangeNumberDis must be called for a new target to be read.
 */
using TMPro;
using UnityEngine;

public class PrintNumberLogic : MonoBehaviour
{
    private TextMeshProUGUI _textDisplay;
    private HealthScript _healthScript;
    private int _previousHealth;
    /// <summary>
    /// Starts at the health read in Awake, then follows OnHealthChangeNumberDis.
    /// </summary>
    private int _targetHealth;
    private readonly float _timeSlot = 0.1f;
    private float _timeCount;

    private int _tempHealth;

    private string _updateEditString;

    private string _numberString;
    private int _targetHealthUpload;

    private void Awake()
    {
        _textDisplay = GetComponent<TextMeshProUGUI>();
        _healthScript = HealthScript.SharedInstance;
        _previousHealth = (int)_healthScript.healthCount;
        _targetHealth = _previousHealth;
    }

    // Update is called once per frame
    void Update()
    {
        _timeCount += Time.deltaTime;
        if (_timeCount > _timeSlot)
        {
            // Only decreases animate; a higher health value is drawn at once.
            if (_targetHealth != _previousHealth)
            {
                // Example: shown 5 and target 3 give 4 after 0.1 seconds, then 3; on the step that
                // lands on 3, the second block also runs and draws 3 again.
                if (_targetHealth < _previousHealth)
                {
                    _previousHealth--;
                    ShowSprite(_previousHealth);
                    _timeCount = 0;
                }

                if (_targetHealth >= _previousHealth)
                {
                    _previousHealth = _targetHealth;
                    ShowSprite(_previousHealth);
                    _timeCount = 0;
                }
            }
        }
    }

    void ShowSprite(int index)
    {
        _numberString = "<sprite index=" + index.ToString() + ">";
        PrintNumber();
    }

    void PrintNumber()
    {
        _textDisplay.text = _numberString;
    }

    public void OnHealthChangeNumberDis()
    {
        // The cast truncates the health value, so 2.9 is shown as 2.
        _targetHealth = (int)_healthScript.healthCount;
        Debug.Log($"log {_targetHealth}");
    }
}

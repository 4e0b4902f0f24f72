/*
 * Counts a TextMeshPro sprite display down one step every 0.1 seconds from _previousNumber to
 * _targetNumber, writing each value as a sprite index tag. OnUpdateNumber restarts the countdown
 * from 10 to 1. A target at or above the current value is taken at once without redrawing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PrintNumber : MonoBehaviour
{
    public TextMeshProUGUI textDisplay;
    /// <summary>
    /// With these starting values the display shows 9, 8, 7, 6 and then 5, one every 0.1 seconds.
    /// </summary>
    private int _targetNumber = 5;
    private int _previousNumber = 10;
    private readonly float _timeSlot = 0.1f;
    private float _timeCount;
    private string _updateEditString;

    private string _numberString;

    private void Awake()
    {
        textDisplay = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        _timeCount += Time.deltaTime;
        if (_timeCount > _timeSlot)
        {
            if (_targetNumber != _previousNumber)
            {
                if (_targetNumber < _previousNumber)
                {
                    _previousNumber--;
                    ShowSprite(_previousNumber);
                    _timeCount = 0;
                }

                if (_targetNumber >= _previousNumber)
                {
                    _previousNumber = _targetNumber;
                    _timeCount = 0;
                }
            }
        }
    }

    void ShowSprite(int index)
    {
        // For index 7 this builds "<sprite index=7>", which TextMeshPro draws as sprite 7 of its
        // sprite asset.
        _numberString = "<sprite index=" + index.ToString() + ">";

        Print();
    }

    void Print()
    {
        textDisplay.text = _numberString;
        Debug.Log(_numberString);
    }

    public void OnUpdateNumber()
    {
        _targetNumber = 1;
        _previousNumber = 10;
    }
}

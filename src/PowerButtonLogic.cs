/*
 * Abstract base for clickable power buttons: subclasses supply OnPointerClick, while the static
 * FishMeter and CurrentActiveTool are shared by all of them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class PowerButtonLogic : MonoBehaviour, IPointerClickHandler
{
    public static FishCounterScript FishMeter;
    protected static ToolScript CurrentActiveTool;
    private ToolState currentToolState;

    public abstract void OnPointerClick(PointerEventData eventData);

    private void Start()
    {

        // This writes to a static field, so later Starts overwrite the same shared value.
        FishMeter = FishCounterScript.SharedInstance;
    }
    public static void SetActiveTower(ToolScript newTool)
    {
        CurrentActiveTool = newTool;
    }

    public void SetToolState(ToolState newState)
    {
        currentToolState = newState;
    }
}

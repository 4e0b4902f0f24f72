/*
 * Each click on this object advances a fixed sequence, Controls to Introduction to Instructions,
 * and swaps which panel canvas is enabled. A click in the Instructions state disables the whole
 * intro canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ScriptOnclick : MonoBehaviour, IPointerClickHandler
{
    public Canvas canvasIntro;
    /// <summary>
    /// Defaults to the enum's first value, Controls, so the sequence begins at
    /// the controls panel.
    /// </summary>
    private IntroductionState _currentIntroductionState;
    public Canvas panelControls;
    public Canvas panelIntroduction;
    public Canvas panelInstructions;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_currentIntroductionState == IntroductionState.Controls)
        {
            _currentIntroductionState = IntroductionState.Introduction;

            OnIntroductionState();
        }


        else if (_currentIntroductionState == IntroductionState.Introduction)
        {
            _currentIntroductionState = IntroductionState.Instructions;
            OnInstructionsState();
        }
        else if (_currentIntroductionState == IntroductionState.Instructions)
        {
            // The state does not advance here, so any further clicks just disable the intro canvas
            // again.
            canvasIntro.enabled = false;
        }
    }


    /// <summary>
    /// Hides the controls panel and shows the introduction panel; the next step hides the
    /// introduction panel in turn.
    /// </summary>
    private void OnIntroductionState()
    {
       panelControls.enabled = false;
       panelIntroduction.enabled = true;
    }

    private void OnInstructionsState()
    {
       panelIntroduction.enabled = false;
       panelInstructions.enabled = true;
    }
}

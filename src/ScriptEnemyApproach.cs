/*
 * On the first PlayAnim call only, plays the FadeAlpha animation and halves time scale; _hasPlayed
 * turns later calls into no-ops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptEnemyApproach : MonoBehaviour
{
    public Animator animator;

    public Image enemyApproachPanel;

    private bool _hasPlayed;

    public void PlayAnim()
    {
        if (!_hasPlayed)
        {
            animator.Play("FadeAlpha");
            Time.timeScale = 0.5f;
            _hasPlayed = true;

        }
        
    }
   
}

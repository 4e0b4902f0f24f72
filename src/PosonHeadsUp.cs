/*
 * Fires the Poison trigger on this object's Animator when OnClickDebugPoison is called.
 */
using UnityEngine;

public class PosonHeadsUp : MonoBehaviour
{
    public void OnClickDebugPoison()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Poison");
    }
}

/*
 * Reports success to the Inspector-assigned gameManager when a Player-tagged collider enters this
 * 2D trigger.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.Rendering.Universal;

public class OnTriggerFinishZone : MonoBehaviour
{
    public GameManager gameManager;

    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            gameManager.OnGameSuccessful();
        }
    }
}

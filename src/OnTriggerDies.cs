/*
 * Ends the game through the GameManager singleton when a Player-tagged collider enters this 2D
 * trigger.
 */
using UnityEngine;

public class OnTriggerDies : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
            GameManager.Instance.OnGameOver();
    }

    void Update()
    {
    }
}

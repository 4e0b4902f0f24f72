/*
 * Each frame, places this object three units above player, doing nothing while player is unset.
 */
using UnityEngine;

public class ParticleFollow : MonoBehaviour
{
    public Transform player;

    void Update()
    {
        if (player != null)
        {
            transform.position = new Vector3(player.position.x, player.position.y + 3, player.position.z);
        }
    }
}

/*
 * Each frame, pushes every Enemy-tagged collider within rangeRadius along its own negative up axis
 * at 50 units per second, and schedules this object's destruction lifeSpan seconds out.
 */
using UnityEngine;

public class RadialSteamWave : MonoBehaviour
{
    public Vector3 playerDirection;
    public int lifeSpan = 2;
    public int rangeRadius;
    public float speed;
    private GameObject _player;

    // Start is called before the first frame update
    private void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        var colliders = Physics2D.OverlapCircleAll(transform.position, rangeRadius);
        if (colliders.Length != 0)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].CompareTag("Enemy"))
                {
                    Debug.Log("Execute Steam Wave");
                    // Space.Self moves each enemy along its own rotated down direction, not away
                    // from the wave's center.
                    colliders[i].gameObject.transform.Translate(-Vector3.up * (50 * Time.deltaTime), Space.Self);
                }
            }
        }

        Destroy(gameObject, lifeSpan);
    }
}

using UnityEngine;

/// <summary>
/// Only caches its own Collider2D; player is not read.
/// </summary>
public class RockScript : MonoBehaviour
{
    public GameObject player;
    private Collider2D _rockCollider;

    // Start is called before the first frame update
    void Start()
    {
        _rockCollider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}

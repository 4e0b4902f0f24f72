using UnityEngine;

/// <summary>
/// Net that flies out and grows, pauses, then returns to the player while shrinking and pulls fish
/// within rangeRadius along.
/// </summary>
public class RadialShoot : MonoBehaviour
{
    public Vector3 playerDirection;
    public int lifeSpan = 2;
    public int rangeRadius;
    public float executionTime = 3f;
    public int fireDistance = 3;
    public float scaleFactor = 1.1f;
    public float speed;
    private GameObject _player;
    private Rigidbody2D _rb;
    private float _timeCount;
    private bool _arrived;

    // Start is called before the first frame update
    private void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
        _rb = GetComponent<Rigidbody2D>();
        // Negating y mirrors the angle; the direction is the one the player set on this net.
        var angle = Mathf.Atan2(-playerDirection.y, playerDirection.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    // Update is called once per frame
    void Update()
    {
        if (_arrived == false)
        {
            _timeCount += Time.deltaTime;
            // First half of executionTime: moves up along the world axis at speed and grows by
            // scaleFactor per second.
            if (_timeCount <= executionTime && _timeCount < (executionTime / 2))
            {
                Vector3 directionVector =
                    Vector3.up * fireDistance;

                transform.position += directionVector.normalized * (speed * Time.deltaTime);
                transform.localScale += Vector3.one * (Time.deltaTime * scaleFactor);
            }
            else if (_timeCount < executionTime && _timeCount > (executionTime / 2))
            {
                // Second half holds position; at exactly half neither branch runs, for one frame
                // at most.
                transform.position = transform.position;
            }
            else if (_timeCount >= executionTime)
            {
                _arrived = true;
            }
        }

        if (_arrived)
        {
            // Speed goes up by 0.1 each frame, so the return speeds up with frame rate.
            speed += 0.1f;
            transform.position = Vector3.MoveTowards(transform.position, _player.transform.position,
                speed * Time.deltaTime);
            transform.localScale += Vector3.one * (Time.deltaTime * -scaleFactor);
            // Called every frame after arrival; the pending destroy keeps the earliest time, about
            // lifeSpan seconds after arriving.
            Destroy(gameObject, lifeSpan);
        }

        // rangeRadius is an int with no default, so a prefab left at 0 catches almost nothing.
        var colliders = Physics2D.OverlapCircleAll(transform.position, rangeRadius);
        if (colliders.Length != 0)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].CompareTag("Fish"))
                {
                    // The caught fish's collider is turned off, so the overlap finds it, and counts it,
                    // only once before its destroy 3 seconds later.
                    FishCounterScript.SharedInstance.fishCount++;
                    colliders[i].enabled = false;
                    Debug.Log("Execute suction");
                    // Parenting drags the fish with the net while keeping its world position.
                    colliders[i].gameObject.transform.SetParent(transform, true);
                    Destroy(colliders[i].gameObject, 3f);
                }
            }
        }
    }
}

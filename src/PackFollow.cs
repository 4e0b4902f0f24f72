/*
 * Makes this object trail the target each LateUpdate, smoothing its position toward the target's x
 * and y at a fixed z of 15 and tilting it from the smoothing velocity. Awake reads the target's
 * PlayerController, so target must be assigned before this object wakes.
 */
using UnityEngine;

public class PackFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 currentOffset;
    public Vector3 offsetIdle;
    public Vector3 offsetMoving;
    public Vector3 velocity;
    public Vector3 offsetVelocity;
    public float dampTime = 0.5f;
    private float offsetSmoothTime = 0.15f;
    private float dampTimeOff = 0.2f;
    private float offsetMaxSpeed = 20f;

    Vector3 _direction = new Vector3(10, 20, -10);
    private float _lookAheadDistance = 2;
    private Vector3 _destination;
    private int _localFishIndex;
    private PlayerController _mag;
    [SerializeField] public Vector3 aimOffset;

    private void Awake()
    {
        _mag = target.gameObject.GetComponent<PlayerController>();
        velocity = Vector3.zero;
        offsetIdle = new Vector3(0f, 0f, -10f);
        offsetMoving = new Vector3(0f, 5f, -10f);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        _destination = target.position;
        _destination.z = 15;

        // offsetMaxSpeed caps the follow speed at 20 units per second.
        transform.position = Vector3.SmoothDamp(transform.position, _destination, ref velocity, dampTime,
            offsetMaxSpeed, Time.deltaTime);
        // The SmoothDamp velocity components serve directly as Euler angles, so faster catching up
        // gives a stronger tilt, with y negated.
        Quaternion localRot = Quaternion.Euler(velocity.x, -velocity.y, velocity.z);
        transform.localRotation = Quaternion.Slerp(transform.rotation, localRot, 10 * Time.deltaTime);
    }
}

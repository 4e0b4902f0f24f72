using UnityEngine;

/// <summary>
/// The cinematic's scripted flight: moves this object steadily while enabled; starts disabled.
/// </summary>
public class MoveOnCinem : MonoBehaviour
{
    public Vector3 direction = Vector3.up;
    public float speed = 2f;

    void Update()
    {
        transform.position += direction * (speed * Time.deltaTime);
    }
}

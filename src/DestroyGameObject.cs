using UnityEngine;

/// <summary>
/// Marks the parent of the spawn manager; has no behaviour of its own.
/// </summary>
public class DestroyGameObject : MonoBehaviour
{
}

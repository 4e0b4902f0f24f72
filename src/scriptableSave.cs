/*
 * Asset, created from the Spawn/Spawn Snapshot menu, that holds a serialized list of positions.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Spawn/Spawn Snapshot")]
public class scriptableSave : ScriptableObject
{
    public List<Vector3> positions = new List<Vector3>();

    public void OnClickUpdateList()
    {
    }
}

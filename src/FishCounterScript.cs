using UnityEngine;

/// <summary>
/// Counts the fish caught by the net; health refills are paid from it.
/// </summary>
public class FishCounterScript : MonoBehaviour
{
    public static FishCounterScript SharedInstance;
    public float fishCount;

    private void Awake()
    {
        SharedInstance = this;
    }

    public float GetFishScore()
    {
        return fishCount;
    }
}

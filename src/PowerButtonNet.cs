/*
 * Fills the image over 5 seconds from the static timeCount; PlayerController.SpawnSteamWave resets
 * it to 1, restarting the fill at 0.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerButtonNet : MonoBehaviour
{
    private GameObject _newNet;
    public Image image;
    private ToolScript _toolScript;
    public static float timeCount=1;

    private void Update()
    {
        timeCount += Time.deltaTime;
        if (timeCount < 5)
        {
            image.fillAmount = timeCount * 0.2f;
        }
        if (timeCount >= 5)
        {
            image.fillAmount = 1;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red overlay shown while the ship's health is low.
/// </summary>
public class DamagePanelScript : MonoBehaviour
{
    public Image panelImage;
}

/*
 * Lets the player trade fish for a health refill through the LifeRefill input action and shows
 * progress toward the price on a fill image. Awake builds its own input wrapper before OnEnable
 * enables it. Each frame, Update eases the fill toward the fish score and pins it full once the
 * score reaches priceHeart.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class PowerButtonHealth : MonoBehaviour
{
    public FishCounterScript fishMeter;
    public Image healthButtonSlider;

    public float priceHeart = 5f;


    private MInputSystem _myActions;
    private InputAction _lifeRefillAction;

    private void OnEnable()
    {
        _myActions.Enable();
        _lifeRefillAction.Enable();
    }

    private void OnDisable()
    {
        _myActions.Disable();
    }

    private void Awake()
    {
        _myActions = new MInputSystem();
        _lifeRefillAction = _myActions.Player.LifeRefill;
        _lifeRefillAction.performed += ctx =>
        {
            OnHealthRefill();
        };
    }

    private void OnHealthRefill()
    {
        // A refill happens only when the score covers priceHeart; the fill is emptied and the
        // price deducted in the same press.
        if (fishMeter.GetFishScore() >= priceHeart)
        {
            healthButtonSlider.fillAmount = 0f;
            HealthScript.SharedInstance.HealthRefill();
            fishMeter.fishCount -= priceHeart;
        }
    }

    private void Update()
    {
        // The 0.2 here is fixed, so the fill matches priceHeart only while it stays 5: 3 fish show
        // 60 percent.
        if (fishMeter.GetFishScore() < priceHeart)
        {
            var targetFill = fishMeter.GetFishScore() * 0.2f;
            // Lerp by deltaTime closes a small share of the remaining gap each frame, so the fill
            // approaches the target without overshooting.
            healthButtonSlider.fillAmount = Mathf.Lerp(healthButtonSlider.fillAmount, targetFill, Time.deltaTime);
        }

        if (fishMeter.GetFishScore() >= priceHeart)
        {
            healthButtonSlider.fillAmount = 1;
        }
    }
}

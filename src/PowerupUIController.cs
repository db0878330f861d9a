/*
 * Drains a fill image over time and, when it runs out, ends the effect of its powerup type on the
 * PlayerController found at Start, then refills and hides itself. Picking up the powerup again
 * resets fillAmount to 1 or reactivates this object, which restarts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupUIController : MonoBehaviour
{
    public enum PowerupType
    {
        LIFE_UI,
        MAGNET_UI,
        SHIELD_UI,
        WINGSUIT_UI
    }

    public PowerupType currentPowerup;

    public Image remainingAmount;
    public float remainingTime = 1;
    public float reduceRate = .25f;

    PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        // With reduceRate 0.25, a full bar of 1 empties in about 4 seconds.
        remainingAmount.fillAmount -= reduceRate * Time.deltaTime;

        if (remainingAmount.fillAmount <= 0)
        {
            switch (currentPowerup)
            {
                case PowerupType.LIFE_UI:
                    player.PlayerDeath("Low Body Temperature!");
                    break;
                case PowerupType.MAGNET_UI:
                    player.magnetRange.SetActive(false);
                    break;
                case PowerupType.SHIELD_UI:
                    player.DisableShield();
                    break;
                case PowerupType.WINGSUIT_UI:
                    break;
            }

            // The bar is refilled before hiding, so the next activation starts from full.
            remainingAmount.fillAmount = 1;
            gameObject.SetActive(false);
        }
    }
}

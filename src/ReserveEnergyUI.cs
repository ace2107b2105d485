/*
 * Reserve energy meter. IncrementReserveEnergy counts up to maxReserveAmount, and once the reserve
 * is full the icon shows and its text flashes. ActivateReserveEnergy then refills whichever energy
 * the EnergyBarUI's current color names, flashes the player, plays a sound and empties the
 * reserve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReserveEnergyUI : MonoBehaviour
{
    public bool isActive = false;
    public float maxReserveAmount = 10;
    public float reserveAmount;
    public float refillAmount = 25;

    Image image;
    Text text;
    EnergyBarUI energyBarUI;
    Player player;
    AudioSource energyPickupSoundEffect;

    private void Start()
    {
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
        energyBarUI = GetComponentInParent<EnergyBarUI>();
        player = FindObjectOfType<Player>();
        energyPickupSoundEffect = GetComponent<AudioSource>();
        // The icon stays hidden until the reserve first fills.
        image.enabled = false;
    }

    public void IncrementReserveEnergy()
    {
        if (reserveAmount < maxReserveAmount)
        {
            reserveAmount++;
        }
        // With the default maximum of 10, ten calls fill the reserve. With a fractional maximum
        // such as 9.5 the count overshoots to 10, so it is clamped back to 9.5 here.
        if (!isActive && reserveAmount >= maxReserveAmount)
        {
            reserveAmount = maxReserveAmount;
            isActive = true;
            image.enabled = true;

            StartCoroutine("FlashText");
        }
    }

    /// <summary>
    /// Gives player energy back
    /// </summary>
    public void ActivateReserveEnergy()
    {
        if (isActive)
        {
            bool energyAdjusted = false;
            // The color string must be exactly grey, red or green; any other value matches no case
            // and leaves the reserve untouched.
            switch (energyBarUI.GetCurrentColor())
            {
                // Grey Ship
                case "grey":
                    
                    if (player.energy < player.energyMax)
                    {
                        player.SetEnergy(refillAmount);
                        energyAdjusted = true;
                    }
                    break;

                // Red Ship
                case "red":
                    if (player.honingEnergy < player.energyMax)
                    {
                        player.SetHoningEnergy(refillAmount);
                        energyAdjusted = true;
                    }
                    break;

                // Green Ship
                case "green":
                    if (player.GetDroneEnergy() < player.energyMax)
                    {
                        player.SetDroneEnergy(refillAmount);
                        energyAdjusted = true;
                    }
                    break;
            }

            // Let player know they received some energy back
            if (energyAdjusted)
            {
                // When the chosen energy is already at energyMax nothing is refilled, and the
                // reserve stays full for a later try.
                player.StartFlash();
                energyPickupSoundEffect.Play();

                // Kill reserve
                image.enabled = false;
                reserveAmount = 0;
                isActive = false;
            }
        }
    }

    IEnumerator FlashText()
    {
        // Flashes about three times at 0.25 s on/off; afterwards the text stays hidden until the
        // next fill.
        text.enabled = true;
        // isActive is checked on each pass; once the reserve is spent, the remaining passes finish
        // without waiting and the text is hidden.
        for (int j = 0; j < 3; j++)
        {
            if (isActive)
            {
                yield return new WaitForSeconds(0.25f);
                text.color = new Color(1, 1, 1, 1);
                yield return new WaitForSeconds(0.25f);
                text.color = new Color(1, 1, 1, 0);
            }
        }
        text.enabled = false;
    }
}

/*
 * Holds the player plane's stats. Hit turns incoming damage into side damage, health and armor
 * wear, and DropFuel drains fuel; either can clear isAlive.
 */
using UnityEngine;

public class SelectedPlane
{
    public int index;

    public bool isAlive;
    public float damageLeft;
    public float damageRight;

    public float maxArmor;
    public float currentArmor;

    public float maxHealth;
    public float currentHealth;

    public float maxFuel;
    public float currentFuel;

    public float maneuverability;

    public float planeDamage;

    public ShieldMode shieldMode;
    public float shieldWearOffTime = 20f;
    public bool shieldWearOffTimeToBeExtended = false;
    public bool isShieldWearingOff = false;

    public int initialSpeed;

    public SelectedPlane()
    {
        Reset();
    }

    /// <summary>
    /// Restores health and fuel from the max values but leaves armor untouched. When the
    /// constructor calls this, the max values are still 0.
    /// </summary>
    public void Reset()
    {
        isAlive = true;
        damageLeft = 0f;
        damageRight = 0f;

        currentHealth = maxHealth;
        currentFuel = maxFuel;

        shieldMode = ShieldMode.NoShield;
        shieldWearOffTime = 20f;
        isShieldWearingOff = false;
        shieldWearOffTimeToBeExtended = false;
    }

    public void Hit(DamageSide side, float damage)
    {
        if (isAlive == false)
        {
            return;
        }

        // Armor scales damage down linearly. With armor 220, 10 damage becomes 10 - 10 * 220 / 440
        // = 5.
        float reducedDamage = damage - damage * currentArmor / 440f;

        switch (shieldMode)
        {
            case ShieldMode.Invulnerable:
            case ShieldMode.AutoPilot:
                reducedDamage = 0f;
                break;
            // Skull uses the raw damage, ignoring armor.
            case ShieldMode.Skull:
                reducedDamage = damage;
                break;
            default:
                break;
        }


        if (side == DamageSide.Left)
        {
            damageLeft += reducedDamage;
        }
        else
        {
            damageRight += reducedDamage;
        }

        // Health is derived from the two side totals rather than decremented, so it always equals
        // maxHealth minus all damage taken on either side.
        currentHealth = maxHealth - damageLeft - damageRight;
        if (currentHealth <= 0f)
        {
            isAlive = false;
            currentHealth = 0f;
        }

        // Armor wears by a fifth of the damage taken; 5 damage lowers it by 1, never below 0.
        currentArmor = Mathf.Max(0f, currentArmor - reducedDamage / 5f);
    }

    public void DropFuel(float amount)
    {
        currentFuel -= amount;
        if (currentFuel <= 0f)
        {
            isAlive = false;
            currentFuel = 0f;
        }
    }
}

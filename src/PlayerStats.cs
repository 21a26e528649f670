/*
 * Extends CharacterStats with level scaling and equipment bonuses. Start adds healthPerLevel and
 * powerPerLevel times playerLevel as modifiers before SetInitialHealth runs, so starting health
 * includes the level bonus. Equipment changes arrive through EquipmentManager's event, subscribed
 * in Awake, and each one moves the stat bonuses from the old item to the new one.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerStats : CharacterStats
{
    [Header("Player Stats")]
    [SerializeField] private int healthPerLevel;
    [SerializeField] private int powerPerLevel;

	public override void Awake()
    {
        base.Awake();

        // Needs an EquipmentManager on the same object; subscribing in Awake registers the handler
        // before any Start runs.
        GetComponent<EquipmentManager>().onEquipmentChanged += OnEquipmentChanged;
    }

    public override void Start()
    {
        base.Start();

        AddLevelModifiers();

        SetInitialHealth();
    }

    void AddLevelModifiers()
    {
        // Example: healthPerLevel 10 at playerLevel 3 adds a +30 maxHealth modifier; a result of 0
        // is ignored by Stat.AddModifier.
        int addedHealth = healthPerLevel * playerLevel;
        int addedPower = powerPerLevel * playerLevel;

        maxHealth.AddModifier(addedHealth);
        power.AddModifier(addedPower);
    }

    void OnEquipmentChanged(Equipment newEquipment, Equipment oldEquipment)
    {
        if (newEquipment != null)
        {
            power.AddModifier(newEquipment.powerModifier);
            armor.AddModifier(newEquipment.armorModifier);
            movementSpeedModifier.AddModifier(newEquipment.movementSpeedModifier);
            attackSpeedModifier.AddModifier(newEquipment.attackSpeedModifier);
            lifeLeech.AddModifier(newEquipment.lifeLeech);
        }
        // RemoveModifier matches by value, so it removes one equal entry, not necessarily the one
        // this item added.
        if (oldEquipment != null)
        {
            power.RemoveModifier(oldEquipment.powerModifier);
            armor.RemoveModifier(oldEquipment.armorModifier);
            movementSpeedModifier.RemoveModifier(oldEquipment.movementSpeedModifier);
            attackSpeedModifier.RemoveModifier(oldEquipment.attackSpeedModifier);
            lifeLeech.RemoveModifier(oldEquipment.lifeLeech);
        }
    }
}

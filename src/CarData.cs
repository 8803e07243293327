/*
 * Holds one car's base stats and garage options, while player progress (upgrade levels, ownership
 * and the chosen colour, decal and tire) lives in DataController, looked up by the model string on
 * every read. Upgrade prices and upgraded stats are worked out on each access from the stored
 * levels, so nothing is cached and any two cars with the same model share one set of progress.
 */
using System;
using UnityEngine;

[Serializable]
public class CarData {
	public string model;

	/// <summary>
	/// Skipped by serialization, so it stays 0 after loading until runtime code sets it.
	/// </summary>
	[NonSerialized]
	public int index;
	public int price;
	public bool hasExtraLife;
	public float maxSpeed;
	public float braking;
	public float handling;
	public float acceleration;

	public int maxSpeedMaxUpgrades;
	public int brakingMaxUpgrades;
	public int handlingMaxUpgrades;
	public int accelerationMaxUpgrades;

	public int engineSoundID;
	
	public float enginePitchModifier;
	
	public CarColor[] availableColors;
	public CarDecal[] availableDecals;
	public CarTire[] availableTires;
	public bool iswholemodel;

	/// <summary>
	/// Each increase method raises one stored level by one for this model in DataController, not
	/// for this object alone.
	/// </summary>
	public void increaseAccelerationUpgradeLevel() {
		DataController.instance.increaseAccelerationUpgradeLevel(model);
	}

	public void increaseBrakingUpgradeLevel() {
		DataController.instance.increaseBrakingSpeedUpgradeLevel(model);
	}

	public void increaseHandlingUpgradeLevel() {
		DataController.instance.increaseStrafeSpeedUpgradeLevel(model);
	}
	
	public void increaseMaxSpeedUpgradeLevel() {
		DataController.instance.increaseMaxSpeedUpgradeLevel(model);
	}

	public int accelerationUpgradeLevel => DataController.instance.getAccelerationUpgradeLevelForCar(model);

	public int brakingUpgradeLevel => DataController.instance.getBrakingUpgradeLevelForCar(model);

	public int handlingUpgradeLevel => DataController.instance.getHandlingUpgradeLevelForCar(model);
	
	/// <summary>
	/// A price of 0 makes the car count as owned whatever is stored; the setter still writes the
	/// stored flag.
	/// </summary>
	public bool isPurchased {
		get => price == 0 || DataController.instance.isCarPurchased(model);
		set => DataController.instance.setCarPurchased(model, value);
	}

	/// <summary>
	/// The stored number is used as a position in availableColors, but the setter stores the item's
	/// own index field, so each item's index must match its array position; a stored value outside
	/// the array throws. Decals and tires follow the same rule.
	/// </summary>
	public CarColor lastSelectedColor {
		get {
			var colorIndex = DataController.instance.getLastSelectedColorForCar(model);

			return availableColors[colorIndex];
		}
		set =>  DataController.instance.setLastSelectedColorForCar(model, value.index);
	}

	public CarDecal lastSelectedDecal {
		get {
			var decalIndex = DataController.instance.getLastSelectedDecalForCar(model);

			return availableDecals[decalIndex];
		}
		set => DataController.instance.setLastSelectedDecalForCar(model, value.index);
	}

	public CarTire lastSelectedTire {
		get {
			var tireIndex = DataController.instance.getLastSelectedTiresForCar(model);

			return availableTires[tireIndex];
		}
		set => DataController.instance.setLastSelectedTiresForCar(model, value.index);
	}

	/// <summary>
	/// Builds a new CarTire on every read, with folder "0" and all other fields at their defaults.
	/// </summary>
	public CarTire lowPolyTires => new CarTire { folder = "0" };

	public int maxSpeedUpgradeLevel => DataController.instance.getMaxSpeedUpgradeLevelForCar(model);

	/// <summary>
	/// Integer division runs first, the sum is floored to a multiple of 100, then 1000 per level
	/// plus 1000 is added. Example: price 20000 at level 2 gives 2000 + 2000 = 4000, plus 3000, so
	/// 7000.
	/// </summary>
	public int upgradeAccelerationPrice => Mathf.FloorToInt(((price / 10 + accelerationUpgradeLevel * price / 20) / 100f)) * 100 + accelerationUpgradeLevel * 1000 + 1000;

	public int upgradeBrakingPrice => Mathf.FloorToInt(((price / 10 + brakingUpgradeLevel * price / 20) / 100f)) * 100 + brakingUpgradeLevel * 1000 + 1000;

	/// <summary>
	/// Each level adds a fixed step: 3 for acceleration, 7.5 for braking and handling, 7.8 for max
	/// speed.
	/// </summary>
	public float upgradedAcceleration => acceleration + accelerationUpgradeLevel * 100 * 0.03f;
	/// <summary>
	/// The _end values are the fully upgraded stat plus a margin of 1 for acceleration and 4 for
	/// the rest; for example, handling 50 with 5 max upgrades gives 50 + 4 + 37.5 = 91.5.
	/// </summary>
	public float upgradedAcceleration_end => acceleration + 1 + accelerationMaxUpgrades * 100 * 0.03f;

	public float upgradedBraking => braking + brakingUpgradeLevel * 250 * 0.03f;
	public float upgradedBraking_end => braking + 4 + brakingMaxUpgrades * 250 * 0.03f;

	public float upgradedHandling => handling + handlingUpgradeLevel * 250 * 0.03f;
	public float upgradedHandling_end => handling + 4 + handlingMaxUpgrades * 250 * 0.03f;

	public float upgradedMaxSpeed => maxSpeed + maxSpeedUpgradeLevel * 260 * 0.03f;
	public float upgradedMaxSpeed_end => maxSpeed + 4 + maxSpeedMaxUpgrades * 260 * 0.03f;

	public int upgradeHandlingPrice => Mathf.FloorToInt(((price / 10 + handlingUpgradeLevel * price / 20) / 100f)) * 100 + handlingUpgradeLevel * 1000 + 1000;

	public int upgradeMaxSpeedPrice => Mathf.FloorToInt(((price / 10 + maxSpeedUpgradeLevel * price / 20) / 100f)) * 100 + maxSpeedUpgradeLevel * 1000 + 1000;
}

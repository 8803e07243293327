/*
 * Moves player progress between DataController and a plain snapshot for cloud storage. create
 * reads coins, tickets, volumes, offer flags and unlocked level ids, then for each car its
 * ownership, chosen items, four upgrade levels and the purchased colour, decal and tire indexes.
 * reload does the reverse: it wipes local progress and writes every value back through
 * DataController and the CarData helpers. Cars are matched by model string and garage items by
 * index.
 */
using System.Collections.Generic;

/// <summary>
/// The garage item numbers here are the items' index values, which reload uses as positions in the
/// car's arrays.
/// </summary>
public class CloudCarData {
	public string model;

	public bool isPurchased;
	public int lastSelectedColor;
	public int lastSelectedTire;
	public int lastSelectedDecal;

	public int maxSpeedUpgradeLevel;
	public int brakingUpgradeLevel;
	public int accelerationUpgradeLevel;
	public int handlingUpgradeLevel;

	public List<int> unlockedColors;
	public List<int> unlockedDecals;
	public List<int> unlockedTires;
}

public class CloudSaveData {
	public int coins;
	public int tickets;

	public int lastSelectedCarIndex;
	public int lastSelectedColor;
	public int lastSelectedTire;
	public int lastSelectedDecal;

	public bool offerFacebookCompleted;
	public bool offerGooglePlusCompleted;
	public bool offerRateCompleted;
	public string offerGamesCompleted;

	public float musicVolume;
	public float sfxVolume;

	public List<string> unlockedLevels;
	
	public List<CloudCarData> cars;

	/// <summary>
	/// Reads live state at call time, so the DataController, LevelMenuController and
	/// ApplicationController instances must already exist.
	/// </summary>
	public static CloudSaveData create() {
		var saveData = new CloudSaveData();

		saveData.coins = DataController.instance.coins;
		saveData.tickets = DataController.instance.tickets;
		
		saveData.musicVolume = DataController.instance.musicVolume;
		saveData.sfxVolume = DataController.instance.sfxVolume;

		saveData.lastSelectedCarIndex = DataController.instance.lastSelectedCarIndex;

		saveData.offerFacebookCompleted = DataController.instance.offerFacebookCompleted;
		saveData.offerGooglePlusCompleted = DataController.instance.offerGooglePlusCompleted;
		saveData.offerRateCompleted = DataController.instance.offerRateCompleted;
		saveData.offerGamesCompleted = DataController.instance.offerGamesCompleted;

		// Only levels with isUnlocked set are listed, by id; locked levels are left out.
		saveData.unlockedLevels = new List<string>();
		foreach(var level in LevelMenuController.instance.levels) {
			if (level.isUnlocked) {
				saveData.unlockedLevels.Add(level.id);
			}			
		}

		var cloudCars = new List<CloudCarData>();

		foreach(var car in ApplicationController.instance.cars) {
			var cloudCarData = new CloudCarData();

			cloudCarData.model = car.model;

			cloudCarData.isPurchased = car.isPurchased;

			// These reads index the car's arrays with stored values, so a stored value out of
			// range throws here before anything is saved.
			cloudCarData.lastSelectedTire = car.lastSelectedTire.index;
			cloudCarData.lastSelectedDecal = car.lastSelectedDecal.index;
			cloudCarData.lastSelectedColor = car.lastSelectedColor.index;

			cloudCarData.maxSpeedUpgradeLevel = car.maxSpeedUpgradeLevel;
			cloudCarData.brakingUpgradeLevel = car.brakingUpgradeLevel;
			cloudCarData.accelerationUpgradeLevel = car.accelerationUpgradeLevel;
			cloudCarData.handlingUpgradeLevel = car.handlingUpgradeLevel;

			// Holds only the index values of items DataController reports as purchased for this
			// model; an empty array gives an empty list.
			cloudCarData.unlockedColors = new List<int>();
			foreach(var color in car.availableColors) {
				if (DataController.instance.isGarageItemPurchased(cloudCarData.model, color)) {
					cloudCarData.unlockedColors.Add(color.index);
				}
			}

			cloudCarData.unlockedDecals = new List<int>();
			foreach(var decal in car.availableDecals) {
				if (DataController.instance.isGarageItemPurchased(cloudCarData.model, decal)) {
					cloudCarData.unlockedDecals.Add(decal.index);
				}
			}

			cloudCarData.unlockedTires = new List<int>();
			foreach(var tire in car.availableTires) {
				if (DataController.instance.isGarageItemPurchased(cloudCarData.model, tire)) {
					cloudCarData.unlockedTires.Add(tire.index);
				}
			}

			cloudCars.Add(cloudCarData);
		}

		saveData.cars = cloudCars;

		return saveData;
	}

	public string description () {
		var purchasedCarCount = 0;
		foreach(var car in cars) {
			if (car.isPurchased) {
				purchasedCarCount++;
			}
		}
		return "clouddescription";
	}

	/// <summary>
	/// Order matters: clearing first lets the upgrade loops below rebuild each level from nothing;
	/// without it they would add to the current levels.
	/// </summary>
	public void reload() {
		// clear all local progress.
		DataController.instance.clearAll();

		DataController.instance.coins = coins;
		DataController.instance.tickets = tickets;

		DataController.instance.musicVolume = musicVolume;
		DataController.instance.sfxVolume = sfxVolume;

		DataController.instance.lastSelectedCarIndex = lastSelectedCarIndex;

		DataController.instance.offerFacebookCompleted = offerFacebookCompleted;
		DataController.instance.offerGooglePlusCompleted = offerGooglePlusCompleted;
		DataController.instance.offerRateCompleted = offerRateCompleted;
		DataController.instance.offerGamesCompleted = offerGamesCompleted;

		foreach(var level in unlockedLevels) {
			DataController.instance.unlockLevel(level);
		}

		foreach (var car in this.cars) {
			var appCar = ApplicationController.getCarWithModel(car.model);

			// Goes through the CarData setter, so the stored flag is written even for free cars.
			appCar.isPurchased = car.isPurchased;

			DataController.instance.setLastSelectedColorForCar(appCar.model, car.lastSelectedColor);
			DataController.instance.setLastSelectedTiresForCar(appCar.model, car.lastSelectedTire);
			DataController.instance.setLastSelectedDecalForCar(appCar.model, car.lastSelectedDecal);

			// Levels come back as repeated single-step increases; a saved level of 3 makes three
			// calls.
			for (var i = 0; i < car.accelerationUpgradeLevel; i++) {
				appCar.increaseAccelerationUpgradeLevel();
			}
			
			for (var i = 0; i < car.maxSpeedUpgradeLevel; i++) {
				appCar.increaseMaxSpeedUpgradeLevel();
			}
			
			for (var i = 0; i < car.brakingUpgradeLevel; i++) {
				appCar.increaseBrakingUpgradeLevel();
			}
			
			for (var i = 0; i < car.handlingUpgradeLevel; i++) {
				appCar.increaseHandlingUpgradeLevel();
			}
			
			// Saved index values are used as array positions, so a value past the end of the car's
			// current array throws.
			foreach(var colorIndex in car.unlockedColors) {
				DataController.instance.setGarageItemPurchased(appCar.model, appCar.availableColors[colorIndex]);
			}

			foreach(var decalIndex in car.unlockedDecals) {
				DataController.instance.setGarageItemPurchased(appCar.model, appCar.availableDecals[decalIndex]);
			}

			foreach(var tireIndex in car.unlockedTires) {
				DataController.instance.setGarageItemPurchased(appCar.model, appCar.availableTires[tireIndex]);
			}
		}
	}
}

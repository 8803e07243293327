/*
 * Keeps the player's progress and settings. Every value lives in PlayerPrefs and is read from
 * there on each access; setters of coins and of the settings that other parts follow raise a static
 * event. instance finds the one in the scene, or makes one that is kept across scene loads.
 */
using System;
using UnityEngine;

public class DataController : MonoBehaviour {
	public delegate void coinChangedDelegate();
	public static event coinChangedDelegate coinsChanged;
	public delegate void sensitivityChangedDelegate(float newSensitivity);
	public static event sensitivityChangedDelegate sensitivityChanged;
	public delegate void qualityChangedDelegate(int newQuality);
	public static event qualityChangedDelegate qualityChanged;
	public delegate void controlChangedDelegate();
	public static event controlChangedDelegate controlChanged;
	public delegate void accelerationChangedDelegate();
	public static event accelerationChangedDelegate accelerationChanged;

	static DataController _instance;

	/// <summary>
	/// Looks for a DataController already in the scene first; only when none exists does it build a
	/// new GameObject with one and mark it to survive scene loads. A DataController found in the
	/// scene is returned as it is, without being made persistent here.
	/// </summary>
	public static DataController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<DataController>();
			if (_instance == null) {
				_instance = new GameObject("DataController").AddComponent<DataController>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	/// <summary>
	/// A flag is true only when the stored int is exactly 1, so a missing key or any other stored
	/// number reads as false.
	/// </summary>
	static bool getFlag(string key) {
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	static void setFlag(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public int coins {
		get => PlayerPrefs.GetInt("coins", 0);
		// The value is stored before the event is raised, so listeners that read coins from inside
		// coinsChanged already see the new total.
		set {
			PlayerPrefs.SetInt("coins", value);
			if (coinsChanged != null)
				coinsChanged();
		}
	}

	/// <summary>
	/// Goes through the coins setter, so each call raises coinsChanged once; for example, 100
	/// stored coins plus 25 stores 125 and then notifies.
	/// </summary>
	public void addCoins(int amount) {
		coins += amount;
	}

	public void removeCoins(int amount) {
		coins -= amount;
	}

	/// <summary>
	/// Unlike coins, changing tickets raises no event, so displays of it have to read it again
	/// themselves.
	/// </summary>
	public int tickets {
		get => PlayerPrefs.GetInt("tickets", 0);
		set => PlayerPrefs.SetInt("tickets", value);
	}

	public void ticketsadd(int amount) {
		tickets += amount;
	}

	public float musicVolume {
		get => PlayerPrefs.GetFloat("musicVolume", 1);
		set => PlayerPrefs.SetFloat("musicVolume", value);
	}

	public float sfxVolume {
		get => PlayerPrefs.GetFloat("sfxVolume", 1);
		set => PlayerPrefs.SetFloat("sfxVolume", value);
	}

	public float sensitivity {
		get => PlayerPrefs.GetFloat("sensitivity", 0.5f);
		set {
			PlayerPrefs.SetFloat("sensitivity", value);
			// Listeners get the new sensitivity as an argument and do not need to read it back.
			if (sensitivityChanged != null)
				sensitivityChanged(value);
		}
	}

	public int qualityLevel {
		get => PlayerPrefs.GetInt("qualityLevel", 1);
		set {
			PlayerPrefs.SetInt("qualityLevel", value);
			if (qualityChanged != null)
				qualityChanged(value);
		}
	}

	public ControlMode controlMode {
		// The enum is stored as its integer value; with no key stored, it reads as the member
		// whose value is 0.
		get => (ControlMode)PlayerPrefs.GetInt("controlMode", 0);
		set {
			PlayerPrefs.SetInt("controlMode", (int)value);
			if (controlChanged != null)
				controlChanged();
		}
	}

	public AccelerationMode accelerationMode {
		get => (AccelerationMode)PlayerPrefs.GetInt("accelerationMode", 0);
		set {
			PlayerPrefs.SetInt("accelerationMode", (int)value);
			if (accelerationChanged != null)
				accelerationChanged();
		}
	}

	public CameraMode cameraMode {
		get => (CameraMode)PlayerPrefs.GetInt("cameraMode", 0);
		// No event is raised here; CameraController indexes its cameraSettings with this value in
		// every LateUpdate, so a change shows on the next frame.
		set => PlayerPrefs.SetInt("cameraMode", (int)value);
	}

	public int lastSelectedCarIndex {
		get => PlayerPrefs.GetInt("lastSelectedCarIndex", 0);
		set => PlayerPrefs.SetInt("lastSelectedCarIndex", value);
	}

	public bool offerFacebookCompleted {
		get => getFlag("offerFacebookCompleted");
		set => setFlag("offerFacebookCompleted", value);
	}

	public bool offerGooglePlusCompleted {
		get => getFlag("offerGooglePlusCompleted");
		set => setFlag("offerGooglePlusCompleted", value);
	}

	public bool offerRateCompleted {
		get => getFlag("offerRateCompleted");
		set => setFlag("offerRateCompleted", value);
	}

	public string offerGamesCompleted {
		get => PlayerPrefs.GetString("offerGamesCompleted", "");
		set => PlayerPrefs.SetString("offerGamesCompleted", value);
	}

	public void unlockLevel(string levelID) {
		setFlag("level_" + levelID, true);
	}

	public bool isLevelUnlocked(string levelID) {
		return getFlag("level_" + levelID);
	}

	public bool isCarPurchased(string model) {
		// Per-car keys are the model string followed by a suffix; for example, model "m" is kept
		// as purchased under "m_purchased".
		return getFlag(model + "_purchased");
	}

	public void setCarPurchased(string model, bool isPurchased) {
		setFlag(model + "_purchased", isPurchased);
	}

	public int getAccelerationUpgradeLevelForCar(string model) {
		return PlayerPrefs.GetInt(model + "_acceleration", 0);
	}

	public int getBrakingUpgradeLevelForCar(string model) {
		return PlayerPrefs.GetInt(model + "_braking", 0);
	}

	public int getHandlingUpgradeLevelForCar(string model) {
		return PlayerPrefs.GetInt(model + "_handling", 0);
	}

	public int getMaxSpeedUpgradeLevelForCar(string model) {
		return PlayerPrefs.GetInt(model + "_maxSpeed", 0);
	}

	public void increaseAccelerationUpgradeLevel(string model) {
		// Reads the current level and writes it back one higher, with no upper bound here; level 2
		// becomes 3. Each increase method writes the key that its matching get method reads.
		PlayerPrefs.SetInt(model + "_acceleration", getAccelerationUpgradeLevelForCar(model) + 1);
	}

	public void increaseBrakingSpeedUpgradeLevel(string model) {
		PlayerPrefs.SetInt(model + "_braking", getBrakingUpgradeLevelForCar(model) + 1);
	}

	public void increaseStrafeSpeedUpgradeLevel(string model) {
		PlayerPrefs.SetInt(model + "_handling", getHandlingUpgradeLevelForCar(model) + 1);
	}

	public void increaseMaxSpeedUpgradeLevel(string model) {
		PlayerPrefs.SetInt(model + "_maxSpeed", getMaxSpeedUpgradeLevelForCar(model) + 1);
	}

	public int getLastSelectedColorForCar(string model) {
		return PlayerPrefs.GetInt(model + "_color", 0);
	}

	public void setLastSelectedColorForCar(string model, int index) {
		PlayerPrefs.SetInt(model + "_color", index);
	}

	public int getLastSelectedDecalForCar(string model) {
		return PlayerPrefs.GetInt(model + "_decal", 0);
	}

	public void setLastSelectedDecalForCar(string model, int index) {
		PlayerPrefs.SetInt(model + "_decal", index);
	}

	public int getLastSelectedTiresForCar(string model) {
		return PlayerPrefs.GetInt(model + "_tires", 0);
	}

	public void setLastSelectedTiresForCar(string model, int index) {
		PlayerPrefs.SetInt(model + "_tires", index);
	}

	public bool isGarageItemPurchased(string model, GarageItem item) {
		// The key joins model, item type and item index; a CarColor with index 2 on model "m" uses
		// "m_color_2", which is separate from the "m_color" key that holds the last selected
		// colour.
		return getFlag(model + "_" + item.type + "_" + item.index);
	}

	public void setGarageItemPurchased(string model, GarageItem item) {
		setFlag(model + "_" + item.type + "_" + item.index, true);
	}

	public string getPlateForCar(string model) {
		return PlayerPrefs.GetString(model + "_plate", "");
	}

	public void setPlateForCar(string model, string plate) {
		PlayerPrefs.SetString(model + "_plate", plate);
	}

	public float freeModeDensity {
		get => PlayerPrefs.GetFloat("freeModeDensity", 0.5f);
		set => PlayerPrefs.SetFloat("freeModeDensity", value);
	}

	public float freeModeSpeed {
		get => PlayerPrefs.GetFloat("freeModeSpeed", 0.5f);
		set => PlayerPrefs.SetFloat("freeModeSpeed", value);
	}

	public int highscoreForOneWay {
		get => PlayerPrefs.GetInt("highscoreForOneWay", 0);
		set => PlayerPrefs.SetInt("highscoreForOneWay", value);
	}

	public int highscoreForTwoWay {
		get => PlayerPrefs.GetInt("highscoreForTwoWay", 0);
		set => PlayerPrefs.SetInt("highscoreForTwoWay", value);
	}

	public int highscoreForTimeAttack {
		get => PlayerPrefs.GetInt("highscoreForTimeAttack", 0);
		set => PlayerPrefs.SetInt("highscoreForTimeAttack", value);
	}

	/// <summary>Keeps the greatest distance it is given.</summary>
	public float highscoreForMaxDistance {
		get => PlayerPrefs.GetFloat("highscoreForMaxDistance", 0);
		set {
			// Values that are not greater than the stored one are dropped; with 1200 stored, 900
			// leaves 1200 and 1500 replaces it. With no key stored, the getter gives 0, so any
			// positive distance is kept.
			if (value > highscoreForMaxDistance)
				PlayerPrefs.SetFloat("highscoreForMaxDistance", value);
		}
	}

	public bool shouldDisplayTutorialForControls {
		// The stored flag records that the tutorial was shown, so both accessors invert it; a new
		// player has no key and so sees the tutorial, and setting false stores 1.
		get => !getFlag("tutorialControlsShown");
		set => setFlag("tutorialControlsShown", !value);
	}

	public bool shouldDisplayTutorialForHighSpeed {
		get => !getFlag("tutorialHighSpeedShown");
		set => setFlag("tutorialHighSpeedShown", !value);
	}

	public bool shouldDisplayTutorialForSlowMotion {
		get => !getFlag("tutorialSlowMotionShown");
		set => setFlag("tutorialSlowMotionShown", !value);
	}

	/// <summary>The day from which the ticket reward can be taken again.</summary>
	public DateTime nextfreeDate {
		// Stored as a tick count in a string; a missing key gives tick 0, which is
		// DateTime.MinValue and so lies before any current time. A stored string that is not a
		// whole number makes long.Parse throw.
		get => new DateTime(long.Parse(PlayerPrefs.GetString("nextfreeDate", "0")));
		set => PlayerPrefs.SetString("nextfreeDate", value.Ticks.ToString());
	}

	/// <summary>Wipes all progress and settings.</summary>
	public void clearAll() {
		// Deletes every PlayerPrefs key, including the achievement keys written by Achievements.
		// No change events are raised, so listeners keep the old values until they read again.
		PlayerPrefs.DeleteAll();
		// Writes the now empty store to disk straight away instead of waiting for the application
		// to quit.
		PlayerPrefs.Save();
	}
}

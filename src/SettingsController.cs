/*
 * Binds the settings panel to the values kept in DataController. Awake builds name-to-value lookup
 * tables and their reverses, writes a first-run acceleration default, and pushes the stored values
 * into the checkboxes and slider. While the panel is open, UI callbacks write each change straight
 * to DataController. On close, ReadAllSet copies the checkbox state back, and the result goes to
 * InputController when one exists. display and hide toggle only the inner container, and the
 * lazily found singleton lets other code open the panel. SettingsData is a plain serializable
 * holder in which hash and localTimeStamp are excluded from serialization.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    /// <summary>
    /// Awake adds no entries to this map, so the reverse map built from it holds only what was
    /// already here when Awake ran.
    /// </summary>
    public Dictionary<string, string> stringToLanguageCodes = new Dictionary<string, string>();
    /// <summary>
    /// Quality names map to the level indices 0, 1 and 2, which qualityChanged stores and passes to
    /// QualitySettings.SetQualityLevel.
    /// </summary>
    public Dictionary<string, int> stringToQuality = new Dictionary<string, int>();
    /// <summary>
    /// Keys are the exact, case-sensitive strings the UI passes to controlChanged; any other string
    /// makes the indexer throw KeyNotFoundException.
    /// </summary>
    public Dictionary<string, ControlMode> stringToControlModes = new Dictionary<string, ControlMode>();
    /// <summary>
    /// Filled in Awake by swapping each pair of the forward map; Add would throw ArgumentException
    /// if two names shared one value.
    /// </summary>
    public Dictionary<ControlMode, string> controlModesToString = new Dictionary<ControlMode, string>();
    public Dictionary<string, AccelerationMode> stringToAccelerationModes = new Dictionary<string, AccelerationMode>();
    public Dictionary<AccelerationMode, string> accelerationModesToString = new Dictionary<AccelerationMode, string>();
    public Dictionary<string, CameraMode> stringToCameraModes = new Dictionary<string, CameraMode>();
    public Dictionary<CameraMode, string> cameraModesToString = new Dictionary<CameraMode, string>();
    public Dictionary<string, string> languageCodesToString = new Dictionary<string, string>();
    public Dictionary<int, string> qualityToString = new Dictionary<int, string>();

    public GameObject container;
    public GameObject resetButton;
    public GameObject  LoginOBJ;
    /// <summary>
    /// Child toggles are found by name through transform.Find, so renaming a child makes Find
    /// return null and the GetComponent call throw.
    /// </summary>
    public ToggleGroup sfxToggle;
    public ToggleGroup musicToggle;
    public ToggleGroup controlList;
    public ToggleGroup cameraList;
    public ToggleGroup accelerationList;
    public Slider      sensitivitySlider;
    /// <summary>
    /// Set either by InitInstance or on first use of the instance getter.
    /// </summary>
    private static SettingsController _instance;

    /// <summary>
    /// An unknown name throws before anything is assigned.
    /// </summary>
    public void accelerationChanged(string newAcceleration)
    {
        DataController.instance.accelerationMode = stringToAccelerationModes[newAcceleration];
    }
   /// <summary>
   /// Caching the instance here matters because the getter's FindObjectOfType does not find
   /// inactive objects, and display reads instance before it activates the object.
   /// </summary>
   public void InitInstance()
    {
        _instance = this;
    }
    /// <summary>
    /// Awake runs once per component, which matters because calling Add a second time with the same
    /// key would throw.
    /// </summary>
    void Awake()
    {
        Debug.Log("Awake");

        stringToControlModes.Add("GYRO", ControlMode.GYRO);
        stringToControlModes.Add("BUTTONS", ControlMode.BUTTONS);
        stringToControlModes.Add("STEERING WHEEL", ControlMode.STEERING_WHEEL);
        stringToControlModes.Add("joystick", ControlMode.JOYSTICK);
        stringToAccelerationModes.Add("MANUAL", AccelerationMode.MANUEL);
        stringToAccelerationModes.Add("AUTO", AccelerationMode.AUTO);
        stringToCameraModes.Add("TOP", CameraMode.TOP);
        stringToCameraModes.Add("HOOD", CameraMode.HOOD);
        stringToCameraModes.Add("BACK", CameraMode.BACK);
        stringToQuality.Add("LOW", 0);
        stringToQuality.Add("MEDIUM", 1);
        stringToQuality.Add("HIGH", 2);

        foreach(KeyValuePair<string, ControlMode> pair in stringToControlModes) {
            controlModesToString.Add(pair.Value, pair.Key);
        }
        foreach(KeyValuePair<string, AccelerationMode> pair in stringToAccelerationModes) {
            accelerationModesToString.Add(pair.Value, pair.Key);
        }
        foreach(KeyValuePair<string, CameraMode> pair in stringToCameraModes) {
            cameraModesToString.Add(pair.Value, pair.Key);
        }
        foreach(KeyValuePair<string, string> pair in stringToLanguageCodes) {
            languageCodesToString.Add(pair.Value, pair.Key);
        }
        foreach(KeyValuePair<string, int> pair in stringToQuality) {
            qualityToString.Add(pair.Value, pair.Key);
        }

        // The key serves only as a first-run marker: when it is absent, acceleration is forced to
        // MANUEL and the key is written, so later launches keep whatever DataController already
        // holds. The stored 0 is never read here.
        if(!PlayerPrefs.HasKey("DataController.instance.accelerationMode == AccelerationMode.MANUEL"))
        {
            DataController.instance.accelerationMode = AccelerationMode.MANUEL;
            PlayerPrefs.SetInt("DataController.instance.accelerationMode == AccelerationMode.MANUEL", 0);

        }

        // Both the on and the off toggle are set so that exactly one is checked; any volume at or
        // below 0 counts as off, so 0.5 shows as on.
        sfxToggle.gameObject.transform.Find("checkbox on").   GetComponent<Toggle>().isOn = (DataController.instance.sfxVolume > 0);
		sfxToggle.gameObject.transform.Find("checkbox off"). GetComponent<Toggle>().isOn = (DataController.instance.sfxVolume <= 0);
		musicToggle.gameObject.transform.Find("checkbox on"). GetComponent<Toggle>().isOn = (DataController.instance.musicVolume > 0);
		musicToggle.gameObject.transform.Find("checkbox off").GetComponent<Toggle>().isOn = (DataController.instance.musicVolume <= 0);

		sensitivitySlider.value = DataController.instance.sensitivity;

		// Runs after the first-run default so that the acceleration checkboxes show it.
		SetControlList();
        SetAccelerationList();
    }

    /// <summary>
    /// Later checks win, so with gyro and button both checked the mode becomes BUTTONS; with no
    /// control box checked the mode is left unchanged. Volumes are collapsed to exactly 1 or 0.
    /// </summary>
    private void ReadAllSet()
    {
        if (controlList.gameObject.transform.Find("checkbox gyro").GetComponent<Toggle>().isOn)
        {
            DataController.instance.controlMode = ControlMode.GYRO;
        }
        if (controlList.gameObject.transform.Find("checkbox wheel").GetComponent<Toggle>().isOn)
        {
            DataController.instance.controlMode = ControlMode.STEERING_WHEEL;
        }
        if (controlList.gameObject.transform.Find("checkbox button").GetComponent<Toggle>().isOn)
        {
            DataController.instance.controlMode = ControlMode.BUTTONS;
        }

        if (accelerationList.gameObject.transform.Find("checkbox manual").GetComponent<Toggle>().isOn)
        {
            DataController.instance.accelerationMode = AccelerationMode.MANUEL;
        }
        if (accelerationList.gameObject.transform.Find("checkbox auto").GetComponent<Toggle>().isOn)
        {
            DataController.instance.accelerationMode = AccelerationMode.AUTO;
        }
        if ((sfxToggle.gameObject.transform.Find("checkbox on").GetComponent<Toggle>().isOn))
        {
            DataController.instance.sfxVolume = 1.0f;
        }else
        {
            DataController.instance.sfxVolume = 0.0f;
        }
        if ((musicToggle.gameObject.transform.Find("checkbox on").GetComponent<Toggle>().isOn))
        {
            DataController.instance.musicVolume = 1.0f;
        }
        else
        {
            DataController.instance.musicVolume = 0.0f;
        }

    }
    /// <summary>
    /// Any mode other than GYRO or STEERING_WHEEL, JOYSTICK included, checks the button box. The
    /// three toggles are always set together so that only one is on.
    /// </summary>
    private void SetControlList()
    {
        if (DataController.instance.controlMode == ControlMode.GYRO)
        {
            controlList.gameObject.transform.Find("checkbox gyro").GetComponent<Toggle>().isOn = true;
            controlList.gameObject.transform.Find("checkbox wheel").GetComponent<Toggle>().isOn = false;
            controlList.gameObject.transform.Find("checkbox button").GetComponent<Toggle>().isOn = false;
        }
        else if(DataController.instance.controlMode == ControlMode.STEERING_WHEEL)
        {
            controlList.gameObject.transform.Find("checkbox wheel").GetComponent<Toggle>().isOn = true;
            controlList.gameObject.transform.Find("checkbox button").GetComponent<Toggle>().isOn = false;
            controlList.gameObject.transform.Find("checkbox gyro").GetComponent<Toggle>().isOn = false;
        }
        else
        {
            controlList.gameObject.transform.Find("checkbox button").GetComponent<Toggle>().isOn = true;
            controlList.gameObject.transform.Find("checkbox gyro").GetComponent<Toggle>().isOn = false;
            controlList.gameObject.transform.Find("checkbox wheel").GetComponent<Toggle>().isOn = false;
        }
    }
    /// <summary>
    /// Any mode other than MANUEL shows as auto.
    /// </summary>
    private void SetAccelerationList()
    {
        if (DataController.instance.accelerationMode == AccelerationMode.MANUEL)
        {
            accelerationList.gameObject.transform.Find("checkbox manual").GetComponent<Toggle>().isOn = true;
            accelerationList.gameObject.transform.Find("checkbox auto").GetComponent<Toggle>().isOn = false;
            
        }
        else
        {
            accelerationList.gameObject.transform.Find("checkbox auto").GetComponent<Toggle>().isOn = true;
            accelerationList.gameObject.transform.Find("checkbox manual").GetComponent<Toggle>().isOn = false;
        }
    }
    /// <summary>
    /// The panel is hidden first, then the checkbox state is committed to DataController, and only
    /// then is it copied to InputController, so the input side receives what the user just picked.
    /// InputController is skipped when it has no instance.
    /// </summary>
    public void buttonCloseClicked ()
    {

		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        hide();
        ReadAllSet();
		
		if(InputController.instance != null)
        {
		    InputController.instance.controlMode = DataController.instance.controlMode;
		    InputController.instance.accelerationMode = DataController.instance.accelerationMode;
		    InputController.instance.enableSelectedControlGameObject();
		    InputController.instance.SetControl();
		}
	}


	/// <summary>
	/// Only plays the click sound.
	/// </summary>
	public void LogOut()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
	}

    /// <summary>
    /// Clears the stored login flag, hides the settings panel and shows the login object; the
    /// player id is not used.
    /// </summary>
    public void Logoutsuccess(string _playerId)
    {
        PlayerPrefs.SetInt("_LoginSuccess", 0);
        hide();
		LoginOBJ.SetActive(true);
    }
    public void Logoutfailure(string _playerId)
    {
       
    }
    public void buttonCloudClicked()
    {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
    }

    /// <summary>
    /// Cancel has a null callback and only closes the popup. Reset wipes all data through clearAll
    /// and then reloads the current scene by index so every object starts again from the cleared
    /// data.
    /// </summary>
    public void buttonResetGameClicked ()
    {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		
		PopupController.display(ScriptLocalization.warning, "All your coins, items and game settings will be reset. Are you sure?");
		PopupController.addButton(ScriptLocalization.cancel, null, PopupButtonColor.GRAY);
		PopupController.addButton(ScriptLocalization.reset, delegate {
            DataController.instance.clearAll();
            Application.LoadLevel(Application.loadedLevel);
        }, PopupButtonColor.YELLOW);
	}
	
	/// <summary>
	/// Hands sign-out to ApplicationController before hiding the panel.
	/// </summary>
	public void buttonSignoutClicked ()
    {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		ApplicationController.instance.userSignedOut();
		hide();
	}

    /// <summary>
    /// Creates a CloudSaveData through create() and then shows a popup with one OK button.
    /// </summary>
    private void snapshotListUserRequestedNewSnapshot() {
        CloudSaveData cloudSaveData = CloudSaveData.create();
        PopupController.display("ScriptLocalization.success", "ScriptLocalization.cloudsaved");
        PopupController.addButton(ScriptLocalization.ok, null, PopupButtonColor.YELLOW);
    }

    /// <summary>
    /// The loading overlay is hidden first so that the error popup is not covered.
    /// </summary>
    private void loadSnapshotFailed(string error) {
        LoadingController.hide();
        PopupController.display("ERROR", error);
        PopupController.addButton("OK", null, PopupButtonColor.YELLOW);
    }

	/// <summary>
	/// An unknown camera name throws KeyNotFoundException.
	/// </summary>
	public void cameraChanged (string newCamera)
	{
		DataController.instance.cameraMode = stringToCameraModes[newCamera];
	}
	
	public void controlChanged (string newControl)
	{
		DataController.instance.controlMode = stringToControlModes[newControl];
	}

    /// <summary>
    /// Ignores its argument and changes nothing.
    /// </summary>
    public void languageChanged (string newLanguage)
    {
    }
    
	/// <summary>
	/// The whole object is activated first because StartCoroutine fails on an inactive GameObject;
	/// the visible container itself is turned on later, inside the coroutine.
	/// </summary>
	public static void display()
    {
		if(!instance.gameObject.activeSelf)
        {
			instance.gameObject.SetActive(true);
		}
		instance.StartCoroutine(instance.displayDelayed());
	}
	
	/// <summary>
	/// Waiting for the end of the frame lets the activated object finish its setup before the reset
	/// button state and the controls are refreshed from DataController.
	/// </summary>
	public IEnumerator displayDelayed ()
    {
		yield return new WaitForEndOfFrame();
		updateButtons();
		container.SetActive(true);

		sfxToggle.gameObject.transform.Find("checkbox on").GetComponent<Toggle>().isOn = (DataController.instance.sfxVolume > 0);
        musicToggle.gameObject.transform.Find("checkbox on").GetComponent<Toggle>().isOn = (DataController.instance.musicVolume > 0);

        sensitivitySlider.value = DataController.instance.sensitivity;
		

        SetControlList();
        SetAccelerationList();
	}
	
	/// <summary>
	/// Only the container is hidden, so the component stays enabled, its event subscription stays
	/// live and OnDisable does not run.
	/// </summary>
	public void hide ()
    {
		container.SetActive(false);
	}

	/// <summary>
	/// Maps the toggle state to exactly 1 or 0.
	/// </summary>
	public void musicChanged (bool isChecked)
    {
		DataController.instance.musicVolume = isChecked ? 1 : 0;
	}
	
	/// <summary>
	/// Pairs with OnEnable so that updateButtons is not called while the object is disabled; a new
	/// delegate for the same method and target removes the earlier one.
	/// </summary>
	void OnDisable ()
    {
		ApplicationController.googleProfileChanged     -= new ApplicationController.googleProfileChangedDelegate(updateButtons);
	}
	
	void OnEnable ()
    {
		ApplicationController.googleProfileChanged     += new ApplicationController.googleProfileChangedDelegate(updateButtons);
	}
	
	/// <summary>
	/// The same level index is both stored and applied at once; an unknown name throws before
	/// either happens.
	/// </summary>
	public void qualityChanged (string newQuality)
    {
		DataController.instance.qualityLevel = stringToQuality[newQuality];
		QualitySettings.SetQualityLevel(stringToQuality[newQuality]);
	}
	
	public void sensitivityChanged (float newSensitivity)
    {
		DataController.instance.sensitivity = newSensitivity;
	}
	
	public void sfxChanged (bool isChecked)
    {
		DataController.instance.sfxVolume = isChecked ? 1 : 0;


    }
	
	void Start ()
    {
		updateButtons();
	}

	/// <summary>
	/// The reset button is hidden during play and shown in every other menu state; the null checks
	/// let the panel work without a reset button.
	/// </summary>
	void updateButtons ()
    {
		if(MenuController.menuState == MenuState.INGAME)
        {
			if(resetButton != null)
            {
				resetButton.SetActive(false);
			}
		} else {
			if(resetButton != null)
            {
				resetButton.SetActive(true);
			}
		}
		
	}

    /// <summary>
    /// Returns null when no active SettingsController exists and none is cached, which would make
    /// display throw.
    /// </summary>
    public static SettingsController instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<SettingsController>();

            return _instance;
        }
    }
}





/// <summary>
/// Fields marked NonSerialized, hash and localTimeStamp, are skipped by serializers that honour the
/// attribute, such as Unity's.
/// </summary>
[System.Serializable]
public class SettingsData {
    [System.NonSerialized]
    public string hash;
    public List<CoinPackData> coinPacks;
    public StarterPackData starterPack;
    public GameOfferData gameOffer1;
    public GameOfferData gameOffer2;
    public string[] skus;
    public string facebookPageURL;
    public int offerFacebookCoins;
    public int offerGooglePlusCoins;
    public int offerVideoCoins;
    public string offerVideoAppId;
    public string offerRateURL;
    public int offerRateCoins;
    public int offerPlusOneCoins;
    public string analyticsPropertyID;
    public string admobPublisherID;
    public string admobBannerID;
    public string admobInterstitialID;
    public int interstitialsDailyLimit;
    public int interstitialsMinInterval;
    [System.NonSerialized]
    public int localTimeStamp;
    public int localizationVersion;
    public string countryCode;
    public int pushIDInterval1;
    public int pushIDInterval2;
    public int pushIDInterval3;
    public int pushIDInterval5;
    public int versionCode;
}

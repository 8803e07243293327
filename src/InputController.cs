/*
 * Turns touch, tilt, keyboard and joystick input into the static steering, gas and brake values.
 * It also shows the on-screen controls that match the chosen control and acceleration modes, and
 * relays menu button clicks as static events. Start and the DataController change events both read
 * the modes, pick currentMapping and enable one control root, in that order. Update runs every
 * frame. It rewrites steeringAngle for the active mode, sets gas in AUTO mode, and drives the
 * slow-motion gauge from GameController's timer. OnEnable and OnDisable add and remove the
 * handlers for settings, tutorial, screen-timer and reward-ad events as a pair.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{
	public delegate void highScoresPressedHandler();

	public delegate void homePressedHandler();

	public delegate void pausePressedHandler();

	public delegate void restartPressedHandler();

	public delegate void resumePressedHandler();

	public delegate void settingsPressedHandler();

	public delegate void slowmotionPressedHandler();

	public Transform carContainerTransform;

	public Transform carBodyTransform;

	public ControlMode controlMode;

	public AccelerationMode accelerationMode;

	public ControlModeMapping[] controlModeMappings;

	public ControlModeMapping currentMapping;

	public GameObject steeringWheelCameraGO;

	public Transform steeringWheelTransform;

	public GameObject pauseButtonGO;

	/// <summary>
	/// These three colours are the gauge colours. Update blends from empty to half to full as the
	/// slow-motion time left rises.
	/// </summary>
	public Color slowMotionFullColor = new Color(72f, 157f, 36f);

	public Color slowMotionHalfColor = new Color(72f, 157f, 36f);

	public Color slowMotionEmptyColor = new Color(72f, 157f, 36f);

	/// <summary>
	/// This multiplies tilt in GYRO mode and the button turn rate in BUTTONS mode. Start loads it
	/// from DataController, and sensitivityChanged replaces it.
	/// </summary>
	private float sensitivity = 0.5f;

	public static bool isBrakePressed;

	public static bool isGasPressed;

	public static bool isSlowMotionActive;

	private static bool isSteerLeftPressed;

	private static bool isSteerPressed;

	private static bool isSteerRightPressed;

	/// <summary>
	/// Held in the range -1 (full left) to 1 (full right) by the clamps and MoveTowards calls that
	/// write it.
	/// </summary>
	public static float steeringAngle;

	private static InputController _instance;

	private static float steeringStartPositionX;

	public static InputController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<InputController>();
			}
			return _instance;
		}
	}

	public static event slowmotionPressedHandler slowmotionPressed;

	public static event pausePressedHandler pausePressed;

	public static event highScoresPressedHandler highScoresPressed;

	public static event settingsPressedHandler settingsPressed;

	public static event resumePressedHandler resumePressed;

	public static event homePressedHandler homePressed;

	public static event restartPressedHandler restartPressed;

	public void brakePressed()
	{
		isBrakePressed = true;
		// When the brake is held, its sprite dims to 40% alpha; brakeReleased restores full
		// opacity.
		if (currentMapping.brakeSprite != null)
		{
			currentMapping.brakeSprite.color = new Color(1f, 1f, 1f, 0.4f);
		}
	}

	public void brakeReleased()
	{
		isBrakePressed = false;
		if (currentMapping.brakeSprite != null)
		{
			currentMapping.brakeSprite.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	private void controlOrAccelerationChanged()
	{
		controlMode = DataController.instance.controlMode;
		accelerationMode = DataController.instance.accelerationMode;
		enableSelectedControlGameObject();
		SetControl();
	}

	/// <summary>
	/// Gas and brake are cleared first, so a mode switch never leaves either stuck on. If several
	/// mappings match, the last one wins. If none match, currentMapping keeps its previous value.
	/// </summary>
	public void enableSelectedControlGameObject()
	{
		isGasPressed = false;
		isBrakePressed = false;
		foreach (ControlModeMapping mapping in controlModeMappings)
		{
			if (mapping.controlMode == controlMode && mapping.accelerationMode == accelerationMode)
			{
				currentMapping = mapping;
				// The foreground Image is cached here, so Update can drive the gauge without a
				// lookup every frame.
				currentMapping.slowMotionFGImage = mapping.slowMotionFGGO.GetComponent<Image>();
			}
		}
		if (controlMode == ControlMode.STEERING_WHEEL)
		{
			steeringWheelCameraGO.SetActive(true);
		}
		else
		{
			steeringWheelCameraGO.SetActive(false);
		}
	}

	public void gasPressed()
	{
		isGasPressed = true;
	}

	public void gasReleased()
	{
		isGasPressed = false;
	}

	public void highScoresClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.highScoresPressed != null)
		{
			InputController.highScoresPressed();
		}
	}

	public void homeClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.homePressed != null)
		{
			InputController.homePressed();
		}
	}

	/// <summary>
	/// When the reward ad succeeds, the coins are granted a second time and the label shows the
	/// doubled total. For example, totalCoins 30 adds 30 more coins and shows "+60". The double
	/// button is hidden so the reward can't be claimed again.
	/// </summary>
	private void getfreeCoin(bool success, int rewardID)
	{
		if (GameOverController.instance != null)
		{
			if (success)
			{
				GameOverController.instance.container.transform.Find("Buttons/double").gameObject.SetActive(false);
				DataController.instance.coins += GameOverController.instance.totalCoins;
				GameOverController.instance.totalCoinsLabel.text = "+" + (GameOverController.instance.totalCoins * 2).ToString();
			}
			else
			{
				RiseSdk.Instance.Toast("Double Fail");
			}
		}
	}

	public void ShowDoubleCoin()
	{
		RiseSdk.Instance.ShowRewardAd(1);
	}

	private void OnDisable()
	{
		DataController.controlChanged -= controlOrAccelerationChanged;
		DataController.accelerationChanged -= controlOrAccelerationChanged;
		DataController.sensitivityChanged -= sensitivityChanged;
		TutorialController.tutorialVisibilityChanged -= tutorialVisibilityChanged;
		InGameController.screenTimerBegan -= screenTimerBegan;
		InGameController.screenTimerEnded -= screenTimerEnded;
		RiseSdkListener.OnRewardAdEvent -= getfreeCoin;
	}

	private void OnEnable()
	{
		DataController.controlChanged += controlOrAccelerationChanged;
		DataController.accelerationChanged += controlOrAccelerationChanged;
		DataController.sensitivityChanged += sensitivityChanged;
		TutorialController.tutorialVisibilityChanged += tutorialVisibilityChanged;
		InGameController.screenTimerBegan += screenTimerBegan;
		InGameController.screenTimerEnded += screenTimerEnded;
		// Removing the handler before adding it keeps exactly one subscription, even if OnEnable
		// runs twice without an OnDisable in between.
		RiseSdkListener.OnRewardAdEvent -= getfreeCoin;
		RiseSdkListener.OnRewardAdEvent += getfreeCoin;
	}

	public void pauseClicked()
	{
		// The click sound and pausePressed only fire while the pause button is visible, but the ad
		// and banner calls below run either way.
		if (pauseButtonGO.activeSelf)
		{
			MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
			if (InputController.pausePressed != null)
			{
				InputController.pausePressed();
			}
		}
		RiseSdk.Instance.ShowAd("pause");
		RiseSdk.Instance.CloseBanner();
	}

	public void restartClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.restartPressed != null)
		{
			InputController.restartPressed();
		}
	}

	public void resumeClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.resumePressed != null)
		{
			InputController.resumePressed();
		}
		// The banner comes back after resuming only in modes other than STEERING_WHEEL.
		if (controlMode != ControlMode.STEERING_WHEEL)
		{
			RiseSdk.Instance.ShowBanner(4);
		}
	}

	private void screenTimerBegan()
	{
		pauseButtonGO.SetActive(false);
	}

	private void screenTimerEnded()
	{
		pauseButtonGO.SetActive(true);
	}

	private void sensitivityChanged(float newSensitivity)
	{
		sensitivity = newSensitivity;
	}

	public void settingsClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.settingsPressed != null)
		{
			InputController.settingsPressed();
		}
	}

	public void slowmotionClicked()
	{
		if (InputController.slowmotionPressed != null)
		{
			InputController.slowmotionPressed();
		}
	}

	private void Start()
	{
		controlMode = DataController.instance.controlMode;
		accelerationMode = DataController.instance.accelerationMode;
		enableSelectedControlGameObject();
		sensitivity = DataController.instance.sensitivity;
		SetControl();
	}

	public void steerDragged(BaseEventData pData)
	{
		// A drag moves the angle by the fraction of screen width dragged, times 20. For example, a
		// 25 px drag on a 1000 px wide screen adds 0.5, and the result is clamped to -1..1.
		steeringAngle = Mathf.Clamp(steeringAngle + ((PointerEventData)pData).delta.x / Screen.width * 20f, -1f, 1f);
	}

	public void steerLeftPressed(bool isPressed)
	{
		isSteerLeftPressed = isPressed;
	}

	public void steerPressed(bool isPressed)
	{
		isSteerPressed = isPressed;
	}

	public void steerRightPressed(bool isPressed)
	{
		isSteerRightPressed = isPressed;
	}

	/// <summary>
	/// Cycles TOP, then HOOD, then BACK, then back to TOP. Any other value also resets to TOP.
	/// </summary>
	public void toggleCamera()
	{
		if (DataController.instance.cameraMode == CameraMode.TOP)
		{
			DataController.instance.cameraMode = CameraMode.HOOD;
		}
		else if (DataController.instance.cameraMode == CameraMode.HOOD)
		{
			DataController.instance.cameraMode = CameraMode.BACK;
		}
		else
		{
			DataController.instance.cameraMode = CameraMode.TOP;
		}
	}

	private void tutorialVisibilityChanged(TutorialStep step)
	{
		// Only the CONTROLS step shows the pause button; every other step hides it.
		if (step == TutorialStep.CONTROLS)
		{
			pauseButtonGO.SetActive(true);
		}
		else if (step == TutorialStep.SLOWMOTION)
		{
			pauseButtonGO.SetActive(false);
		}
		else
		{
			pauseButtonGO.SetActive(false);
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.C))
		{
			toggleCamera();
		}
		// Escape handles the topmost open layer first: tutorial, then game over (go home), then
		// pause (resume). Otherwise it pauses.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (TutorialController.isOpen)
			{
				TutorialController.closeActiveTutorial();
			}
			else if (GameOverController.isOpen)
			{
				homeClicked();
			}
			else if (PauseController.isOpen)
			{
				resumeClicked();
			}
			else
			{
				pauseClicked();
			}
		}
		if (controlMode == ControlMode.JOYSTICK)
		{
			steeringAngle = Input.GetAxis("Horizontal");
			if (Input.GetKeyDown(KeyCode.Space) && InputController.slowmotionPressed != null)
			{
				InputController.slowmotionPressed();
			}
			// In AUTO mode gas is always on. Otherwise up on the vertical axis means gas, and down
			// means brake.
			if (accelerationMode == AccelerationMode.AUTO || Input.GetAxis("Vertical") > 0f)
			{
				isGasPressed = true;
			}
			else
			{
				isGasPressed = false;
			}
			if (Input.GetAxis("Vertical") < 0f)
			{
				isBrakePressed = true;
			}
			else
			{
				isBrakePressed = false;
			}
		}
		else if (controlMode == ControlMode.GYRO)
		{
			// Tilt is scaled and clamped. For example, acceleration.x 0.8 with sensitivity 0.5
			// gives 0.4. In MANUAL mode, gas here comes only from gasPressed and gasReleased.
			steeringAngle = Mathf.Clamp(Input.acceleration.x * sensitivity, -1f, 1f);
			if (accelerationMode == AccelerationMode.AUTO)
			{
				isGasPressed = true;
			}
		}
		else if (controlMode == ControlMode.BUTTONS)
		{
			if (isSteerLeftPressed)
			{
				// Holding a button turns at 2 × sensitivity per second, so with 0.5 it takes one
				// second to go from 0 to full lock. Releasing both buttons snaps back at 20 per
				// second, which is 0.05 s from full lock.
				steeringAngle = Mathf.MoveTowards(steeringAngle, -1f, 2f * sensitivity * Time.deltaTime);
			}
			else if (isSteerRightPressed)
			{
				steeringAngle = Mathf.MoveTowards(steeringAngle, 1f, 2f * sensitivity * Time.deltaTime);
			}
			else
			{
				steeringAngle = Mathf.MoveTowards(steeringAngle, 0f, 20f * Time.deltaTime);
			}
			if (accelerationMode == AccelerationMode.AUTO)
			{
				isGasPressed = true;
			}
		}
		else if (controlMode == ControlMode.STEERING_WHEEL)
		{
			if (!isSteerPressed)
			{
				// The wheel recentres at 5 per second only while it is not held. Its visual
				// rotation is -60° times the angle, so full right shows as -60° on z.
				steeringAngle = Mathf.MoveTowards(steeringAngle, 0f, 5f * Time.deltaTime);
			}
			steeringWheelTransform.localEulerAngles = new Vector3(0f, 0f, -60f * steeringAngle);
			if (accelerationMode == AccelerationMode.AUTO)
			{
				isGasPressed = true;
			}
		}
		if (currentMapping.slowMotionFGImage != null)
		{
			// The fill is the fraction of slow-motion time left, scaled by 0.734. For example, 25%
			// time left gives fill 0.1835 and a colour halfway between empty and half. 75% left
			// gives halfway between half and full.
			currentMapping.slowMotionFGImage.fillAmount = 0.734f * GameController.slowmotionTimeLeft / GameController.slowmotionTotalTime;
			if (GameController.slowmotionTimeLeft / GameController.slowmotionTotalTime < 0.5f)
			{
				currentMapping.slowMotionFGImage.color = Color.Lerp(slowMotionEmptyColor, slowMotionHalfColor, GameController.slowmotionTimeLeft / GameController.slowmotionTotalTime * 2f);
			}
			else
			{
				currentMapping.slowMotionFGImage.color = Color.Lerp(slowMotionHalfColor, slowMotionFullColor, GameController.slowmotionTimeLeft * 2f / GameController.slowmotionTotalTime - 1f);
			}
		}
	}

	/// <summary>
	/// Depends on controlModeMappings being ordered by these hard-coded indices: BUTTONS 6/2, GYRO
	/// 4/0, STEERING_WHEEL 5/1 (AUTO/manual). JOYSTICK leaves every root disabled.
	/// </summary>
	public void SetControl()
	{
		for (int i = 0; i < controlModeMappings.Length; i++)
		{
			controlModeMappings[i].rootGO.SetActive(false);
		}
		if (controlMode == ControlMode.BUTTONS)
		{
			if (accelerationMode == AccelerationMode.AUTO)
			{
				controlModeMappings[6].rootGO.SetActive(true);
			}
			else
			{
				controlModeMappings[2].rootGO.SetActive(true);
			}
			return;
		}
		if (controlMode == ControlMode.GYRO)
		{
			if (accelerationMode == AccelerationMode.AUTO)
			{
				controlModeMappings[4].rootGO.SetActive(true);
			}
			else
			{
				controlModeMappings[0].rootGO.SetActive(true);
			}
			return;
		}
		if (controlMode == ControlMode.STEERING_WHEEL)
		{
			if (accelerationMode == AccelerationMode.AUTO)
			{
				controlModeMappings[5].rootGO.SetActive(true);
			}
			else
			{
				controlModeMappings[1].rootGO.SetActive(true);
			}
		}
	}

	public void ClickGas()
	{
		// A one-shot action: it only acts while canGas is true, and it clears canGas at the moment
		// it sets InGas.
		if (CarController.canGas)
		{
			CarController.canGas = false;
			CarController.InGas = true;
		}
	}
}

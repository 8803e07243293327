/*
 * The tutorials for the controls, for high speed and for slow motion. Showing one marks it as shown
 * for good; closing it tells the game which one ended.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {
	/// <summary>
	/// Controls, high speed and slow motion each end with their own event, and tutorialEnded fires
	/// only for controls. Each event is null until something subscribes, hence the null checks
	/// before raising them.
	/// </summary>
	public delegate void tutorialVisibilityChangedHandler(TutorialStep step);
	public static event tutorialVisibilityChangedHandler tutorialVisibilityChanged;
	public delegate void tutorialEndedHandler();
	public static event tutorialEndedHandler tutorialEnded;
	public static event tutorialEndedHandler highSpeedTutorialEnded;
	public static event tutorialEndedHandler slowMotionTutorialEnded;

	public GameObject controlsGO;
	public GameObject highSpeedGO;
	public GameObject slowMotionGO;

	/// <summary>
	/// The open tutorial, or NONE. Only one step is tracked at a time.
	/// </summary>
	TutorialStep activeStep = TutorialStep.NONE;

	static TutorialController _instance;

	public static bool isOpen => instance != null && instance.activeStep != TutorialStep.NONE;

	public static void displayControls() {
		// The flag is cleared when the tutorial is shown, not when it is closed.
		DataController.instance.shouldDisplayTutorialForControls = false;
		instance.display(TutorialStep.CONTROLS, instance.controlsGO);
	}

	public static void displayHighSpeed() {
		DataController.instance.shouldDisplayTutorialForHighSpeed = false;
		instance.display(TutorialStep.HIGHSPEED, instance.highSpeedGO);
	}

	public static void displaySlowMotion() {
		DataController.instance.shouldDisplayTutorialForSlowMotion = false;
		instance.display(TutorialStep.SLOWMOTION, instance.slowMotionGO);
	}

	/// <summary>
	/// An already open panel is not hidden here. A second display overwrites activeStep, so closing
	/// it hides every panel but raises only the latest step's end event.
	/// </summary>
	void display(TutorialStep step, GameObject panel) {
		activeStep = step;
		panel.SetActive(true);
		if (tutorialVisibilityChanged != null)
			tutorialVisibilityChanged(step);
	}

	public static void closeActiveTutorial() {
		// The step is read before it is reset so that the matching event can fire after the panels
		// hide. Closing while nothing is open still hides all three panels and raises no event.
		TutorialStep step = instance.activeStep;
		instance.activeStep = TutorialStep.NONE;
		instance.controlsGO.SetActive(false);
		instance.highSpeedGO.SetActive(false);
		instance.slowMotionGO.SetActive(false);
		if (step == TutorialStep.CONTROLS && tutorialEnded != null)
			tutorialEnded();
		else if (step == TutorialStep.HIGHSPEED && highSpeedTutorialEnded != null)
			highSpeedTutorialEnded();
		else if (step == TutorialStep.SLOWMOTION && slowMotionTutorialEnded != null)
			slowMotionTutorialEnded();
	}

	public static TutorialController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<TutorialController>();

			return _instance;
		}
	}
}

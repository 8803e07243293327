/*
 * The in-game HUD: score, speed, time left in time attack and the near-pass multiplier with the
 * time it has left; the countdown before a run, counted in real time as the game may stand at time
 * scale 0; the broken glass after a crash; the near-miss notices; and the time left's warning pulse
 * in the last seconds of time attack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InGameController : MonoBehaviour {
	public delegate void screenTimerHandler();
	public static event screenTimerHandler screenTimerBegan;
	public static event screenTimerHandler screenTimerEnded;

	public GameObject container;
	public Text scoreLabel;
	public Text speedLabel;
	public Text timeLeftLabel;
	public Text multiplierLabel;
	public Image multiplierBar;
	public Text timerLabel;
	public Text nearMissLabel;
	public GameObject brokenGlassLeftGO;
	public GameObject brokenGlassRightGO;
	public float countdownDuration = 3;
	public Color timeLeftColor = Color.white;
	public Color timeLeftWarningColor = Color.red;

	public static IEnumerator timeAttackTimerAnimationEnumerator;

	static InGameController _instance;

	public void startTimer() {
		StartCoroutine(countdown());
	}

	IEnumerator countdown() {
		if (screenTimerBegan != null)
			screenTimerBegan();
		timerLabel.gameObject.SetActive(true);
		float end = Time.realtimeSinceStartup + countdownDuration;
		while (Time.realtimeSinceStartup < end) {
			timerLabel.text = Mathf.CeilToInt(end - Time.realtimeSinceStartup).ToString();
			yield return null;
		}
		timerLabel.gameObject.SetActive(false);
		if (screenTimerEnded != null)
			screenTimerEnded();
	}

	public void displayUI() {
		container.SetActive(true);
	}

	public void hideUI() {
		container.SetActive(false);
	}

	public void displayBrokenGlass(bool isLeft) {
		if (isLeft)
			brokenGlassLeftGO.SetActive(true);
		else
			brokenGlassRightGO.SetActive(true);
	}

	/// <summary>The notice shows over the lane of the car passed, lanes counted from the left.</summary>
	public void playNearMissAnimation(int laneIndex, int score) {
		StartCoroutine(nearMiss((laneIndex - 1.5f) * 100, score));
	}

	/// <summary>The notice shows on the side of the car passed.</summary>
	public void playNearMissAnimation(float direction, int score) {
		StartCoroutine(nearMiss(Mathf.Clamp(direction, -1, 1) * 150, score));
	}

	IEnumerator nearMiss(float x, int score) {
		SoundController.instance.playFromPool(AudioType.NEAR_PASS);
		nearMissLabel.text = "+" + score;
		nearMissLabel.transform.localPosition = new Vector3(x, 0, 0);
		nearMissLabel.gameObject.SetActive(true);
		yield return new WaitForSeconds(1);
		nearMissLabel.gameObject.SetActive(false);
	}

	public static void startTimeAttackTimerAnimation() {
		timeAttackTimerAnimationEnumerator = instance.timeAttackTimerAnimation();
		instance.StartCoroutine(timeAttackTimerAnimationEnumerator);
	}

	public static void stopTimeAttackTimerAnimation() {
		if (timeAttackTimerAnimationEnumerator == null)
			return;
		instance.StopCoroutine(timeAttackTimerAnimationEnumerator);
		timeAttackTimerAnimationEnumerator = null;
		instance.timeLeftLabel.color = instance.timeLeftColor;
	}

	IEnumerator timeAttackTimerAnimation() {
		while (true) {
			SoundController.instance.playFromPool(AudioType.UI_CLOCK);
			timeLeftLabel.color = timeLeftWarningColor;
			yield return new WaitForSeconds(0.5f);
			timeLeftLabel.color = timeLeftColor;
			yield return new WaitForSeconds(0.5f);
		}
	}

	void Update() {
		scoreLabel.text = ((int)GameController.score).ToString("N0");
		speedLabel.text = ((int)CarController.instance.currentSpeed).ToString();
		timeLeftLabel.gameObject.SetActive(ApplicationController.gameType == GameType.TIME_ATTACK);
		timeLeftLabel.text = GameController.getTimeLeft();
		multiplierLabel.text = "x" + GameController.scoreMultiplier;
		multiplierBar.fillAmount = GameController.getScoreMultiplierTimeLeftPercent();
	}

	public static InGameController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<InGameController>();

			return _instance;
		}
	}
}

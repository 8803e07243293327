/*
 * Shows the end-of-run results screen. displayGameOverScreen first shows a rating prompt built
 * from the ui/Rate resource, and keeps doing so until its OK button has once saved the RATEFIRST
 * key. Only then does displayScreen run. displayScreen fills the labels through prepareValues,
 * credits the summed coins, records a new high score for the current mode, queues achievements and
 * may start the high-score coroutine. The coin amounts that prepareValues stores, and the time
 * window that displayScreen opens, drive the count-up that Update draws on later frames.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{
	/// <summary>
	/// Cached instance: Start sets it, and the instance getter falls back to a scene search while
	/// it is still null.
	/// </summary>
	private static GameOverController _instance;

	public GameObject container;

	public GameObject[] pointGameObjects;

	public GameObject wrongLaneRowGO;

	public Text[] coinLabels;

	public Text scorePointsLabel;

	public Text distancePointsLabel;

	public Text nearpassPointsLabel;

	public Text highspeedPointsLabel;

	public Text wronglanePointsLabel;

	public Text scoreCoinsLabel;

	public Text distanceCoinsLabel;

	public Text nearpassCoinsLabel;

	public Text highspeedCoinsLabel;

	public Text wronglaneCoinsLabel;

	public Text totalCoinsLabel;

	public Text newHighScore;

	private int wronglaneCoins;

	public int totalCoins;

	private int nearpassCoins;

	private int highspeedCoins;

	private int distanceCoins;

	private float coinAnimationStartTime;

	private float coinAnimationEndTime;

	private int scoreCoins;

	private static int overtimes;

	/// <summary>
	/// Rating prompt object, null until StartFirstRate creates it; RateStarBtnOnClick does nothing
	/// while it is null.
	/// </summary>
	private GameObject FRate;

	/// <summary>
	/// Star count the player last picked, 1 to 5, or 0 if none has been picked.
	/// </summary>
	private int NowRateIdx;

	public static GameOverController instance
	{
		get
		{
			if (GameOverController._instance == null)
			{
				GameOverController._instance = UnityEngine.Object.FindObjectOfType<GameOverController>();
			}
			return GameOverController._instance;
		}
	}

	public static bool isOpen
	{
		get
		{
			// Open means the container is active; with no controller in the scene the getter
			// returns null and this line throws.
			return GameOverController.instance.container.activeSelf;
		}
	}

	private void displayScreen()
	{
		// The wrong-lane row is hidden in four-lane mode and shown for every other lane type.
		if (ApplicationController.laneType == LaneType.FOURLANES)
		{
			this.wrongLaneRowGO.SetActive(false);
		}
		else
		{
			this.wrongLaneRowGO.SetActive(true);
		}
		base.gameObject.SetActive(true);
		// Must run before addCoins, since it computes totalCoins from this run's results.
		this.prepareValues();
		this.coinAnimationStartTime = Time.time;
		// Opens a 1.4-second window in which Update animates the coin labels; outside it, Update
		// leaves them alone.
		this.coinAnimationEndTime = Time.time + 1.4f;
		this.container.SetActive(true);
		this.container.transform.Find("Buttons/double").gameObject.SetActive(true);
		// Takes this run's distance, with no comparison against the stored value in this method.
		DataController.instance.highscoreForMaxDistance = GameController.getFinalDistance();
		DataController.instance.addCoins(this.totalCoins);
		SoundController.instance.playFromPool(AudioType.COIN_COUNTING);
		this.newHighScore.enabled = false;
		bool isNewHighScore = false;
		// High scores are checked only when an OnlineSettings instance exists. Endless runs keep
		// separate records for each lane type, time attack has its own, and any other game type
		// records nothing here. Scores are cast to int, so fractions are dropped.
		if (OnlineSettings.instance != null)
		{
			if (ApplicationController.gameType == GameType.ENDLESS)
			{
				if (ApplicationController.laneType == LaneType.FOURLANES)
				{
					if (DataController.instance.highscoreForOneWay < (int)GameController.getFinalScore())
					{
						DataController.instance.highscoreForOneWay = (int)GameController.getFinalScore();
						isNewHighScore = true;
					}
				}
				else if (DataController.instance.highscoreForTwoWay < (int)GameController.getFinalScore())
				{
					DataController.instance.highscoreForTwoWay = (int)GameController.getFinalScore();
					isNewHighScore = true;
				}
			}
			else if (ApplicationController.gameType == GameType.TIME_ATTACK && DataController.instance.highscoreForTimeAttack < (int)GameController.getFinalScore())
			{
				DataController.instance.highscoreForTimeAttack = (int)GameController.getFinalScore();
				isNewHighScore = true;
			}
		}
		this.unlockAchievements();
		if (isNewHighScore)
		{
			base.StartCoroutine(this.highScoreAnimation());
		}
	}

	public void displayGameOverScreen()
	{
		// Results are shown only through the rating prompt, which calls displayScreen itself,
		// either at once or after OK.
		this.StartFirstRate();
	}

	public void hideGameOverScreen()
	{
		this.container.SetActive(false);
	}

	/// <summary>
	/// After a 0.5-second pause and a sound, the label grows in over 0.15 seconds, from 4x scale, a
	/// 10-degree tilt and zero alpha to normal. Halfway, at 0.075 seconds, progress is 0.5 and the
	/// scale is 2.5.
	/// </summary>
	private IEnumerator highScoreAnimation()
	{
		yield return new WaitForSeconds(0.5f);
		SoundController.instance.playFromPool(AudioType.UI_HIGHSCORE);
		float start = Time.time;
		float duration = 0.15f;
		float end = start + duration;
		Vector3 startScale = Vector3.one * 4f;
		Vector3 endScale = Vector3.one;
		Color startColor = new Color(1f, 0.77f, 0f, 0f);
		Color endColor = new Color(1f, 0.77f, 0f, 1f);
		Quaternion startRotation = Quaternion.Euler(0f, 0f, 10f);
		Quaternion endRotation = Quaternion.Euler(0f, 0f, 0f);
		this.newHighScore.enabled = true;
		while (Time.time < end)
		{
			float progress = (Time.time - start) / duration;
			this.newHighScore.rectTransform.localScale = Vector3.Lerp(startScale, endScale, progress);
			this.newHighScore.rectTransform.localRotation = Quaternion.Lerp(startRotation, endRotation, progress);
			this.newHighScore.color = Color.Lerp(startColor, endColor, progress);
			yield return new WaitForEndOfFrame();
		}
		// The loop can stop with progress just under 1, so the end state is set explicitly.
		this.newHighScore.color = endColor;
		this.newHighScore.rectTransform.localScale = endScale;
		this.newHighScore.rectTransform.localRotation = endRotation;
	}

	private void prepareValues()
	{
		// N0 adds group separators; the distance keeps one decimal, so 12.34 shows as 12.3 KM.
		this.scorePointsLabel.text = GameController.getFinalScore().ToString("N0");
		this.distancePointsLabel.text = string.Format("{0} KM", GameController.getFinalDistance().ToString("0.0"));
		this.nearpassPointsLabel.text = GameController.getFinalNearPass().ToString("0");
		this.highspeedPointsLabel.text = string.Format("{0} {1}", GameController.getFinalHighSpeed(), ScriptLocalization.seconds);
		this.wronglanePointsLabel.text = string.Format("{0} {1}", GameController.getFinalWrongLane(), ScriptLocalization.seconds);
		// Coin labels start empty and are filled by Update's count-up.
		this.scoreCoinsLabel.text = string.Empty;
		this.distanceCoinsLabel.text = string.Empty;
		this.nearpassCoinsLabel.text = string.Empty;
		this.highspeedCoinsLabel.text = string.Empty;
		this.wronglaneCoinsLabel.text = string.Empty;
		this.totalCoinsLabel.text = string.Empty;
		this.scoreCoins = GameController.getFinalScoreCoins();
		this.distanceCoins = GameController.getFinalDistanceCoins();
		this.nearpassCoins = GameController.getFinalNearPassCoins();
		this.highspeedCoins = GameController.getFinalHighSpeedCoins();
		this.wronglaneCoins = GameController.getFinalWrongLaneCoins();
		// The total is the sum of all five categories, so wrong-lane coins count even when their
		// row is hidden.
		this.totalCoins = this.scoreCoins + this.distanceCoins + this.nearpassCoins + this.highspeedCoins + this.wronglaneCoins;
	}

	private void Start()
	{
		GameOverController._instance = this;
	}

	private void StartFirstRate()
	{
		// Once the key is saved, the prompt is skipped and the results appear directly.
		if (PlayerPrefs.HasKey("RATEFIRST"))
		{
			this.displayScreen();
			return;
		}
		this.FRate = UnityEngine.Object.Instantiate(Resources.Load("ui/Rate", typeof(GameObject))) as GameObject;
		this.FRate.transform.parent = base.transform;
		this.FRate.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.FRate.transform.localScale = new Vector3(1f, 1f, 0f);
		this.FRate.SetActive(true);
		// All filled stars, star1 to star5, start hidden so no rating shows.
		for (int i = 1; i < 6; i++)
		{
			this.FRate.transform.Find("star/star" + i).gameObject.SetActive(false);
		}
		for (int j = 1; j < 6; j++)
		{
			GameObject starButton = this.FRate.transform.Find("star/stargray" + j).gameObject;
			// starButton is declared inside the loop, so each listener captures its own button
			// rather than the last one.
			starButton.GetComponent<Button>().onClick.AddListener(() => this.RateStarBtnOnClick(starButton));
		}
		GameObject okButton = this.FRate.transform.Find("OK").gameObject;
		// OK passes the object found again by the same path, so the handler recognises it by its
		// name.
		okButton.GetComponent<Button>().onClick.AddListener(() => this.RateStarBtnOnClick(this.FRate.transform.Find("OK").gameObject));
	}

	public void RateStarBtnOnClick(GameObject obj)
	{
		if (this.FRate == null)
		{
			return;
		}
		// OK calls RiseSdk's Rate only for three or more stars. It then hides the prompt, shows
		// the results and saves RATEFIRST so the prompt never returns.
		if (obj.name == "OK")
		{
			if (this.NowRateIdx > 2)
			{
				RiseSdk.Instance.Rate();
			}
			this.FRate.SetActive(false);
			this.displayScreen();
			PlayerPrefs.SetInt("RATEFIRST", 1);
			PlayerPrefs.Save();
			return;
		}
		// The rating is the name's last character, so stargray4 gives 4; a name ending in a
		// non-digit would make Convert throw.
		int rating = Convert.ToInt32(obj.name.Substring(obj.name.Length - 1));
		this.NowRateIdx = rating;
		// All stars are cleared before stars 1 to rating are lit, so picking a lower rating turns
		// off the higher ones.
		for (int i = 1; i < 6; i++)
		{
			this.FRate.transform.Find("star/star" + i).gameObject.SetActive(false);
		}
		for (int j = 1; j < rating + 1; j++)
		{
			this.FRate.transform.Find("star/star" + j).gameObject.SetActive(true);
		}
	}

	private void unlockAchievements()
	{
		// Free ride queues no achievements and does not flush pending ones.
		if (ApplicationController.gameType == GameType.FREE_RIDE)
		{
			return;
		}
		// Each tier is tested on its own, so a single run can queue bronze, silver and gold
		// together.
		if (CarController.instance.maxGasDuration > Constants.achievementNoBrakeBronzeDuration)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_GAS_20");
		}
		if (CarController.instance.maxGasDuration > Constants.achievementNoBrakeSilverDuration)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_GAS_50");
		}
		if (CarController.instance.maxGasDuration > Constants.achievementNoBrakeGoldDuration)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_GAS_90");
		}
		// Final distance is in kilometres; multiplying by 1000 turns 16.2 into 16200 for the metre
		// thresholds.
		if (GameController.getFinalDistance() * 1000f >= Constants.achievementAroundTheWorldBronzeMetres)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_DISTANCE_5000");
		}
		if (GameController.getFinalDistance() * 1000f >= Constants.achievementAroundTheWorldSilverMetres)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_DISTANCE_15000");
		}
		if (GameController.getFinalDistance() * 1000f >= Constants.achievementAroundTheWorldGoldMetres)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_DISTANCE_20000");
		}
		if (GameController.getFinalScore() >= Constants.achievementTheChampionBronzeScore)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_SCORE_10000");
		}
		if (GameController.getFinalScore() >= Constants.achievementTheChampionSilverScore)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_SCORE_50000");
		}
		if (GameController.getFinalScore() >= Constants.achievementTheChampionGoldScore)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_SCORE_100000");
		}
		if (GameController.maxScoreMultiplier >= Constants.achievementOnFireBronzeCount)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_MULTIPLIER_10");
		}
		if (GameController.maxScoreMultiplier >= Constants.achievementOnFireSilverCount)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_MULTIPLIER_30");
		}
		if (GameController.maxScoreMultiplier >= Constants.achievementOnFireGoldCount)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_MULTIPLIER_50");
		}
		if (ApplicationController.gameType == GameType.TIME_ATTACK)
		{
			if (GameController.timeAttackTotalDuration >= Constants.achievementCoffeeBreakBronzeDuration)
			{
				Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_TIME_ATTACK_120");
			}
			if (GameController.timeAttackTotalDuration >= Constants.achievementCoffeeBreakSilverDuration)
			{
				Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_TIME_ATTACK_300");
			}
			if (GameController.timeAttackTotalDuration >= Constants.achievementCoffeeBreakGoldDuration)
			{
				Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_TIME_ATTACK_600");
			}
		}
		if (GameController.getFinalNearPass() >= Constants.achievementUndeathBronzeCount)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_NEAR_PASS_30");
		}
		if (GameController.getFinalNearPass() >= Constants.achievementUndeathSilverCount)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_NEAR_PASS_80");
		}
		if (GameController.getFinalNearPass() >= Constants.achievementUndeathGoldCount)
		{
			Achievements.prepareAchievementForUnlock("ACHIEVEMENT_ID_NEAR_PASS_150");
		}
		// Queued ids are committed in one call, after all checks.
		Achievements.unlockPendingAchievements();
	}

	private void Update()
	{
		// Each row counts up over 0.5 seconds, and the rows start 0.2 seconds apart. Mathf.Lerp
		// clamps its fraction, so a row reads +0 before its slot and its full amount after. At 0.5
		// seconds, the distance row uses (0.5 - 0.2) / 0.5 = 0.6, so 100 coins show +60. The total
		// has no delay and finishes first; the last row ends at 1.3 seconds, inside the 1.4-second
		// window.
		if (Time.time > this.coinAnimationStartTime && Time.time < this.coinAnimationEndTime)
		{
			this.scoreCoinsLabel.text = "+" + Mathf.Lerp(0f, this.scoreCoins, (Time.time - this.coinAnimationStartTime) / 0.5f).ToString("0");
			this.distanceCoinsLabel.text = "+" + Mathf.Lerp(0f, this.distanceCoins, (Time.time - this.coinAnimationStartTime - 0.2f) / 0.5f).ToString("0");
			this.nearpassCoinsLabel.text = "+" + Mathf.Lerp(0f, this.nearpassCoins, (Time.time - this.coinAnimationStartTime - 0.4f) / 0.5f).ToString("0");
			this.highspeedCoinsLabel.text = "+" + Mathf.Lerp(0f, this.highspeedCoins, (Time.time - this.coinAnimationStartTime - 0.6f) / 0.5f).ToString("0");
			this.wronglaneCoinsLabel.text = "+" + Mathf.Lerp(0f, this.wronglaneCoins, (Time.time - this.coinAnimationStartTime - 0.8f) / 0.5f).ToString("0");
			this.totalCoinsLabel.text = "+" + Mathf.Lerp(0f, this.totalCoins, (Time.time - this.coinAnimationStartTime) / 0.5f).ToString("0");
		}
	}
}

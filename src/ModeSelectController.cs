/*
 * The mode choice: shows each mode's high score, and a mode's button starts the game scene with
 * that mode's game type and lane type.
 */
using UnityEngine;

public class ModeSelectController : MonoBehaviour {
	public GameObject container;
	public GameModeData[] modes;

	static ModeSelectController _instance;

	/// <summary>
	/// The index selects an entry of modes, so each button's index has to match the order of that
	/// array.
	/// </summary>
	public void buttonModeClicked(int modeIndex) {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		// Both values go into ApplicationController's static fields, which keep them across the
		// level load.
		ApplicationController.gameType = modes[modeIndex].gameType;
		ApplicationController.laneType = modes[modeIndex].laneType;
		LoadingController.display();
		Application.LoadLevel("game");
	}

	public void display() {
		MenuController.menuState = MenuState.MODESELECT;
		container.SetActive(true);
		foreach (GameModeData mode in modes)
			mode.highScoreLabel.text = highScore(mode);
	}

	/// <summary>
	/// Game type is checked before lane type. A time attack or free ride mode shows its own record
	/// whatever its lanes. Of the other modes, only FOURLANES shows the one-way score, and any
	/// other lane type shows the two-way one. For example, a free ride record of 12.34 shows "12.3
	/// KM", and "N0" groups digits by the current culture, so 12345 reads "12,345" in English.
	/// </summary>
	string highScore(GameModeData mode) {
		if (mode.gameType == GameType.TIME_ATTACK)
			return DataController.instance.highscoreForTimeAttack.ToString("N0");
		if (mode.gameType == GameType.FREE_RIDE)
			return DataController.instance.highscoreForMaxDistance.ToString("0.0") + " KM";
		if (mode.laneType == LaneType.FOURLANES)
			return DataController.instance.highscoreForOneWay.ToString("N0");
		return DataController.instance.highscoreForTwoWay.ToString("N0");
	}

	public static ModeSelectController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<ModeSelectController>();

			return _instance;
		}
	}
}

/*
 * End-to-end xUnit tests of the game running through Host and Engine: a run starts with Host.Load
 * or Host.Drive, input goes in through InputController calls, Input or Host.Click on a scene path,
 * time advances with Host.Frames or Engine.Step, and results are read from the controllers' static
 * and singleton state. Because much of that state is static, tests set what they rely on, such as
 * game type, score or extra life, before driving. Several tests wait 185 frames after a start,
 * restart or resume; the first test shows that this takes the countdown from "3" to INGAME.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests {
	[Fact]
	public void ARunLoadsTheLevelTrafficAndCarThenCountsDownToIngame() {
		ApplicationController.gameType = GameType.ENDLESS;
		ApplicationController.selectedLevel = "city";
		// Game type and level are static and are set before loading. The callback sets button
		// controls; the tutorial test below loads without it and gets the controls tutorial with
		// time stopped.
		Host.Load("game", () => DataController.instance.controlMode = ControlMode.BUTTONS);
		Host.Frames(1);
		Assert.Equal("city(Clone)", LevelController.instance.name);
		Assert.Equal("car0", CarController.instance.model);
		// Tires from the lowpoly folder must fill every slot of the tires array, leaving no null.
		CarController.instance.setTires(new CarTire { folder = "lowpoly" });
		Assert.DoesNotContain(null, CarController.instance.tires);
		Assert.Equal(GameStatus.STARTING, GameController.gameStatus);
		// One frame in, the countdown label reads 3; 185 more frames must bring the run to INGAME.
		Assert.Equal("3", InGameController.instance.timerLabel.text);
		Host.Frames(185);
		Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
		Assert.True(TrafficController.instance.enabled);
		Assert.False(LoadingController.instance.container.activeSelf);
	}

	[Fact]
	public void GasSpeedsTheCarUpTheSpeedometerAndEngineFollowAndBrakesSlowIt() {
		var car = Host.Drive();
		// Gas is held for 300 frames. The speedometer text must be the speed truncated toward
		// zero, so 87.6 shows as 87.
		InputController.instance.gasPressed();
		Host.Frames(300);
		Assert.InRange(car.currentSpeed, 60, 150);
		Assert.Equal(((int)car.currentSpeed).ToString(), GameObject.Find("Speedometer/Display").GetComponent<TextMesh>().text);
		Assert.True(SoundController.instance.engineSource.pitch > 1);
		InputController.instance.gasReleased();
		(car.currentSpeed, GameController.score) = (90, 0);
		Host.Frames(30);
		(float scoreAt60, car.currentSpeed, GameController.score) = (GameController.score, 90, 0);
		// The same start is run as fifteen Engine.Step calls of 1/30 s. The two scores must agree
		// within 5 percent: a first score of 200 allows 190 to 210.
		for (int i = 0; i < 15; i++)
			Engine.Step(1f / 30);
		Assert.InRange(GameController.score, scoreAt60 * 0.95f, scoreAt60 * 1.05f);
		InputController.instance.brakePressed();
		float speed = car.currentSpeed;
		Host.Frames(30);
		Assert.True(car.currentSpeed < speed - 10);
		// Index 2 is the BUTTONS layout (see the pause test); its brake sprite must have alpha 0.4
		// while the brake is held.
		Assert.Equal(0.4f, InputController.instance.controlModeMappings[2].brakeSprite.color.a);
	}

	[Theory]
	[InlineData(ControlMode.BUTTONS)]
	[InlineData(ControlMode.GYRO)]
	[InlineData(ControlMode.JOYSTICK)]
	[InlineData(ControlMode.STEERING_WHEEL)]
	public void EachControlModeSteersAndAutoAccelerates(ControlMode mode) {
		var car = Host.Drive();
		var input = InputController.instance;
		(input.controlMode, input.accelerationMode) = (mode, AccelerationMode.AUTO);
		// Each mode gets its own right-steer input: a held right button, acceleration x of 2, a
		// Horizontal axis of 1, or a 100-pixel rightward drag on the wheel. With AUTO
		// acceleration, gas must count as pressed with no gas input.
		if (mode == ControlMode.BUTTONS)
			input.steerRightPressed(true);
		else if (mode == ControlMode.GYRO)
			Input.acceleration = Vector3.right * 2;
		else if (mode == ControlMode.JOYSTICK)
			Input.SetAxis("Horizontal", 1);
		else {
			input.steerPressed(true);
			input.steerDragged(new PointerEventData { delta = new Vector2(100, 0) });
		}
		float x = car.transform.position.x;
		Host.Frames(30);
		Assert.True(InputController.steeringAngle > 0.2f);
		Assert.True(InputController.isGasPressed);
		Assert.True(car.transform.position.x > x);
	}

	[Fact]
	public void HardBrakingAtSpeedSkidsAndAFullNitroGaugeBoosts() {
		var car = Host.Drive();
		// At speed 100, a held brake must start the skid trail and the brake sound within one
		// frame.
		car.currentSpeed = 100;
		InputController.instance.brakePressed();
		Host.Frames(1);
		Assert.True(car.GetComponentsInChildren<TrailRenderer>()[0].enabled);
		Assert.True(SoundController.instance.brakeSource.isPlaying);
		InputController.instance.brakeReleased();
		// The nitro gauge is set just under 100 and given one frame before ClickGas. The boost
		// shows as GasNo being active and addGas_Factor reaching addGasSpeed_uplimit.
		car.addGas_Value = 99.95f;
		Host.Frames(1);
		InputController.instance.ClickGas();
		Host.Frames(1);
		Assert.True(car.GasNo.activeSelf);
		Assert.Equal(car.addGasSpeed_uplimit, car.addGas_Factor);
	}

	[Fact]
	public void RoadTilesAreLaidAheadAndTakenBackBehind() {
		var car = Host.Drive();
		InputController.instance.gasPressed();
		Host.Frames(600);
		var tiles = LevelController.instance.activeTiles;
		var last = tiles[tiles.Count - 1];
		// After 600 frames of gas, the last tile must end at least 250 units past the car. The
		// first tile must start beyond -20 and still reach the camera's near limit.
		Assert.True(last.transform.position.z + last.tileLength >= car.transform.position.z + 250);
		Assert.True(tiles[0].transform.position.z > -20);
		Assert.True(tiles[0].transform.position.z + tiles[0].tileLength >= CameraController.instance.cameraNearLimit);
	}

	[Fact]
	public void TrafficSpawnsAheadAndANearPassRaisesTheMultiplier() {
		var car = Host.Drive();
		var traffic = TrafficController.instance;
		// Traffic is cleared and held to one lane at x 5.4 with a fixed AI speed of 20, so the
		// next spawn's place and speed are known.
		traffic.resetTraffic();
		traffic.lanePositions = new[] { 5.4f };
		traffic.minAISpeed = traffic.maxAISpeed = 20;
		// With the car at x 1.8, the lateral gap to that lane is 3.6. The test expects passing at
		// that gap to count 1 to 5 near passes and lift the multiplier to at least 2.
		car.transform.position = new Vector3(1.8f, 0, car.transform.position.z);
		car.currentSpeed = 100;
		InputController.instance.gasPressed();
		Host.Frames(1);
		var ai = Host.Find<AIController>();
		Assert.Equal(5.4f, ai.transform.position.x);
		// The AI car must appear about 60 units ahead of the player, within one unit either way.
		Assert.InRange(ai.transform.position.z - car.transform.position.z, 59, 61);
		Host.Frames(600);
		Assert.True(ai == null);
		Assert.InRange(GameController.getFinalNearPass(), 1, 5);
		Assert.True(GameController.maxScoreMultiplier >= 2 && GameController.score >= 100);
	}

	[Theory]
	[InlineData(1.9f, 0, CollisionType.RIGHT)]
	[InlineData(-1.9f, 0, CollisionType.LEFT)]
	[InlineData(0, 4, CollisionType.FRONT)]
	[InlineData(0, -4, CollisionType.BACK)]
	public void ASlowTouchIsASmallHitOnTheSideItComesFrom(float dx, float dz, CollisionType side) {
		var car = Host.Drive();
		TrafficController.instance.enabled = false;
		TrafficController.instance.resetTraffic();
		car.currentSpeed = 30;
		var ai = Host.PlaceAI(dx, dz, 30);
		Host.Frames(1);
		Assert.True(ai.isCrashed);
		Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
		if (side == CollisionType.RIGHT || side == CollisionType.LEFT)
			Assert.Equal(side == CollisionType.RIGHT ? 1 : -1, ai.yRotation);
		else
			Assert.Equal(CarStatus.SMALL_HIT, GameController.carStatus);
		// A front touch must leave the player at least 4.39 units behind the AI car.
		if (side == CollisionType.FRONT)
			Assert.True(car.transform.position.z <= ai.transform.position.z - 4.39f);
		// A rear touch must leave the AI car's speed at 28, compared to one decimal place, down
		// from 30.
		if (side == CollisionType.BACK)
			Assert.Equal(28, ai.speed, 1);
	}

	[Fact]
	public void ACrashWithoutExtraLifeEndsTheRunWithCoinsAndHighScore() {
		var car = Host.Drive();
		TrafficController.instance.enabled = false;
		TrafficController.instance.resetTraffic();
		// With no extra life, a head-on touch at speed 20 must give CRASHED at once and GAMEOVER
		// 61 frames later.
		car.hasExtraLife = false;
		GameController.score = 15000;
		DataController.instance.highscoreForMaxDistance = 100;
		Host.PlaceAI(0, 4, 20, false);
		Host.Frames(1);
		Assert.Equal(CarStatus.CRASHED, GameController.carStatus);
		Host.Frames(61);
		Assert.Equal(GameStatus.GAMEOVER, GameController.gameStatus);
		// The broken-glass overlay must be shown at game over and hidden 20 frames later.
		Assert.True(InGameController.instance.brokenGlassRightGO.activeSelf);
		Host.Frames(20);
		Assert.False(InGameController.instance.brokenGlassRightGO.activeSelf);
		// The Rate(Clone) dialog is answered with a star and OK. After that, the game-over screen
		// is open and its total coins have been saved to DataController.
		Host.Click("Rate(Clone)/star/stargray4");
		Host.Click("Rate(Clone)/OK");
		var gameOver = GameOverController.instance;
		Assert.True(GameOverController.isOpen);
		Assert.Equal(GameController.getFinalTotalCoins(), gameOver.totalCoins);
		Assert.Equal(gameOver.totalCoins, DataController.instance.coins);
		// The one-way high score becomes 15000, while the max-distance one stays at the 100 set
		// above.
		Assert.Equal((15000, 100f), (DataController.instance.highscoreForOneWay, DataController.instance.highscoreForMaxDistance));
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_ACHIEVEMENT_ID_SCORE_10000"));
		Host.Click("GameOver/container/Buttons/double");
		// The double button must add the same coins again, so 40 coins become 80.
		Assert.Equal(2 * gameOver.totalCoins, DataController.instance.coins);
		Host.Click("GameOver/container/Buttons/restart");
		Assert.Equal((GameStatus.STARTING, 0f), (GameController.gameStatus, car.transform.position.z));
	}

	[Fact]
	public void ACrashWithAnExtraLifeBlinksRealignsAndDrivesOn() {
		var car = Host.Drive();
		TrafficController.instance.enabled = false;
		TrafficController.instance.resetTraffic();
		Host.PlaceAI(0, 4, 20, false);
		// The extra life is not cleared here, so the same touch must give BLINKING after 62 frames
		// and use up the life. Another 70 frames must bring the car back to NORMAL.
		Host.Frames(62);
		Assert.Equal(CarStatus.BLINKING, GameController.carStatus);
		Assert.False(car.hasExtraLife);
		Host.Frames(70);
		Assert.Equal(CarStatus.NORMAL, GameController.carStatus);
		Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
	}

	[Fact]
	public void TimeAttackRunsDownAndAnExtraTimeStripAddsTime() {
		var car = Host.Drive(GameType.TIME_ATTACK);
		Host.Frames(60);
		// After 60 frames, the clock must hold 58 to 59.5 seconds and show 59.
		Assert.InRange(GameController.timeAttackLeftTime, 58, 59.5f);
		Assert.Equal("59", InGameController.instance.timeLeftLabel.text);
		// Strip 2 is moved onto the car, sized to 30 and enabled. Within 30 frames this must put
		// the game in extra time and raise the time left.
		var strip = ExtraTimeController.instance.extraTimes[2];
		strip.transform.position = car.transform.position;
		strip.changeSize(30);
		strip.enabled = true;
		float left = GameController.timeAttackLeftTime;
		Host.Frames(30);
		Assert.True(GameController.isInExtraTime);
		Assert.True(GameController.timeAttackLeftTime > left);
		InputController.instance.pauseClicked();
		// In time attack, a restart from the pause must not show the free-ride settings panel.
		InputController.instance.restartClicked();
		Host.Frames(1);
		Assert.False(FreeModeSettingsController.instance.container.activeSelf);
		// The 1 + 245 frames are the 185-frame countdown plus the 60 frames of the first check, so
		// the same range must come back after the restart.
		Host.Frames(245);
		Assert.InRange(GameController.timeAttackLeftTime, 58, 59.5f);
		strip.transform.position = car.transform.position;
		strip.changeSize(30);
		Host.Frames(1);
		InputController.instance.pauseClicked();
		// Going home while on a strip must clear isInExtraTime.
		Host.Click("Pause/container/home");
		Assert.False(GameController.isInExtraTime);
	}

	[Fact]
	public void TheLastSecondsPulseAndRunningOutOfTimeEndsTheRun() {
		Host.Drive(GameType.TIME_ATTACK);
		// At 10.5 seconds left, the timer pulse must start and the label must turn red. At 0.01,
		// the run must end within two frames and the pulse enumerator must be cleared.
		GameController.timeAttackLeftTime = 10.5f;
		Host.Frames(1);
		Assert.NotNull(InGameController.timeAttackTimerAnimationEnumerator);
		Assert.Equal(Color.red, InGameController.instance.timeLeftLabel.color);
		GameController.timeAttackLeftTime = 0.01f;
		Host.Frames(2);
		Assert.Equal(GameStatus.GAMEOVER, GameController.gameStatus);
		Assert.Null(InGameController.timeAttackTimerAnimationEnumerator);
		// A second run combines a crash without extra life with the clock at 0.5. No Rate(Clone)
		// button is clicked, and with RATEFIRST at 1 the coins must still reach DataController
		// within 120 frames.
		Host.Drive(GameType.TIME_ATTACK).hasExtraLife = false;
		GameController.score = 15000;
		PlayerPrefs.SetInt("RATEFIRST", 1);
		GameController.instance.playerMadeCrash();
		GameController.timeAttackLeftTime = 0.5f;
		Host.Frames(120);
		Assert.Equal(GameOverController.instance.totalCoins, DataController.instance.coins);
	}

	[Fact]
	public void FreeRideAsksForDensityAndSpeedBeforeTheRunAndOnRestart() {
		ApplicationController.gameType = GameType.FREE_RIDE;
		Host.Load("game", () => DataController.instance.controlMode = ControlMode.BUTTONS);
		Host.Frames(1);
		var settings = FreeModeSettingsController.instance;
		Assert.True(settings.container.activeSelf);
		// In free ride, the settings panel opens with time stopped.
		Assert.Equal(0, Time.timeScale);
		// A density of 1 and a speed slider at 0.2 must give freeModeDensity 1 and at most 14 AI
		// cars. Once the run is in, an AI car's speed must be 38, compared to two decimals.
		settings.densitySlider.value = 1;
		settings.speedSlider.value = 0.2f;
		Host.Click("FreeMode/container/close");
		Assert.Equal((1f, 14), (DataController.instance.freeModeDensity, TrafficController.instance.maxAICount));
		Host.Frames(185);
		Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
		Assert.Equal(38, Host.Find<AIController>().speed, 2);
		InputController.instance.pauseClicked();
		InputController.instance.restartClicked();
		Host.Frames(1);
		Assert.True(settings.container.activeSelf);
	}

	[Fact]
	public void PauseHoldsTheGameItsSettingsApplyAndResumeCountsDown() {
		Host.Drive();
		Input.PressKey(KeyCode.Escape);
		Host.Frames(1);
		Assert.True(PauseController.isOpen);
		// Escape must pause with timeScale 0. Settings opened from the pause must hide the reset
		// button.
		Assert.Equal((GameStatus.PAUSED, 0f), (GameController.gameStatus, Time.timeScale));
		Host.Click("Pause/container/settings");
		Host.Frames(1);
		Assert.False(SettingsController.instance.resetButton.activeSelf);
		// Checking gyro and closing the settings must switch to GYRO, whose layout is
		// controlModeMappings[0]; BUTTONS maps to index 2.
		Host.Click("Settings/container/control/checkbox gyro");
		Host.Click("Settings/container/close");
		Assert.Equal(ControlMode.GYRO, InputController.instance.controlMode);
		Assert.True(InputController.instance.controlModeMappings[0].rootGO.activeSelf);
		SettingsController.instance.controlChanged("BUTTONS");
		Assert.True(InputController.instance.controlModeMappings[2].rootGO.activeSelf);
		// The first Escape closes the pause. The second comes during the resume countdown, where
		// the status stays PAUSED and the pause is not reopened. After 185 frames, play must
		// resume at full speed.
		Input.PressKey(KeyCode.Escape);
		Host.Frames(1);
		Assert.False(PauseController.isOpen);
		Input.PressKey(KeyCode.Escape);
		Host.Frames(1);
		Assert.Equal((false, GameStatus.PAUSED), (PauseController.isOpen, GameController.gameStatus));
		Host.Frames(185);
		Assert.Equal((GameStatus.INGAME, 1f), (GameController.gameStatus, Time.timeScale));
		Host.Click("Canvas/Input/pause");
		Host.Click("Pause/container/home");
		Assert.Equal((0, MenuState.PLAYNOWSCREEN), (Application.loadedLevel, MenuController.menuState));
	}

	[Fact]
	public void SlowMotionSlowsTimeDrainsItsMeterAndRefills() {
		Host.Drive();
		var input = InputController.instance;
		var meter = input.currentMapping.slowMotionFGImage;
		var full = meter.color;
		input.slowmotionClicked();
		Assert.Equal(0.25f, Time.timeScale);
		Host.Frames(60);
		Assert.Equal(1.25f, GameController.slowmotionTimeLeft, 2);
		// The fill is 0.734 times the time left over 1.5, so 1.25 seconds left gives 0.734 × 1.25
		// / 1.5 ≈ 0.612, compared to two decimals.
		Assert.Equal(0.734f * 1.25f / 1.5f, meter.fillAmount, 2);
		Host.Frames(300);
		// Once the meter runs out, slow motion must stop, time must return to 1, the fill must
		// drop under 0.1 and the colour must change. Then 60 more frames must refill it.
		Assert.False(GameController.isSlowMotionActive);
		Assert.Equal(1, Time.timeScale);
		Assert.True(meter.fillAmount < 0.1f);
		Assert.NotEqual(full, meter.color);
		float empty = GameController.slowmotionTimeLeft;
		Host.Frames(60);
		Assert.True(GameController.slowmotionTimeLeft > empty);
	}

	[Fact]
	public void TheCameraFollowsTheCarCyclesItsModesAndShakesOnARoadEdgeHit() {
		var car = Host.Drive();
		var camera = CameraController.instance;
		// The camera must follow 8 units behind the car, and each press of C must move on through
		// HOOD, BACK and TOP.
		Assert.Equal(car.transform.position.z - 8, camera.transform.position.z, 2);
		foreach (var mode in new[] { CameraMode.HOOD, CameraMode.BACK, CameraMode.TOP }) {
			Input.PressKey(KeyCode.C);
			Host.Frames(1);
			Assert.Equal(mode, DataController.instance.cameraMode);
		}
		car.currentSpeed = 60;
		car.transform.position = new Vector3(6.5f, 0, car.transform.position.z);
		InputController.instance.steerRightPressed(true);
		// The car steers right from x 6.5 at speed 60 until the speed falls to 50 or 150 frames
		// pass. It must stay between x 6.5 and 7 and keep 35 to 50 speed, and the camera's height
		// must differ from 6.
		for (int i = 0; i < 150 && car.currentSpeed > 50; i++)
			Host.Frames(1);
		Assert.InRange(car.transform.position.x, 6.5f, 7);
		Assert.InRange(car.currentSpeed, 35, 50);
		Assert.NotEqual(6, camera.transform.position.y);
	}

	[Fact]
	public void TheControlsTutorialShowsOnceBeforeTheFirstTiltRun() {
		ApplicationController.gameType = GameType.ENDLESS;
		Host.Load("game");
		Host.Frames(1);
		// Without button controls set at load, the controls tutorial must open with time stopped,
		// and one click on it must close it.
		Assert.True(TutorialController.isOpen && TutorialController.instance.controlsGO.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Host.Click("Tutorial/controls");
		Assert.False(TutorialController.isOpen);
		Host.Frames(185);
		Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
		// Reloading the scene and flushing the engine must not bring the tutorial back.
		SceneManager.LoadScene("game");
		Engine.Flush();
		Host.Frames(2);
		Assert.False(TutorialController.isOpen);
	}

	[Fact]
	public void TheHighSpeedAndSlowMotionTutorialsShowOnceEach() {
		var car = Host.Drive();
		// Both tutorial flags are forced on: speed 110 must open the high-speed tutorial and 130
		// the slow-motion one. Afterwards DataController must want neither, and speed 140 must
		// open none and leave time at 1.
		GameController.willDisplayTutorialForHighSpeed = GameController.willDisplayTutorialForSlowMotion = true;
		car.currentSpeed = 110;
		Host.Frames(1);
		Assert.True(TutorialController.instance.highSpeedGO.activeSelf);
		TutorialController.closeActiveTutorial();
		Host.Frames(185);
		car.currentSpeed = 130;
		Host.Frames(1);
		Assert.True(TutorialController.instance.slowMotionGO.activeSelf);
		TutorialController.closeActiveTutorial();
		Host.Frames(185);
		Assert.False(DataController.instance.shouldDisplayTutorialForHighSpeed || DataController.instance.shouldDisplayTutorialForSlowMotion);
		car.currentSpeed = 140;
		Host.Frames(1);
		Assert.False(TutorialController.isOpen);
		Assert.Equal(1, Time.timeScale);
		InputController.instance.pauseClicked();
		Assert.True(PauseController.isOpen);
	}

	[Fact]
	public void SpeedHighSpeedAndWrongLaneTimeScoreIntoTheFinalCoins() {
		// Two lanes, traffic off, and the car at x -3 at speed 120. After 81 frames, the
		// high-speed and wrong-lane durations must both read 1.35.
		var car = Host.Drive(GameType.ENDLESS, LaneType.TWOLANES);
		TrafficController.instance.enabled = false;
		TrafficController.instance.resetTraffic();
		car.transform.position = new Vector3(-3, 0, car.transform.position.z);
		car.currentSpeed = 120;
		InputController.instance.gasPressed();
		Host.Frames(81);
		Assert.Equal(1.35f, GameController.finalHighspeedDuration, 2);
		Assert.Equal(1.35f, GameController.finalWrongLaneDuration, 2);
		InputController.instance.pauseClicked();
		Assert.True(GameController.getFinalScore() > 100);
		// Score coins are the final score times 0.01, truncated, so a score of 250 gives 2.
		Assert.Equal((int)(GameController.getFinalScore() * 0.01f), GameController.getFinalScoreCoins());
		// The same 1.35 seconds must give 13 high-speed coins and 5 wrong-lane coins.
		Assert.Equal((13, 5), (GameController.getFinalHighSpeedCoins(), GameController.getFinalWrongLaneCoins()));
	}
}

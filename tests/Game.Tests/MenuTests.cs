/*
 * Drives the main-menu scene through its controllers as a player would, each test starting from
 * Host.Load so that save data, PlayerPrefs and the scene are fresh. Clicks go through Host.Click,
 * which calls every IPointerClickHandler on the named object and then flushes the engine, so a
 * click's effects can be asserted without stepping frames. Tests that check persistence reload
 * "mainmenu" themselves with SceneManager.LoadScene, Engine.Flush and one frame, in the same order
 * Host.Load uses. They then check that state read back from PlayerPrefs or the save folder
 * survived.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	[Fact]
	public void AnUnlockedLevelIsSelectedAndOpensTheModeChoice() {
		Host.Load("mainmenu");
		// Selecting "city" first means the later "snow" assertion shows that the click changed the
		// selection and did not just leave a default.
		ApplicationController.selectedLevel = "city";
		LevelMenuController.instance.display();
		Host.Click("LevelItem0");
		Assert.Equal("snow", ApplicationController.selectedLevel);
		Assert.False(LevelMenuController.instance.containerGO.activeSelf);
		Assert.True(ModeSelectController.instance.container.activeSelf);
	}

	/// <summary>
	/// The rows fix the price: 5000 coins leaving 2000 means the city level costs 3000, and 2999 is
	/// one coin short, so nothing is bought or spent.
	/// </summary>
	[Theory]
	[InlineData(5000, true, 2000)]
	[InlineData(2999, false, 2999)]
	public void ALockedLevelIsBoughtOnlyWhenTheCoinsSuffice(int coins, bool bought, int coinsLeft) {
		Host.Load("mainmenu");
		DataController.instance.coins = coins;
		LevelMenuController.instance.display();
		Host.Click("LevelItem1");
		Assert.Equal(bought, LevelMenuController.instance.levelFromID("city").isUnlocked);
		Assert.Equal(coinsLeft, DataController.instance.coins);
		// Reloading the scene checks that the unlock was saved, not only held by the level item.
		SceneManager.LoadScene("mainmenu");
		Engine.Flush();
		Host.Frames(1);
		Assert.Equal(bought, LevelMenuController.instance.levelFromID("city").isUnlocked);
	}

	[Fact]
	public void AStreamedLevelFailsToDownloadWithoutANetworkAndSaysSo() {
		Host.Load("mainmenu");
		LevelMenuController.instance.display();
		Host.Click("LevelItem2");
		Host.Frames(1);
		var desert = LevelMenuController.instance.levelFromID("desert");
		Assert.True(PopupController.instance.container.activeSelf);
		// The popup ends with the resolver's error text. The level keeps no downloader and still
		// shows its download icon, so it can be tried again.
		Assert.EndsWith("Cannot resolve destination host", PopupController.instance.messageLabel.text);
		Assert.Null(desert.downloader);
		Assert.False(desert.isDownloaded);
		Assert.True(desert.downloadIcon.activeSelf);
	}

	[Fact]
	public void ALevelPackIsPaidAtItsPriceAndItsLockOverlayHides() {
		Host.Load("mainmenu");
		DataController.instance.coins = 40000;
		var panel = LevelMenuController.instance.containerGO.transform.Find("center/Panel");
		Assert.Equal("10000", panel.Find("lockInfo2/price").GetComponent<Text>().text);
		// Paying packs 2 and 4 out of 40000 leaves 10000, so the two cost 30000 together.
		// Afterwards only lockInfo1 is still shown.
		LevelMenuController.instance.PayLevel(2);
		LevelMenuController.instance.PayLevel(4);
		Assert.Equal(10000, DataController.instance.coins);
		Assert.Equal(6, PlayerPrefs.GetInt("GAMELEVELNOW"));
		Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => panel.Find("lockInfo" + i).gameObject.activeSelf));
	}

	[Fact]
	public void TooFewCoinsForAPackShowTheNoGoldToast() {
		Host.Load("mainmenu");
		DataController.instance.coins = 4999;
		// Host.Output captures console output during the call, and the toast text is looked for
		// there. No coins are taken and no level key is written.
		Assert.Contains("NO GOLD", Host.Output(() => LevelMenuController.instance.PayLevel(1)));
		Assert.Equal(4999, DataController.instance.coins);
		Assert.False(PlayerPrefs.HasKey("GAMELEVELNOW"));
	}

	[Fact]
	public void TheClimateChosenIsKeptInPlayerPrefsAcrossASceneReload() {
		Host.Load("mainmenu");
		// Index 1 picks "rain". Setting "sun" by hand before the reload shows that the value comes
		// back from PlayerPrefs, and that the matching choose marker is the one shown.
		LevelMenuController.instance.ClimateClick(1);
		Assert.Equal("rain", ApplicationController.selectedClimate);
		ApplicationController.selectedClimate = "sun";
		SceneManager.LoadScene("mainmenu");
		Engine.Flush();
		Host.Frames(1);
		var weather = LevelMenuController.instance.containerGO.transform.Find("weather");
		Assert.Equal("rain", ApplicationController.selectedClimate);
		Assert.True(weather.Find("rain/choose").gameObject.activeSelf);
		Assert.False(weather.Find("sun/choose").gameObject.activeSelf);
	}

	[Fact]
	public void TheModeChoiceShowsHighScoresAndStartsTheGameWithTheMode() {
		Host.Load("mainmenu");
		ApplicationController.laneType = LaneType.FOURLANES;
		DataController.instance.highscoreForTwoWay = 1234;
		ModeSelectController.instance.display();
		// The score is shown with a group separator, so 1234 becomes "1,234". Clicking mode1 then
		// loads scene index 1 and switches the lane type from four lanes to two.
		Assert.Equal("1,234", ModeSelectController.instance.modes[1].highScoreLabel.text);
		Host.Click("mode1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(GameType.ENDLESS, ApplicationController.gameType);
		Assert.Equal(LaneType.TWOLANES, ApplicationController.laneType);
	}

	[Fact]
	public void SettingsChosenOnTheScreenAreStoredOnClose() {
		Host.Load("mainmenu");
		SettingsController.display();
		Host.Frames(1);
		// Each path clicks one option on the settings screen. The values are only checked after
		// close, because that is when they are stored.
		foreach (var path in new[] { "control/checkbox wheel", "acceleration/checkbox auto", "music/checkbox off", "camera/BACK", "quality/HIGH" })
			Host.Click("Settings/container/" + path);
		SettingsController.instance.sensitivitySlider.value = 0.9f;
		Host.Click("Settings/container/close");
		var data = DataController.instance;
		Assert.False(SettingsController.instance.container.activeSelf);
		Assert.Equal((ControlMode.STEERING_WHEEL, AccelerationMode.AUTO, CameraMode.BACK), (data.controlMode, data.accelerationMode, data.cameraMode));
		// Turning music off gives a music volume of 0 while sfx stays at 1, and choosing HIGH
		// quality gives level 2.
		Assert.Equal((0f, 1f, 0.9f, 2), (data.musicVolume, data.sfxVolume, data.sensitivity, data.qualityLevel));
		// Only camera and quality are SelectBoxes; the other options use other controls.
		Assert.Equal(new[] { "camera", "quality" }, SettingsController.instance.container.GetComponentsInChildren<SelectBox>(true).Select(box => box.name));
	}

	[Fact]
	public void ResetAsksFirstThenWipesProgressAndReloadsTheMenu() {
		Host.Load("mainmenu");
		DataController.instance.coins = 500;
		var menu = SharedMenusController.instance;
		// The first reset shows the warning popup, and button0 leaves the coins untouched. Only
		// the second reset, confirmed with button1, wipes them and reloads the menu.
		SettingsController.instance.buttonResetGameClicked();
		Assert.Equal(ScriptLocalization.warning, PopupController.instance.titleLabel.text);
		Host.Click("Popup/container/button0");
		Assert.Equal(500, DataController.instance.coins);
		SettingsController.instance.buttonResetGameClicked();
		Host.Click("Popup/container/button1");
		Assert.Equal(0, DataController.instance.coins);
		// Comparing with null uses Unity's overloaded equality, which is true once the reload has
		// destroyed the old scene's menu object.
		Assert.True(menu == null);
	}

	[Fact]
	public void SigningOutTellsTheProfileListenersAndTheLoginShows() {
		Host.Load("mainmenu");
		int changes = 0;
		ApplicationController.googleProfileChangedDelegate listener = () => changes++;
		// The listener is removed before the assertions so that it does not outlive this test on
		// the static event.
		ApplicationController.googleProfileChanged += listener;
		SettingsController.display();
		Host.Frames(1);
		Host.Click("Settings/container/signout");
		ApplicationController.googleProfileChanged -= listener;
		Assert.Equal(1, changes);
		Assert.False(SettingsController.instance.container.activeSelf);
		Assert.True(SettingsController.instance.LoginOBJ.activeSelf);
		// The default of 1 means a result of 0 shows that sign-out wrote the key.
		Assert.Equal(0, PlayerPrefs.GetInt("_LoginSuccess", 1));
	}

	[Fact]
	public void ACloudSnapshotCarriesProgressThereAndBack() {
		Host.Load("mainmenu");
		var data = DataController.instance;
		var car = ApplicationController.getCarWithModel("car1");
		(data.coins, data.tickets, data.musicVolume, data.offerRateCompleted, data.offerGamesCompleted) = (321, 4, 0, true, "a,b");
		car.isPurchased = true;
		car.increaseMaxSpeedUpgradeLevel();
		car.increaseMaxSpeedUpgradeLevel();
		car.lastSelectedColor = car.availableColors[1];
		data.setGarageItemPurchased("car1", car.availableDecals[1]);
		// The snapshot is taken before clearAll, so reload must restore every field from the
		// snapshot alone, including the upgrade level, the colour index and the single bought
		// decal.
		var snapshot = CloudSaveData.create();
		data.clearAll();
		snapshot.reload();
		Assert.Equal((321, 4, 0f, true, "a,b"), (data.coins, data.tickets, data.musicVolume, data.offerRateCompleted, data.offerGamesCompleted));
		Assert.Equal((true, 2, 1), (car.isPurchased, car.maxSpeedUpgradeLevel, car.lastSelectedColor.index));
		Assert.True(data.isGarageItemPurchased("car1", car.availableDecals[1]));
		Assert.False(data.isGarageItemPurchased("car1", car.availableDecals[0]));
		Assert.Equal(new[] { "snow", "desert" }, snapshot.unlockedLevels);
		Assert.Equal("clouddescription", snapshot.description());
	}

	[Fact]
	public void TheCoinBarCountsUpToEachNewTotalAndTheStoreIconsSwitch() {
		Host.Load("mainmenu");
		var menu = SharedMenusController.instance;
		DataController.instance.coins = 600;
		// After 30 frames the label is still counting and sits between 1 and 599. Forty more
		// frames let it land on 600.
		Host.Frames(30);
		Assert.InRange(int.Parse(menu.coinsLabel.text), 1, 599);
		Host.Frames(40);
		Assert.Equal("600", menu.coinsLabel.text);
		menu.storeOpened();
		Assert.True(menu.storeCloseIcon.activeSelf && menu.centerBG.activeSelf);
		menu.storeClosed();
		Assert.True(menu.storeOpenIcon.activeSelf && !menu.storeCloseIcon.activeSelf && !menu.centerBG.activeSelf);
		LoadingController.display();
		Assert.True(LoadingController.instance.container.activeSelf);
	}

	[Fact]
	public void TheGarageCameraOrbitsOnDragZoomsOnPinchAndMovesToTheTires() {
		Host.Load("mainmenu");
		var camera = GarageCameraController.instance;
		// Holding the mouse at x 60 for ten frames drags the camera's yaw into the range 0.5 to 90
		// degrees.
		Input.mouseButtonHeld = true;
		Input.mousePosition = new Vector3(60, 0, 0);
		Host.Frames(10);
		Input.mouseButtonHeld = false;
		Assert.InRange(camera.transform.eulerAngles.y, 0.5f, 90);
		// The two touches move from 200 units apart to 100, a pinch that the test expects to give
		// a target distance of 6.
		Input.touches = new[] { new Touch { position = new Vector2(100, 0) }, new Touch { position = new Vector2(300, 0) } };
		Host.Frames(1);
		Input.touches = new[] { new Touch { position = new Vector2(150, 0) }, new Touch { position = new Vector2(250, 0) } };
		Host.Frames(1);
		Assert.Equal(6, camera.targetDistance, 3);
		Input.touches = new Touch[0];
		camera.setCameraType(CameraType.TIRE);
		// Forty frames let the camera settle on the tire view's fixed angles.
		Host.Frames(40);
		Assert.Equal(new Vector3(10, 180, 0), camera.transform.eulerAngles);
	}

	[Fact]
	public void PictureModeSharesAPngThroughTheAndroidIntent() {
		Host.Load("mainmenu");
		var share = ShareController.instance;
		share.buttonPictureClicked();
		Assert.True(ShareController.isOpen && !GarageController.instance.containerGO.activeSelf);
		// Without the persistent folder the first share cannot write its picture. The test still
		// expects the processing flag to be cleared and every hidden object to be shown again.
		Directory.Delete(Application.persistentDataPath);
		share.buttonPictureShareClicked();
		Host.Frames(1);
		Assert.True(!share.isProcessingScreenshot && share.hideObjects.All(go => go.activeSelf));
		Directory.CreateDirectory(Application.persistentDataPath);
		AndroidJavaObject.calls.Clear();
		share.buttonPictureShareClicked();
		Host.Frames(1);
		// With the folder back, exactly one PNG must exist, it must start with the expected header
		// bytes, and an Android intent must be started to share it.
		var png = File.ReadAllBytes(Directory.GetFiles(Application.persistentDataPath, "*.png").Single());
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		Assert.Contains(AndroidJavaObject.calls, call => call.EndsWith("startActivity(android.content.Intent)"));
		share.buttonPictureCloseClicked();
		Assert.True(!ShareController.isOpen && GarageController.instance.containerGO.activeSelf);
	}

	[Fact]
	public void TheFreeCarPopupShowsTheCarsPictureUntilClosed() {
		Host.Load("mainmenu");
		FreeCarPopupController.display("car1", 3);
		Host.Frames(1);
		var popup = FreeCarPopupController.instance;
		Assert.True(popup.container.activeSelf);
		Assert.Same(Resources.Load("Car Pictures/car1"), popup.carTexture.texture);
		Host.Click("FreeCarPopup/container/close");
		Assert.False(popup.container.activeSelf);
	}

	[Fact]
	public void TheTicketRewardGivesATicketThenWaitsOutItsCooldown() {
		Host.Load("mainmenu");
		// A cooldown that ended a second ago makes the button usable at the next frame. Claiming a
		// ticket starts a new cooldown, which is shown as a timer.
		ShowAdReward.SetRewardCooldownTime(DateTime.Now.AddSeconds(-1));
		Host.Frames(1);
		var button = GameObject.Find("TicketReward").GetComponent<Button>();
		Assert.True(button.interactable);
		Host.Click("TicketReward");
		Host.Frames(1);
		Assert.Equal(1, DataController.instance.tickets);
		Assert.False(button.interactable);
		Assert.StartsWith("00:", GameObject.Find("timekeeping").GetComponent<Text>().text);
	}

	[Fact]
	public void TheTicketRewardIsGivenThreeTimesADayAndNeedsANetwork() {
		Host.Load("mainmenu");
		var reward = Host.Find<ShowAdReward>();
		// With no network the ad is not shown and no ticket is given.
		Application.internetReachability = NetworkReachability.NotReachable;
		reward.ShowAd();
		Assert.Equal(0, DataController.instance.tickets);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Four attempts with a network give only three tickets, because the fourth is refused. The
		// next free date then moves to tomorrow.
		for (int i = 0; i < 4; i++) {
			reward.ShowAd();
			Host.Frames(1);
		}
		Assert.Equal(3, DataController.instance.tickets);
		Assert.Equal(DateTime.Now.Date.AddDays(1), DataController.instance.nextfreeDate.Date);
	}

	[Fact]
	public void CarDataTellsUpgradedStatsPurchaseAndChosenItems() {
		Host.Load("mainmenu");
		var car = ApplicationController.getCarWithModel("car1");
		Assert.True(ApplicationController.getCarWithModel("car0").isPurchased);
		Assert.False(car.isPurchased);
		car.isPurchased = true;
		car.increaseAccelerationUpgradeLevel();
		car.increaseHandlingUpgradeLevel();
		car.lastSelectedDecal = car.availableDecals[1];
		car.lastSelectedTire = car.availableTires[1];
		Assert.True(car.isPurchased);
		// One step each of acceleration and handling gives 23 and 37.5, while max speed, which is
		// not upgraded, stays at 150.
		Assert.Equal((23f, 37.5f, 150f), (car.upgradedAcceleration, car.upgradedHandling, car.upgradedMaxSpeed));
		Assert.Equal(("1", "1", 0), (car.lastSelectedDecal.folder, car.lastSelectedTire.folder, car.lastSelectedColor.index));
	}

	[Fact]
	public void CarDataUpgradePricesFollowEachStatsOwnLevel() {
		Host.Load("mainmenu");
		var car = ApplicationController.getCarWithModel("car1");
		car.increaseBrakingUpgradeLevel();
		car.increaseBrakingUpgradeLevel();
		car.increaseMaxSpeedUpgradeLevel();
		// Each price rises by 2000 per level of its own stat only. Braking at level 2 costs 7000,
		// max speed at level 1 costs 5000, and the two untouched stats stay at 3000.
		Assert.Equal((3000, 7000, 3000, 5000), (car.upgradeAccelerationPrice, car.upgradeBrakingPrice, car.upgradeHandlingPrice, car.upgradeMaxSpeedPrice));
	}
}

/*
 * Drives the level-selection menu: a level click runs a coroutine that may download a streamed
 * scene bundle or buy the level with coins, then stores the choice in ApplicationController and
 * opens mode select. Start merges saved unlocks into the inspector-set levels, restores the saved
 * climate and paid-panel state, and fills three lock-panel prices. PayLevel keeps paid panels as a
 * sum of 1, 2 and 4 in the GAMELEVELNOW preference, which InitLevel turns back into lock overlays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuController : MonoBehaviour
{
	public GameObject containerGO;
	public Material desaturatedLevelMaterial;
	public LevelData[] levels;
	private static LevelMenuController _instance;
	public Transform LevelPanelList;

	public void buttonBackClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		hide();
		GarageController.instance.display();
	}

	public void buttonLevelClicked(string levelName)
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		LevelData levelFromID = this.levelFromID(levelName);
		base.StartCoroutine(this.buttonLevelClickedRoutine(levelFromID));
	}

	/// <summary>
	/// Every path except a failed download ends by selecting the level and opening mode select; the
	/// error path exits early so the player stays on this menu.
	/// </summary>
	private IEnumerator buttonLevelClickedRoutine(LevelData level)
	{
		if (level.isReleased)
		{
			if (level.isUnlocked)
			{
				// Downloads only when the scene is streamed, not yet loadable and no downloader
				// exists; a successful downloader stays on the level, so later clicks skip this
				// block.
				if (level.streamed && level.downloader == null && !Application.CanStreamedLevelBeLoaded(level.id))
				{
					// Passing version 1 lets a bundle already cached under that version load from
					// disk instead of the network.
					level.downloader = WWW.LoadFromCacheOrDownload(this.levelDownloadUrl(level.id), 1);
					yield return level.downloader;
					if (level.downloader.error == null)
					{
						AssetBundle levelBundle = level.downloader.assetBundle;
						level.isDownloaded = true;
						this.updateLevelPreviews();
					}
					else
					{
						PopupController.display("ScriptLocalization.error", "ScriptLocalization.leveldownloaderror" + level.downloader.error);
						PopupController.addButton("ScriptLocalization.ok", null, PopupButtonColor.GRAY);
						// Disposing and clearing the downloader lets the next click start a fresh
						// download.
						level.downloader.Dispose();
						level.downloader = null;
						this.updateLevelPreviews();
						yield return null;
						yield break;
					}
				}
			}
			else if (DataController.instance.coins >= level.price)
			{
				// The >= check lets exact coins buy the level, e.g. 500 coins pay a price of 500
				// and leave 0.
				DataController.instance.removeCoins(level.price);
				DataController.instance.unlockLevel(level.id);
				level.isUnlocked = true;
				this.updateLevelPreviews();
				MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
			}
		}
		ApplicationController.selectedLevel = level.id;
		hide();
		ModeSelectController.instance.display();
		yield return null;
	}

	public void display()
	{
		MenuController.menuState = MenuState.LEVELSELECT;
		containerGO.SetActive(true);
		SharedMenusController.instance.signInActive = true;
		SharedMenusController.instance.displayCenterBG();
	}

	public void hide()
	{
		containerGO.SetActive(false);
		SharedMenusController.instance.hideCenterBG();
	}

	public string levelDownloadUrl(string levelID)
	{
		return "https://bundles.example/bundle/scene/%1.unity3D".Replace("%1", levelID);
	}

	/// <summary>
	/// Linear scan returning the first level with a matching id; duplicate ids resolve to the
	/// earliest entry and no match returns null.
	/// </summary>
	public LevelData levelFromID(string levelID)
	{
		foreach (LevelData levelData in this.levels)
		{
			if (levelData.id == levelID)
			{
				return levelData;
			}
		}
		return null;
	}

	private void Start()
	{
		foreach (LevelData level in levels)
		{
			// OR-ing keeps a level unlocked if either the inspector or the saved data marks it, so
			// saved data never relocks it here.
			level.isUnlocked |= DataController.instance.isLevelUnlocked(level.id);
		}
		this.initClimate();
		this.resetLevelPanel();
		for (int i = 1; i < 4; i++)
		{
			// Panel i shows price slot i-1: lockInfo1..3 read Game_levelprices_order[0..2], the
			// same slots PayLevel charges for ids 1, 2 and 4.
			containerGO.transform.Find("center/Panel/lockInfo" + i.ToString() + "/price").GetComponent<Text>().text = GameDataCenterNewOrder.Instance.Game_levelprices_order[i -1].PayPrices.ToString();
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each level shows the second Name and Background entry; the snow level skips lock and
	/// download widgets. States are tested in order unreleased, locked, not downloaded, ready.
	/// </summary>
	private void updateLevelPreviews()
	{
		foreach (LevelData levelData in this.levels)
		{
			levelData.titlename.text = levelData.Name[1];
			levelData.BG.overrideSprite = levelData.Background[1];
			if (!levelData.id.Equals("snow"))
			{
				if (!levelData.isReleased)
				{
					levelData.developmentInfo.SetActive(true);
				}
				else if (!levelData.isUnlocked)
				{
					// N0 prints a grouped integer without decimals, e.g. 12500 becomes "12,500"
					// under comma grouping.
					levelData.priceText.text = levelData.price.ToString("N0");
					levelData.lockIcon.SetActive(true);
					levelData.lockInfo.SetActive(true);
				}
				else if (!levelData.isDownloaded)
				{
					levelData.lockIcon.SetActive(false);
					levelData.lockInfo.SetActive(false);
					levelData.downloadIcon.SetActive(true);
					levelData.downloadLabel.gameObject.SetActive(true);
					levelData.downloadLabel.text = "ScriptLocalization.download";
					levelData.downloadProgress.gameObject.SetActive(true);
				}
				else
				{
					levelData.downloadIcon.SetActive(false);
					levelData.downloadProgress.gameObject.SetActive(false);
					levelData.downloadLabel.gameObject.SetActive(false);
					levelData.lockIcon.SetActive(false);
					levelData.lockInfo.SetActive(false);
				}
			}
		}
	}
	public static LevelMenuController instance
	{
		get
		{
			if (LevelMenuController._instance == null)
			{
				LevelMenuController._instance = UnityEngine.Object.FindObjectOfType<LevelMenuController>();
			}
			return LevelMenuController._instance;
		}
	}

	private void resetLevelPanel()
	{
		LevelPanelList.GetComponent<GridAndLoop>().maxIndex = 3;
	}

	public void ClimateClick(int climate)
	{
		// The value is saved even outside 0..2; such a value clears every mark and leaves
		// selectedClimate unchanged.
		SetClimate(climate);
		hideClimateChoices();
		if (climate == 0)
		{
			containerGO.transform.Find("weather/sun/choose").gameObject.SetActive(true);
			ApplicationController.selectedClimate = "sun";
		}
		else if (climate == 1)
		{
			containerGO.transform.Find("weather/rain/choose").gameObject.SetActive(true);
			ApplicationController.selectedClimate = "rain";
		}
		else if (climate == 2)
		{
			containerGO.transform.Find("weather/snow/choose").gameObject.SetActive(true);
			ApplicationController.selectedClimate = "snow";
		}
	}

	private void hideClimateChoices()
	{
		containerGO.transform.Find("weather/sun/choose").gameObject.SetActive(false);
		containerGO.transform.Find("weather/rain/choose").gameObject.SetActive(false);
		containerGO.transform.Find("weather/snow/choose").gameObject.SetActive(false);
	}

	private void SetClimate(int climate)
	{
		PlayerPrefs.SetInt("GAMECLIMATE", climate);
	}

	private void initClimate()
	{
		// Without a saved choice sun is shown but not saved; a saved choice is replayed through
		// ClimateClick, which rewrites the same value.
		if (!PlayerPrefs.HasKey("GAMECLIMATE"))
		{
			ApplicationController.selectedClimate = "sun";
			containerGO.transform.Find("weather/sun/choose").gameObject.SetActive(true);
		}
		else
		{
			this.ClimateClick(PlayerPrefs.GetInt("GAMECLIMATE"));
		}
		InitLevel();
	}

	/// <summary>
	/// Only ids 1, 2 and 4 are handled, charging price slots 0, 1 and 2; other ids do nothing, and
	/// too few coins shows a toast.
	/// </summary>
	public void PayLevel(int levelid)
	{
		if (levelid == 1)
		{
			if (DataController.instance.coins >= GameDataCenterNewOrder.Instance.Game_levelprices_order[0].PayPrices)
			{
				DataController.instance.removeCoins(GameDataCenterNewOrder.Instance.Game_levelprices_order[0].PayPrices);
				MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
				PayLevelSuccess(levelid);
			}
			else
			{
				RiseSdk.Instance.Toast("NO GOLD");
			}
		}
		else if (levelid == 2)
		{
			if (DataController.instance.coins >= GameDataCenterNewOrder.Instance.Game_levelprices_order[1].PayPrices)
			{
				DataController.instance.removeCoins(GameDataCenterNewOrder.Instance.Game_levelprices_order[1].PayPrices);
				MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
				PayLevelSuccess(levelid);
			}
			else
			{
				RiseSdk.Instance.Toast("NO GOLD");
			}
		}
		else if (levelid == 4)
		{
			if (DataController.instance.coins >= GameDataCenterNewOrder.Instance.Game_levelprices_order[2].PayPrices)
			{
				DataController.instance.removeCoins(GameDataCenterNewOrder.Instance.Game_levelprices_order[2].PayPrices);
				MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
				PayLevelSuccess(levelid);
			}
			else
			{
				RiseSdk.Instance.Toast("NO GOLD");
			}
		}
	}

	/// <summary>
	/// Paid panels accumulate as a sum: buying 1 then 4 stores 1, then 1+4 = 5.
	/// </summary>
	private void PayLevelSuccess(int levelid)
	{
		if (!PlayerPrefs.HasKey("GAMELEVELNOW"))
		{
			SetLevel(levelid);
		}
		else
		{
			SetLevel(levelid+PlayerPrefs.GetInt("GAMELEVELNOW"));
		}
		this.InitLevel();
	}

	private void SetLevel(int levelid)
	{
		PlayerPrefs.SetInt("GAMELEVELNOW", levelid);
	}

	/// <summary>
	/// Hides all three overlays, then re-shows those for unpaid panels, with 1, 2 and 4 mapping to
	/// lockInfo1, 2 and 3. E.g. 5 (1 and 4 paid) shows only lockInfo2; 7 shows none. Without the
	/// key, overlays keep their scene state.
	/// </summary>
	private void InitLevel()
	{
		if (PlayerPrefs.HasKey("GAMELEVELNOW"))
		{
			for (int i = 1; i < 4; i++)
			{
				containerGO.transform.Find("center/Panel/lockInfo" + i.ToString()).gameObject.SetActive(false);
			}
			if (PlayerPrefs.GetInt("GAMELEVELNOW") == 6)
			{
				//lock 1
				containerGO.transform.Find("center/Panel/lockInfo1").gameObject.SetActive(true);
			}
			else if(PlayerPrefs.GetInt("GAMELEVELNOW") == 5)
			{
				containerGO.transform.Find("center/Panel/lockInfo2").gameObject.SetActive(true);
			}
			else if(PlayerPrefs.GetInt("GAMELEVELNOW") == 4)
			{
				containerGO.transform.Find("center/Panel/lockInfo2").gameObject.SetActive(true);
				containerGO.transform.Find("center/Panel/lockInfo1").gameObject.SetActive(true);
			}
			else if (PlayerPrefs.GetInt("GAMELEVELNOW") == 3)
			{
				containerGO.transform.Find("center/Panel/lockInfo3").gameObject.SetActive(true);
			}
			else if (PlayerPrefs.GetInt("GAMELEVELNOW") == 2)
			{
				containerGO.transform.Find("center/Panel/lockInfo1").gameObject.SetActive(true);
				containerGO.transform.Find("center/Panel/lockInfo3").gameObject.SetActive(true);
			} else if(PlayerPrefs.GetInt("GAMELEVELNOW") == 1)
			{
				containerGO.transform.Find("center/Panel/lockInfo2").gameObject.SetActive(true);
				containerGO.transform.Find("center/Panel/lockInfo3").gameObject.SetActive(true);
			}
		}
	}
}

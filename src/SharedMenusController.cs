/*
 * Runs the shared top menu. It shows a coin counter that animates whenever
 * DataController.coinsChanged fires, and it switches the container, the center and mini-game
 * backgrounds and the store open and close icons. oldCoins holds the last value shown, and each
 * animation starts from it. Event handlers are attached only while the object is enabled, and
 * other code reaches the menu through a lazily found singleton.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class SharedMenusController : MonoBehaviour {
	public Text coinsLabel;
	public GameObject signinButtonGO;
	public GameObject userInfoGO;
	public Text usernameLabel;
	public RawImage userPicture;
	public GameObject topMenu;
	public GameObject centerBG;
    public GameObject miniGameBG;
    public GameObject signInContainer;
	public GameObject storeOpenIcon;
	public GameObject storeCloseIcon;
	public GameObject containerGO;
	public ParticleSystem coinParticles;
	
	private static SharedMenusController _instance;
	/// <summary>
	/// Stays at -1 until Start seeds it with the real coin count, so a change before Start would
	/// animate up from -1.
	/// </summary>
	private int oldCoins = -1;
	/// <summary>
	/// Reset to 1 at the end of each animation, so a caller can lengthen a single animation by
	/// setting it before the coins change.
	/// </summary>
	public static float coinChangeAnimationDuration = 1.0f;

    public static SharedMenusController instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<SharedMenusController>();

            return _instance;
        }
    }
	
	public void buttonSigninClicked () {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        LoadingController.display();
	}
	
	public void buttonStoreClicked () {
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
	}
	
	public void display ()
    {
		containerGO.SetActive(true);
	}

    public void displayCenterBG ()
    {
        centerBG.SetActive(true);
    }
    public void displayMiniGameBG()
    {
        miniGameBG.SetActive(true);
    }


    public void hide ()
    {
		containerGO.SetActive(false);
	}

    public void hideCenterBG ()
    {
        centerBG.SetActive(false);
    }
    public void hideMiniGameBG()
    {
        miniGameBG.SetActive(false);
    }


	void OnDisable () {
		// Pairs with OnEnable, so a disabled menu gets no callbacks; new delegates for the same
		// method and target remove the earlier ones.
		DataController.coinsChanged -= new DataController.coinChangedDelegate(updateCoins);
		ApplicationController.googleProfileChanged -= new ApplicationController.googleProfileChangedDelegate(updateGoogleProfile);
	}
	
	void OnEnable () {
		DataController.coinsChanged += new DataController.coinChangedDelegate(updateCoins);
		ApplicationController.googleProfileChanged += new ApplicationController.googleProfileChangedDelegate(updateGoogleProfile);
		updateGoogleProfile();
	}

    /// <summary>
    /// Adds 300 through the DataController.coins setter.
    /// </summary>
    private void getfreeCoin_GP()
    {
        DataController.instance.coins += 300;
        
    }

	/// <summary>
	/// Static entry point through instance, which throws if no active menu exists.
	/// </summary>
	public static void playCoinParticles () {
		instance.coinParticles.Play();
	}
	
	void Start () {
		oldCoins       = DataController.instance.coins;
		coinsLabel.text = oldCoins.ToString();
	}
	
	public void storeClosed ()
    {
        hideCenterBG();
        storeOpenIcon.SetActive(true);
		storeCloseIcon.SetActive(false);

	}
	
	public void storeOpened ()
    {
        displayCenterBG();
        storeCloseIcon.SetActive(true);
		storeOpenIcon.SetActive(false);
		// Setting this property shows the sign-in container.
		signInActive = true;
	}

    /// <summary>
    /// Write-only; the null check lets scenes leave the sign-in container unset.
    /// </summary>
    public bool signInActive
    {
        set {
            if(signInContainer != null)
            {
                signInContainer.SetActive(value);
            }
            
        }
    }

    /// <summary>
    /// Each change starts its own coroutine, so overlapping changes leave more than one animation
    /// writing the label at the same time.
    /// </summary>
    void updateCoins () {
		StartCoroutine(updateCoinsAnimation());
	}
	
	/// <summary>
	/// Counts the label from oldCoins to the current coins over coinChangeAnimationDuration
	/// seconds. From 100 to 400 over 1 s, at 0.5 s lerpPoint is 0.5 and the label shows 250. The
	/// colour goes from old to new in the first half of each second and back in the second half.
	/// </summary>
	IEnumerator updateCoinsAnimation () {
		float startTime = Time.time;
		int newCoins = DataController.instance.coins;
	        Color color=new Color(1.0f,1.0f,1.0f);
		coinsLabel.color = color;
		Color oldColor = color;
		Color newColor = color;
		if(oldCoins <= newCoins) {
			newColor = new Color(1.0f, 1.0f, 1.0f);
		} else {
			newColor = new Color(1.0f, 1.0f, 1.0f);
		}
		while(Time.time < startTime+coinChangeAnimationDuration) {
			
			float lerpPoint = (Time.time - startTime)/coinChangeAnimationDuration;
			float colorLerpPoint = (Time.time - startTime) % 1.0f;
			if(colorLerpPoint < 0.5f) {
				coinsLabel.color = Color.Lerp(oldColor, newColor, colorLerpPoint * 2.0f);
			} else {
				coinsLabel.color = Color.Lerp(newColor, oldColor, (colorLerpPoint - 0.5f) * 2.0f);
			}
			
			// Casting to int truncates, so 249.9 shows as 249.
			coinsLabel.text = ((int)Mathf.Lerp(oldCoins, newCoins, lerpPoint)).ToString();

			yield return new WaitForEndOfFrame();
		}
		
		// The loop ends before lerpPoint reaches 1, so the exact total is set here and then stored
		// as the new start value.
		coinsLabel.text = newCoins.ToString();
		coinsLabel.color = oldColor;
		oldCoins = newCoins;
		coinChangeAnimationDuration = 1.0f;
	}
	
	void updateGoogleProfile () {
    }
	
	
	/// <summary>
	/// Yields once and does nothing else.
	/// </summary>
	IEnumerator updatePicture () {
		yield return null;
	}
}

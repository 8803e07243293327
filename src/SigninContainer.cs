/*
 * Holds references for sign-in UI and, while enabled, subscribes an empty profile handler to
 * ApplicationController.googleProfileChanged; the click handler and the picture coroutine do
 * nothing beyond yielding once.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class SigninContainer : MonoBehaviour {
	public GameObject signinButtonGO;
	public GameObject userInfoGO;
	public Text usernameLabel;
	public RawImage userPicture;
	
	public void buttonSigninClicked () {
	}
	
	void OnDisable () {
		ApplicationController.googleProfileChanged -= new ApplicationController.googleProfileChangedDelegate(updateGoogleProfile);
	}
	
	void OnEnable () {
		ApplicationController.googleProfileChanged += new ApplicationController.googleProfileChangedDelegate(updateGoogleProfile);
		updateGoogleProfile();
	}
	
	void updateGoogleProfile () {
    }

	IEnumerator updatePicture () {
        yield return null;
    }
}

/*
 * Provides a picture mode that saves the current screen and hands it to Android's share flow. The
 * picture buttons swap between the garage and shared menus and this container, and the static
 * isOpen records which one is showing. shareScreenshot swaps two object lists, waits for the frame
 * to render, reads the screen into a PNG in the persistent data folder, and sends it in an
 * ACTION_SEND intent through Unity's Java bridge. A finally block restores visibility and clears
 * isProcessingScreenshot, the flag that blocks overlapping captures.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.IO;

public class ShareController : MonoBehaviour {
	public GameObject containerGO;
	public GameObject[] hideObjects;
	public GameObject[] displayObjects;
	public Text text;
	public bool isProcessingScreenshot;
	
	private static ShareController _instance;
	
	public static ShareController instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<ShareController>();
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Static, so the value is shared across instances.
	/// </summary>
	public static bool isOpen;
	
	public void buttonPictureClicked ()
    {
		containerGO.SetActive(true);
		GarageController.instance.containerGO.SetActive(false);
		SharedMenusController.instance.hide();
		isOpen = true;
	}
	
	public void buttonPictureCloseClicked ()
    {
		containerGO.SetActive(false);
		GarageController.instance.containerGO.SetActive(true);
		SharedMenusController.instance.display();
		isOpen = false;
	}
	
	public void buttonPictureShareClicked ()
    {
		if(!isProcessingScreenshot)
        {
			StartCoroutine(shareScreenshot());
		}
	}
	
	public IEnumerator shareScreenshot ()
    {
		isProcessingScreenshot = true;
		
		foreach(GameObject go in displayObjects)
        {
			go.SetActive(true);
		}

		foreach(GameObject go in hideObjects)
        {
			go.SetActive(false);
		}
		
		// ReadPixels copies what has been rendered, so the swapped objects must be drawn first;
		// waiting for the end of the frame ensures this.
		yield return new WaitForEndOfFrame();

		try
        {
            // RGB24 drops alpha. The texture is destroyed right after encoding, so only the PNG
            // bytes remain in memory.
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();
        
            byte[] dataToSave = screenTexture.EncodeToPNG();
            Destroy(screenTexture);
        
            // The name is precise to the second, so two shares within the same second write to the
            // same file.
            string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
            File.WriteAllBytes(destination, dataToSave);
        
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", new object[1] { intentClass.GetStatic<string>("ACTION_SEND") });
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", new object[1] { "file://" + destination });

			intentObject.Call<AndroidJavaObject>("putExtra", new object[2] { intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject });

			intentObject.Call<AndroidJavaObject>("putExtra", new object[2] { intentClass.GetStatic<string>("EXTRA_SUBJECT"), "http://share.example/game"});
            intentObject.Call<AndroidJavaObject>("putExtra", new object[2] { intentClass.GetStatic<string>("EXTRA_TEXT"), "http://share.example/game"});
            intentObject.Call<AndroidJavaObject>("setType", new object[1] { "image/png" });
        
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", new object[1] { intentObject });
		}
		finally
        {
			// Runs even if any bridge call throws, so the flag and visibility are always restored;
			// an exception still leaves the coroutine, so text is enabled only after a share that
			// did not throw.
			isProcessingScreenshot = false;

			foreach(GameObject go in displayObjects)
            {
				go.SetActive(false);
			}

			foreach(GameObject go in hideObjects)
            {
				go.SetActive(true);
			}
		}
		
		text.enabled = true;
	}
}

/*
 * Shows a popup for a car model, with its picture loaded from Resources under "Car Pictures/" plus
 * the model name, and plays the popup sound. A coroutine on the lazily found instance holds the
 * display until the end of the frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FreeCarPopupController : MonoBehaviour {
	public Text messageLabel;
	public RawImage carTexture;
	public GameObject container;

	static FreeCarPopupController _instance;

	public void buttonCloseClicked() {
		hide();
	}

	public static void display(string carModel, int duration) {
		instance.StartCoroutine(instance.displayDelayed(carModel, duration));
	}

	public IEnumerator displayDelayed(string carModel, int duration) {
		yield return new WaitForEndOfFrame();
		instance.container.SetActive(true);
		instance.messageLabel.text = "freecardescription";
		instance.carTexture.texture = Resources.Load<Texture>("Car Pictures/" + carModel);
		MenuSoundController.instance.playFromPool(AudioType.UI_POPUP);

	}

	public static void hide() {
		instance.container.SetActive(false);
	}

	/// <summary>
	/// Looks up the scene's instance on first access and caches it; it is null if the scene has
	/// none.
	/// </summary>
	public static FreeCarPopupController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<FreeCarPopupController>();

			return _instance;
		}
	}
}

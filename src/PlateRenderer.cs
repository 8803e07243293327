/*
 * Draws the text of the car's number plate.
 */
using UnityEngine;

public class PlateRenderer : MonoBehaviour {
	public TextMesh plateText;

	static PlateRenderer _instance;

	public void changeText(string text) {
		plateText.text = text;
	}

	public static PlateRenderer instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<PlateRenderer>();

			return _instance;
		}
	}
}

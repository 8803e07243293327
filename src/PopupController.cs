/*
 * A message pop-up with a title, a message and up to as many buttons as it holds. display shows it
 * with no buttons; each addButton labels and shows the next one. A press runs the button's action,
 * if it has one, and closes the pop-up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupController : MonoBehaviour {
	public GameObject container;
	public Text titleLabel;
	public Text messageLabel;
	public Button[] buttons;
	public Color grayColor = Color.gray;
	public Color yellowColor = Color.yellow;

	int buttonCount;

	static PopupController _instance;

	public static void display(string title, string message) {
		instance.titleLabel.text = title;
		instance.messageLabel.text = message;
		instance.buttonCount = 0;
		foreach (Button button in instance.buttons)
			button.gameObject.SetActive(false);
		instance.container.SetActive(true);
		MenuSoundController.instance.playFromPool(AudioType.UI_POPUP);
	}

	public static void addButton(string label, UnityAction action, PopupButtonColor color) {
		Button button = instance.buttons[instance.buttonCount++];
		button.GetComponentsInChildren<Text>(true)[0].text = label;
		button.GetComponent<Image>().color = color == PopupButtonColor.YELLOW ? instance.yellowColor : instance.grayColor;
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => {
			if (action != null)
				action();
			instance.container.SetActive(false);
		});
		button.gameObject.SetActive(true);
	}

	public static PopupController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<PopupController>();

			return _instance;
		}
	}
}

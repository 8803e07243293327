/*
 * A two-state UI toggle that flips on pointer click and sends each change through a bool
 * UnityEvent. The isChecked setter acts only when the value differs, updating the visuals before
 * it calls listeners. It runs in edit mode and refreshes its visuals in OnValidate, so Inspector
 * edits to the backing field show at once without firing the event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Checkbox : MonoBehaviour, IPointerClickHandler {

	[SerializeField]
	private bool _isChecked;

	[System.Serializable]
	public class CheckBoxEvent : UnityEvent<bool> { }
	public CheckBoxEvent eventListener;

	public bool isChecked {
		get => _isChecked;
		set {
			if (_isChecked != value) {
				_isChecked = value;
				updateTogglePosition ();
				eventListener.Invoke(value);
			}
		}
	}

	public RectTransform toggleTransform;
	public bool isNewStyle = false;
	public RectTransform onTransform;
	public RectTransform offTransform;

	public void OnPointerClick(PointerEventData eventData) {
		isChecked = !isChecked;
	}

	void OnValidate() {
		updateTogglePosition ();
	}
	
	void Update () {
		
	}

	/// <summary>
	/// The new style swaps which of the on and off objects is active; the old style moves the knob
	/// to x = 18 when checked and -18 when not. Missing references leave the visuals unchanged.
	/// </summary>
	void updateTogglePosition () {
		if (isNewStyle == true) {
			if (onTransform == null || offTransform == null) {
				return;
			}
			if (isChecked == true) {
				onTransform.gameObject.SetActive(true);
				offTransform.gameObject.SetActive(false);
			} else {
				onTransform.gameObject.SetActive(false);
				offTransform.gameObject.SetActive(true);
			}
		} else if (toggleTransform != null) {
			if (toggleTransform == null) {
				return;
			}
			if (isChecked == true) {
				toggleTransform.localPosition = new Vector2 (18, 0f);
			} else {
				toggleTransform.localPosition = new Vector2 (-18, 0f);
			}
		}
	}
}

/*
 * Forwards a pointer click on this option to its parent select box, passing the option itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectBoxOption:MonoBehaviour, IPointerClickHandler {
	public SelectBox parentSelectBox;
	public string value;
	
	public void OnPointerClick (PointerEventData data) {
		parentSelectBox.optionSelected(this);
	}
}

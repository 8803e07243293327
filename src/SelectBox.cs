/*
 * A list of options: choosing one keeps its value and sends it through a string UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelectBox : MonoBehaviour {
	[System.Serializable]
	public class SelectBoxEvent : UnityEvent<string> { }
	public SelectBoxEvent eventListener;

	public string value;

	public void optionSelected(SelectBoxOption option) {
		value = option.value;
		eventListener.Invoke(value);
	}
}

/*
 * The garage screen. isScrollerDragging tells the garage camera to leave a drag to a scroller, and
 * bottomMenuExpanded tells listeners when the bottom menu opens or closes.
 */
using UnityEngine;

public class GarageController : MonoBehaviour {
	public delegate void bottomMenuExpandedHandler(bool isExpanded);
	public static event bottomMenuExpandedHandler bottomMenuExpanded;

	public GameObject containerGO;

	public static bool isScrollerDragging;

	static GarageController _instance;

	public void display() {
		MenuController.menuState = MenuState.CARSELECT;
		containerGO.SetActive(true);
	}

	public static GarageController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<GarageController>();

			return _instance;
		}
	}
}

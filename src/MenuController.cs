/*
 * Holds which menu screen is up. A game sets it to INGAME; the menu scene sets it back when it
 * starts.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public static MenuState menuState = MenuState.PLAYNOWSCREEN;

	void Awake() {
		if (menuState == MenuState.INGAME)
			menuState = MenuState.PLAYNOWSCREEN;
	}
}

/*
 * The online settings' holder that each scene carries; a game saves its high scores only when one
 * is there.
 */
using UnityEngine;

public class OnlineSettings : MonoBehaviour {
	static OnlineSettings _instance;

	public static OnlineSettings instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<OnlineSettings>();

			return _instance;
		}
	}
}

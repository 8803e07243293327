/*
 * The pause screen; isOpen while its container shows.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {
	public GameObject container;

	static PauseController _instance;

	/// <summary>
	/// Gives false, rather than throwing, when the scene has no PauseController. activeSelf reads
	/// only the container's own flag, so an inactive parent does not make this false.
	/// </summary>
	public static bool isOpen => instance != null && instance.container.activeSelf;

	public void display() {
		container.SetActive(true);
	}

	public void hide() {
		container.SetActive(false);
	}

	public static PauseController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<PauseController>();

			return _instance;
		}
	}
}

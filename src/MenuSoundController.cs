/*
 * Plays the game's sounds from a pool of audio sources, at the player's sound effects volume.
 * clips holds one clip for each AudioType, in the enum's order.
 */
using UnityEngine;

public class MenuSoundController : MonoBehaviour {
	public AudioClip[] clips;
	public AudioSource[] pool;

	int nextSource;

	static MenuSoundController _instance;

	public void playFromPool(AudioType type) {
		AudioSource source = pool[nextSource];
		nextSource = (nextSource + 1) % pool.Length;
		source.clip = clips[(int)type];
		source.volume = DataController.instance.sfxVolume;
		source.Play();
	}

	public static MenuSoundController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<MenuSoundController>();

			return _instance;
		}
	}
}

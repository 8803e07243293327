/*
 * The game scene's sounds: the pooled effects of MenuSoundController, plus the car's engine loop,
 * whose pitch follows the engine, and the brake loop. Slow motion lowers every pitch.
 */
using System.Collections;
using UnityEngine;

public class SoundController : MenuSoundController {
	public AudioClip[] engineClips;
	public AudioSource engineSource;
	public AudioSource brakeSource;
	public float slowMotionPitch = 0.5f;

	/// <summary>
	/// The slow-motion multiplier currently applied on top of the engine pitch that callers set: 1
	/// normally, slowMotionPitch in slow motion.
	/// </summary>
	float pitchFactor = 1;

	static SoundController _instance;

	public void setCarEngineSound(int engineSoundID) {
		engineSource.clip = engineClips[engineSoundID];
	}

	public void startCarEngineSound() {
		// Stops a fade that is still running, which would otherwise keep lowering the volume and
		// then Stop the engine just restarted. The coroutine is started by name so that this
		// string StopCoroutine can reach it.
		StopCoroutine("fadeOutEngine");
		engineSource.volume = DataController.instance.sfxVolume;
		engineSource.loop = true;
		engineSource.Play();
	}

	public void setCarEngineSoundPitch(float pitch) {
		engineSource.pitch = pitch * pitchFactor;
	}

	public void fadeOutCarEngineVolume() {
		StartCoroutine("fadeOutEngine");
	}

	IEnumerator fadeOutEngine() {
		while (engineSource.volume > 0) {
			engineSource.volume = Mathf.MoveTowards(engineSource.volume, 0, Time.deltaTime);
			yield return null;
		}
		engineSource.Stop();
	}

	public void startBrakeSound() {
		brakeSource.volume = DataController.instance.sfxVolume;
		brakeSource.loop = true;
		brakeSource.Play();
	}

	public void endBrakeSound() {
		brakeSource.Stop();
	}

	public void slowDownAudio() {
		setPitchFactor(slowMotionPitch);
	}

	public void endSlowDownAudio() {
		setPitchFactor(1);
	}

	void setPitchFactor(float factor) {
		// The old factor is divided out and the new one applied. For example, an engine pitch of
		// 1.2 at factor 1 becomes 1.2 * 0.5 / 1 = 0.6, and returning to 1 gives 0.6 * 1 / 0.5 =
		// 1.2. The brake and pooled sources are set to the factor itself.
		engineSource.pitch *= factor / pitchFactor;
		brakeSource.pitch = factor;
		foreach (AudioSource source in pool)
			source.pitch = factor;
		pitchFactor = factor;
	}

	public static new SoundController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<SoundController>();

			return _instance;
		}
	}
}

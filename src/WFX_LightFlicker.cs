/*
 * Toggles the Light on and off from a coroutine, holding each state for roughly time seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {
	private float timer;
	public float time = 0.05f;
	
	IEnumerator Flicker () 
	{
		while(true)
		{
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			// The do-while always waits at least one frame per toggle, even when time is zero.
			do
			{
				timer -= Time.deltaTime;
				yield return null;;
			}
			while(timer > 0);
			timer = time;
		}
	}

	// Use this for initialization
	void Start () {
		timer = time;
		StartCoroutine("Flicker");
	}
}

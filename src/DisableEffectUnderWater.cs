/*
 * Turns the Sun Shafts effect off while this trigger is inside a collider tagged TagThatDisables,
 * and turns it back on when it leaves.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DisableEffectUnderWater : MonoBehaviour {

	public SunShafts _SunShaftsEffect;
	public string TagThatDisables = "Water";
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == TagThatDisables) {
			_SunShaftsEffect.enabled = false;
		}
	}
	void OnTriggerExit (Collider other) {
		if(other.gameObject.tag == TagThatDisables) {
			_SunShaftsEffect.enabled = true;
		}
	}
}

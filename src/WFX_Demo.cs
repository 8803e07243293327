/*
 * The effects demo: holds the effect prefabs and spawns the chosen one.
 */
using UnityEngine;

public class WFX_Demo : MonoBehaviour {
	public GameObject[] ParticleExamples;
	public int exampleIndex;

	public GameObject spawnParticle() {
		GameObject particle = Instantiate(ParticleExamples[exampleIndex]);
		particle.SetActive(true);
		return particle;
	}
}

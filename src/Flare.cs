/*
 * Serializable bundle of transforms, materials and tuning values for one flare and its light
 * volume.
 */
using UnityEngine;

[System.Serializable]
public class Flare {
	public Transform container;
	public Transform flare;
	public Material flareMaterial;
	public Transform flareVolume;
	public Material flareVolumeMaterial;
	public bool isRed;

	public bool hasVolume = true;
	public bool hasFlare = true;
	public float flareScale = 1;
	public float flareAngle = 80;
	public float volumeAngle = 90;
	public float VolumeScale = 0.5f;
}

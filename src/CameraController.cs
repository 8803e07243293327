/*
 * The game camera: follows the player's car at the settings of the chosen camera mode (one for each
 * CameraMode, in the enum's order; offsetZ is negative, behind the car), shakes after a hit, and
 * gives the stretch of road in view (cameraNearLimit to cameraFarLimit) to the parts that stream
 * things onto it.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraSettings {
	public float offsetY;
	public float offsetZ;
	public float angleX;
}

public class CameraController : MonoBehaviour {
	public CameraSettings[] cameraSettings;
	public float viewDistance = 100;
	public float shakeDuration = 0.4f;

	[HideInInspector]
	public float cameraNearLimit;
	[HideInInspector]
	public float cameraFarLimit;

	float shakeAmount;
	float shakeEndTime;

	static CameraController _instance;

	public CameraSettings currentCameraSettings => cameraSettings[(int)DataController.instance.cameraMode];

	void LateUpdate() {
		if (CarController.instance == null)
			return;
		Vector3 carPosition = CarController.instance.transform.position;
		Vector3 shake = Vector3.zero;
		if (Time.time < shakeEndTime)
			shake = new Vector3(UnityEngine.Random.Range(-shakeAmount, shakeAmount), UnityEngine.Random.Range(-shakeAmount, shakeAmount), 0);
		transform.position = new Vector3(carPosition.x, currentCameraSettings.offsetY, carPosition.z + currentCameraSettings.offsetZ) + shake;
		transform.eulerAngles = new Vector3(currentCameraSettings.angleX, 0, 0);
		cameraNearLimit = transform.position.z;
		cameraFarLimit = cameraNearLimit + viewDistance;
	}

	public void resetCamera() {
		shakeEndTime = 0;
		LateUpdate();
	}

	/// <summary>The faster the car went, the harder the shake.</summary>
	public void shakeCamera(float speed) {
		shakeAmount = Mathf.Abs(speed) / 200;
		shakeEndTime = Time.time + shakeDuration;
	}

	public static CameraController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<CameraController>();

			return _instance;
		}
	}
}

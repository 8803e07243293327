/*
 * Spawns extra-time strips ahead of the camera by reusing a fixed pool. The front strip moves to a
 * random lane at the next spawn z, is resized, and goes to the back of the list. The next spawn
 * point is the strip's length plus a random gap of 100 to 500.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtraTimeController : MonoBehaviour {
	public List<ExtraTime> extraTimes;
	public float[] lanePositions;

	float nextExtraTimeStartingZ = 100;

	static ExtraTimeController _instance;

	void putExtraTimeAtZ(float startingZ, float length) {
		ExtraTime extraTime = extraTimes[0];
		extraTime.carController = CarController.instance;

		if (!extraTime.enabled)
			extraTime.enabled = true;

		extraTimes.RemoveAt(0);
		extraTimes.Add(extraTime);

		// Integer Random.Range(0,4) returns 0 to 3, so lanePositions needs at least four entries.
		extraTime.transform.position = new Vector3(lanePositions[Random.Range(0,4)], 0.02f, startingZ);
		extraTime.changeSize(length);
	}

	public void resetExtraTimes() {
		nextExtraTimeStartingZ = 100;
		foreach (ExtraTime extraTime in extraTimes) {
			extraTime.transform.position = new Vector3(0,0,-2000);
			extraTime.changeSize(extraTime.length);
		}
	}

	void Update() {
		if (CameraController.instance.cameraFarLimit + 10 > nextExtraTimeStartingZ) {
			float length = Random.Range(5f, 100f);
			putExtraTimeAtZ(nextExtraTimeStartingZ, length);
			nextExtraTimeStartingZ += length + Random.Range(100f, 500f); // distance between
		}
	}

	public static ExtraTimeController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<ExtraTimeController>();

			return _instance;
		}
	}
}

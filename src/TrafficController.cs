/*
 * Spawns AI cars ahead of the player in the lanes, from left to right in lanePositions; on a
 * two-way road the left half of the lanes drives towards the player. It removes the cars the camera
 * has left behind and reports each car the player passes close by, uncrashed, as a near pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficController : MonoBehaviour {
	public AIController[] aiPrefabs;
	public float[] lanePositions;
	public int maxAICount = 5;
	public float AISpawnInterval = 0.4f;
	public float spawnDistance = 60;
	public float minAISpeed = 30;
	public float maxAISpeed = 70;
	public float nearPassDistance = 4;

	List<AIController> activeAIs = new List<AIController>();
	HashSet<AIController> aisAhead = new HashSet<AIController>();
	float nextSpawnTime;

	static TrafficController _instance;

	void Update() {
		if (CarController.instance == null)
			return;
		Vector3 carPosition = CarController.instance.transform.position;
		foreach (AIController ai in activeAIs.ToArray()) {
			if (ai.aiTransform.position.z + ai.halfLength < CameraController.instance.cameraNearLimit) {
				activeAIs.Remove(ai);
				aisAhead.Remove(ai);
				Destroy(ai.gameObject);
			} else if (aisAhead.Contains(ai) && ai.aiTransform.position.z < carPosition.z) {
				aisAhead.Remove(ai);
				float direction = ai.aiTransform.position.x - carPosition.x;
				if (!ai.isCrashed && Mathf.Abs(direction) < nearPassDistance && GameController.gameStatus == GameStatus.INGAME)
					GameController.playerMadeNearPass(direction);
			}
		}
		if (Time.time >= nextSpawnTime && activeAIs.Count < maxAICount) {
			nextSpawnTime = Time.time + AISpawnInterval;
			spawn(Random.Range(0, lanePositions.Length), carPosition.z + spawnDistance);
		}
	}

	void spawn(int lane, float z) {
		foreach (AIController other in activeAIs) {
			if (Mathf.Abs(other.aiTransform.position.x - lanePositions[lane]) < 1 && Mathf.Abs(other.aiTransform.position.z - z) < 15)
				return;
		}
		AIController ai = Instantiate(aiPrefabs[Random.Range(0, aiPrefabs.Length)]);
		ai.isSameDirection = ApplicationController.laneType != LaneType.TWOLANES || lane >= lanePositions.Length / 2;
		if (ApplicationController.gameType == GameType.FREE_RIDE)
			ai.speed = Mathf.Lerp(minAISpeed, maxAISpeed, GameController.instance.freeModeSpeed);
		else
			ai.speed = Random.Range(minAISpeed, maxAISpeed);
		ai.transform.position = new Vector3(lanePositions[lane], 0, z);
		ai.transform.rotation = ai.isSameDirection ? Quaternion.identity : Quaternion.Euler(0, 180, 0);
		activeAIs.Add(ai);
		aisAhead.Add(ai);
	}

	public void resetTraffic() {
		foreach (AIController ai in activeAIs)
			Destroy(ai.gameObject);
		activeAIs.Clear();
		aisAhead.Clear();
		nextSpawnTime = 0;
	}

	public static TrafficController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<TrafficController>();

			return _instance;
		}
	}
}

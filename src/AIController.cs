/*
 * An AI car. It drives its lane at speed, towards the player when it is not isSameDirection, and
 * each frame checks its rect against the player's car. While they touch it tells the car the side
 * it touches on: FRONT when the AI car is ahead of the player, BACK when behind, LEFT or RIGHT when
 * beside. A crashed car slows to a stop, turning the way yRotation says.
 */
using UnityEngine;

public class AIController : MonoBehaviour {
	public float speed;
	public bool isSameDirection = true;
	public bool isCrashed;
	public float halfLength = 2.2f;
	public float halfWidth = 1;
	public float yRotation;
	public AudioType hornType = AudioType.SMALL_HORN;
	public Renderer stopsRenderer;
	public float speedFactor = .1f;

	[HideInInspector]
	public Transform aiTransform;

	bool isTouching;

	void Awake() {
		aiTransform = transform;
	}

	void Update() {
		if (isCrashed) {
			speed = Mathf.MoveTowards(speed, 0, 20 * Time.deltaTime);
			aiTransform.Rotate(new Vector3(0, yRotation * 45 * Time.deltaTime, 0), Space.World);
			aiTransform.position += new Vector3(yRotation * speed * speedFactor * 0.2f * Time.deltaTime, 0, 0);
		}
		aiTransform.position += new Vector3(0, 0, (isSameDirection ? 1 : -1) * speed * speedFactor * Time.deltaTime);

		CarController car = CarController.instance;
		if (car == null)
			return;
		Rect rect = new Rect(aiTransform.position.x - halfWidth, aiTransform.position.z - halfLength, halfWidth * 2, halfLength * 2);
		if (rect.Overlaps(car.rect)) {
			if (!isTouching) {
				isTouching = true;
				car.AIColliderEnter(sideTowards(car), this);
			} else {
				car.AIColliderStay(sideTowards(car), this);
			}
		} else if (isTouching) {
			isTouching = false;
			car.AIColliderExit();
		}
	}

	/// <summary>Beside when the rects overlap less across than along, else ahead or behind.</summary>
	CollisionType sideTowards(CarController car) {
		Vector3 offset = aiTransform.position - car.transform.position;
		float overlapX = halfWidth + car.halfWidth - Mathf.Abs(offset.x);
		float overlapZ = halfLength + car.halfLength - Mathf.Abs(offset.z);
		if (overlapX < overlapZ)
			return offset.x > 0 ? CollisionType.RIGHT : CollisionType.LEFT;
		return offset.z > 0 ? CollisionType.FRONT : CollisionType.BACK;
	}

	public void switchStops(bool isOn) {
		stopsRenderer.material.SetFloat("_On", isOn ? 1 : .5f);
	}

	public void enterDarkZone() {
		setProbeAnchor(LevelController.instance.darkZoneTransform);
	}

	public void enterLightZone() {
		setProbeAnchor(LevelController.instance.lightZoneTransform);
	}

	void setProbeAnchor(Transform zone) {
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
			renderer.probeAnchor = zone;
	}
}

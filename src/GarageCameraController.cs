/*
 * Orbits a camera around the target transform in the garage. LateUpdate turns mouse drags,
 * single-finger swipes and two-finger pinches into yaw, pitch and zoom velocity, damps that
 * velocity, and places the camera distance units behind the target along its rotation.
 * setCameraType clears the velocity and starts a 0.5-second coroutine with canMove off. The
 * coroutine moves the target, and for some views also the rotation and distance, then records the
 * new cameraType. Start must cache _transform before LateUpdate or any animation uses it.
 */
using System;
using System.Collections;
using UnityEngine;

public class GarageCameraController : MonoBehaviour
{
	public Transform target;

	public float zoomSpeed = 10f;

	public Vector3[] cameraOrbitPositions;

	/// <summary>
	/// x and y are yaw and pitch rates in degrees per second; z is a one-frame zoom step, cleared
	/// at the end of every LateUpdate.
	/// </summary>
	public Vector3 cursorVelocity;

	public Vector3 cursorSpeed;

	public float targetDistance;

	public float distance;

	public float minDistance;

	public float maxDistance;

	/// <summary>
	/// Finger spacing from the previous frame; 0 means there is no pinch baseline yet.
	/// </summary>
	public float _pinchDist;

	public Vector2 dampening;

	public bool canMove;

	public bool canAuto;

	public bool displayPlate;

	public bool displayTire;

	private Quaternion tireRotation;

	private Vector3 lastMousePos = Vector3.zero;

	private static GarageCameraController _instance;

	private Quaternion initialRotation;

	/// <summary>
	/// Set when an animation finishes; the garage animation reads it to decide whether to swing
	/// rotation and distance back.
	/// </summary>
	private CameraType cameraType;

	private Transform _transform;

	private Quaternion plateRotation;

	public static GarageCameraController instance
	{
		get
		{
			if (GarageCameraController._instance == null)
			{
				GarageCameraController._instance = UnityEngine.Object.FindObjectOfType<GarageCameraController>();
			}
			return GarageCameraController._instance;
		}
	}

	private void bottomMenuExpanded(bool isExpanded)
	{
	}

	private IEnumerator cameraAnimationForGarage()
	{
		this.canMove = false;
		float startDistance = this.distance;
		float endDistance = 5f;
		Quaternion targetRotation = Quaternion.Euler(new Vector3(12f, 220f, 0f));
		Quaternion startRotation = this._transform.rotation;
		Vector3 startPosition = this.target.localPosition;
		Vector3 endPosition = new Vector3(0f, 0.4f, 0f);
		float start = Time.time;
		while (Time.time < start + 0.5f)
		{
			float progress = (Time.time - start) / 0.5f;
			// Rotation and zoom are restored only when leaving the tire or plate view.
			// targetDistance is set to match, so the easing in LateUpdate does not pull the camera
			// back afterwards.
			if (this.cameraType == CameraType.TIRE || this.cameraType == CameraType.PLATE)
			{
				this.targetDistance = endDistance;
				this._transform.rotation = Quaternion.Lerp(startRotation, targetRotation, progress);
				this.distance = Mathf.Lerp(startDistance, endDistance, progress);
			}
			this.target.localPosition = Vector3.Lerp(startPosition, endPosition, progress);
			yield return new WaitForEndOfFrame();
		}
		this.cameraType = CameraType.GARAGE;
		this.canMove = true;
	}

	private IEnumerator cameraAnimationForPicker()
	{
		this.canMove = false;
		Vector3 startPosition = this.target.localPosition;
		Vector3 endPosition = new Vector3(0f, 0.3f, 0f);
		float start = Time.time;
		while (Time.time < start + 0.5f)
		{
			this.target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		this.canMove = true;
		this.cameraType = CameraType.PICKER;
	}

	/// <summary>
	/// canMove stays false after this animation, so drag, pinch and distance easing stay off until
	/// another animation turns it back on.
	/// </summary>
	private IEnumerator cameraAnimationForPlayNow()
	{
		this.canMove = false;
		float startDistance = this.distance;
		float endDistance = this.targetDistance = 2.48f;
		Quaternion targetRotation = Quaternion.Euler(new Vector3(2.33f, 327f, 0f));
		Quaternion startRotation = this._transform.rotation;
		Vector3 startPosition = this.target.localPosition;
		Vector3 endPosition = new Vector3(2.6f, 0.5f, 0.5f);
		float start = Time.time;
		while (Time.time < start + 0.5f)
		{
			float progress = (Time.time - start) / 0.5f;
			this._transform.rotation = Quaternion.Lerp(startRotation, targetRotation, progress);
			this.target.localPosition = Vector3.Lerp(startPosition, endPosition, progress);
			this.distance = Mathf.Lerp(startDistance, endDistance, progress);
			yield return new WaitForEndOfFrame();
		}
		this.cameraType = CameraType.PLAYNOW;
	}

	/// <summary>
	/// Only the rotation turns; distance and target position are kept.
	/// </summary>
	private IEnumerator cameraAnimationForTire()
	{
		this.canMove = false;
		Quaternion targetRotation = Quaternion.Euler(new Vector3(10f, 180f, 0f));
		Quaternion startRotation = this._transform.rotation;
		float start = Time.time;
		while (Time.time < start + 0.5f)
		{
			this._transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		this.canMove = true;
		this.cameraType = CameraType.TIRE;
	}

	private void LateUpdate()
	{
		if (this.canAuto)
		{
			// The slow spin of 3 degrees per second runs whether or not input is allowed.
			this._transform.Rotate(new Vector3(0f, Time.deltaTime * 3f, 0f), Space.World);
		}
		if (this.canMove)
		{
			// While the garage scroller is dragged, input is ignored, but existing velocity still
			// turns the camera.
			if (!GarageController.isScrollerDragging)
			{
				// Mouse drags count only when there are no touches, and use the pointer movement
				// since the last frame; vertical motion is negated for pitch.
				if (Input.touchCount == 0 && Input.GetMouseButton(0))
				{
					Vector3 mouseDelta = Input.mousePosition - this.lastMousePos;
					this.cursorVelocity.x += mouseDelta.x * this.cursorSpeed.x * 0.2f;
					this.cursorVelocity.y -= mouseDelta.y * this.cursorSpeed.y * 0.2f;
				}
				if (Input.touchCount == 1)
				{
					Vector2 touchDelta = Input.GetTouch(0).deltaPosition;
					this.cursorVelocity.x += touchDelta.x * this.cursorSpeed.x * 0.2f;
					this.cursorVelocity.y -= touchDelta.y * this.cursorSpeed.y * 0.2f;
				}
				// The first frame with two fingers only records their spacing; later frames zoom
				// by the change in spacing.
				if (Input.touchCount != 2)
				{
					this._pinchDist = 0f;
				}
				else
				{
					if (this._pinchDist == 0f)
					{
						this._pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
					}
					else
					{
						// Spreading the fingers shortens the distance: going from 300 to 340
						// pixels with a z speed of 1 gives (300 - 340) * 0.01 = -0.4.
						this.targetDistance += (this._pinchDist - Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) * 0.01f * this.cursorSpeed.z;
						this._pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
					}
					if (this.targetDistance < this.minDistance)
					{
						this.targetDistance = this.minDistance;
					}
					else if (this.targetDistance > this.maxDistance)
					{
						this.targetDistance = this.maxDistance;
					}
				}
			}
			this._transform.Rotate(new Vector3(0f, this.cursorVelocity.x * Time.deltaTime, 0f), Space.World);
			// Pitch is applied only if the result stays strictly between 10 and 60 degrees;
			// otherwise that frame's pitch step is dropped.
			if (this._transform.eulerAngles.x + this.cursorVelocity.y * Time.deltaTime < 60f)
			{
				if (this._transform.eulerAngles.x + this.cursorVelocity.y * Time.deltaTime > 10f)
				{
					this._transform.Rotate(new Vector3(this.cursorVelocity.y * Time.deltaTime, 0f, 0f), Space.Self);
				}
			}
			this.targetDistance = Mathf.Clamp(this.targetDistance + this.cursorVelocity.z, this.minDistance, this.maxDistance);
			// Distance eases toward targetDistance, covering the fraction deltaTime * zoomSpeed of
			// the gap each frame.
			this.distance = Mathf.Lerp(this.distance, this.targetDistance, Time.deltaTime * this.zoomSpeed);
		}
		this.cursorVelocity.x = Mathf.Lerp(this.cursorVelocity.x, 0f, Time.deltaTime * this.dampening.x);
		this.cursorVelocity.y = Mathf.Lerp(this.cursorVelocity.y, 0f, Time.deltaTime * this.dampening.y);
		// Position is rebuilt every frame from rotation, distance and target, so the animations
		// only need to change those.
		this._transform.position = this._transform.rotation * new Vector3(0f, 0f, -this.distance) + this.target.position;
		this.cursorVelocity.z = 0f;
		// Stored every frame, even without a press, so a new drag measures from last frame's
		// pointer position.
		this.lastMousePos = Input.mousePosition;
	}

	private void OnDisable()
	{
		// Removes the handlers added in OnEnable, so the static events hold no reference to a
		// disabled camera.
		GarageController.bottomMenuExpanded -= new GarageController.bottomMenuExpandedHandler(this.bottomMenuExpanded);
		DataController.qualityChanged -= new DataController.qualityChangedDelegate(this.qualityChanged);
	}

	private void OnEnable()
	{
		GarageController.bottomMenuExpanded += new GarageController.bottomMenuExpandedHandler(this.bottomMenuExpanded);
		DataController.qualityChanged += new DataController.qualityChangedDelegate(this.qualityChanged);
	}

	private void qualityChanged(int newQuality)
	{
	}

	public void setCameraType(CameraType newType)
	{
		// Leftover drag velocity is cleared so it does not keep turning the camera after the
		// animation; types without a case start nothing.
		this.cursorVelocity = Vector3.zero;
		switch (newType)
		{
			case CameraType.TIRE:
			{
				base.StartCoroutine(this.cameraAnimationForTire());
				break;
			}
			case CameraType.PLAYNOW:
			{
				base.StartCoroutine(this.cameraAnimationForPlayNow());
				break;
			}
			case CameraType.PICKER:
			{
				base.StartCoroutine(this.cameraAnimationForPicker());
				break;
			}
			case CameraType.GARAGE:
			{
				base.StartCoroutine(this.cameraAnimationForGarage());
				break;
			}
		}
	}

	private void Start()
	{
		this._transform = base.transform;
	}
}

/*
 * Spawns one flare for each GameStopFlare entry. While switched on, it keeps each flare in front
 * of its container and turned toward the main camera every frame. prepare must run first, because
 * toggle and Update use the flare transforms it fills in.
 */
using System;
using UnityEngine;

public class GameFlareController : MonoBehaviour
{
	public GameStopFlare[] flares;

	public GameObject flarePrefab;

	private bool _isOn;

	public void prepare()
	{
		for (int i = 0; i < this.flares.Length; i++)
		{
			GameObject obj = UnityEngine.Object.Instantiate<GameObject>(this.flarePrefab);
			this.flares[i].flare = obj.transform;
			obj.transform.parent = this.flares[i].container;
		}
	}

	public void toggle(bool isOn)
	{
		this._isOn = isOn;
		for (int i = 0; i < this.flares.Length; i++)
		{
			this.flares[i].flare.GetComponent<MeshRenderer>().enabled = isOn;
		}
	}

	private void Update()
	{
		if (!this._isOn)
		{
			return;
		}
		for (int i = 0; i < this.flares.Length; i++)
		{
			if (Camera.main == null)
			{
				continue;
			}
			Vector3 toCamera = Camera.main.transform.position - this.flares[i].container.position;
			// The flare sits 0.45 units from its container, on the line toward the camera,
			// whatever the camera's distance.
			this.flares[i].flare.position = this.flares[i].container.position + toCamera.normalized * 0.45f;
			Vector3 cameraAngles = Camera.main.transform.eulerAngles;
			this.flares[i].flare.eulerAngles = new Vector3(cameraAngles.x, cameraAngles.y, -cameraAngles.z);
		}
	}
}

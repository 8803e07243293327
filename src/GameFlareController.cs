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
			this.flares[i].flare.position = this.flares[i].container.position + toCamera.normalized * 0.45f;
			Transform flare = this.flares[i].flare;
			Vector3 eulerAngles = Camera.main.transform.eulerAngles;
			float x = eulerAngles.x;
			Vector3 eulerAnglesForY = Camera.main.transform.eulerAngles;
			float y = eulerAnglesForY.y;
			Vector3 eulerAnglesForZ = Camera.main.transform.eulerAngles;
			flare.eulerAngles = new Vector3(x, y, -eulerAnglesForZ.z);
		}
	}
}

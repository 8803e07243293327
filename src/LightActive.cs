/*
 * Activates the assigned light at wake only when the selected level is "citynight" and
 * GarageController.instance is null.
 */
using CnControls;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public class LightActive : MonoBehaviour
{
	public GameObject light;

	private void Awake()
	{
		if (ApplicationController.selectedLevel.Equals("citynight") && GarageController.instance == null)
		{
			light.SetActive(true);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}

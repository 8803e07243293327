/*
 * Shows or hides a loading overlay through static calls that toggle the container of a lazily
 * found scene instance, cached after the first successful lookup.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
	public GameObject container;
	private static LoadingController _instance;

	public static void display()
	{
		instance.container.SetActive(true);
	}

	public static void hide()
	{
		instance.container.SetActive(false);
	}

	public static LoadingController instance
	{
		get
		{
			if (LoadingController._instance == null)
			{
				LoadingController._instance = UnityEngine.Object.FindObjectOfType<LoadingController>();
			}
			return LoadingController._instance;
		}
	}
}

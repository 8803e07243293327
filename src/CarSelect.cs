/*
 * A scene singleton that holds the car prefabs, decal and tire textures and tire prefabs set in
 * the Inspector. Instance finds the component in the scene on first use and caches it; with none
 * present it returns null and searches again on the next call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CarSelect : MonoBehaviour {
	public static CarSelect _instance;

	public static CarSelect Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<CarSelect>();
			}
			return _instance;
		}
	}
	public GameObject[] CarPrefab;
	public Texture[] Decals;
	public Texture[] Decals_cartexture;
	public Texture[] Tires;
	public GameObject[] Tiers_Prefab;
	public List<GameObject> CarPrefabMainView = new List<GameObject>();

	void Start() {}
	
	void Update() {}
}

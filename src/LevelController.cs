/*
 * Builds an endless track from a pool of tile objects. usableTiles holds parked tiles, and
 * activeTiles holds placed tiles in z order. Each frame, Update appends tiles until currentZEnd is
 * 250 units past the car, then returns front tiles that lie behind both the car and the camera to
 * the pool. getNextTile repeats the last tile's type for a random count, then switches to one of
 * that tile's nextTileTypes. When the pool has no tile of a wanted type, an active tile is cloned
 * into it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class LevelController : MonoBehaviour
{
	public Texture2D lightmapTexture;

	public Texture2D skyboxTexture;

	public Color fogColor;

	public LightProbes lightprobes;

	public HSVSettings hsvSettings;

	public Transform lightZoneTransform;

	public Transform darkZoneTransform;

	public List<LevelTile> activeTiles;

	public List<LevelTile> usableTiles;

	private Transform _carTransform;

	private static LevelController _instance;

	private int currentRepeatCount;

	private int totalRepeatCount;

	private float currentZEnd = -20f;

	public static LevelController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<LevelController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Returns the colour unchanged.
	/// </summary>
	public Color adjustedColor(Color originalColor)
	{
		return originalColor;
	}

	private LevelTile getLastTile()
	{
		return activeTiles[activeTiles.Count - 1];
	}

	private LevelTile getNextTile()
	{
		// The first tile placed after a reset is whatever sits at the front of the pool, and the
		// repeat counters are not reset on this path.
		if (activeTiles.Count == 0)
		{
			return usableTiles[0];
		}
		LevelTile lastTile = getLastTile();
		if (currentRepeatCount < totalRepeatCount)
		{
			return getUsableTileWithType(lastTile.tileType);
		}
		LevelTile levelTile = getNextTilewithTypes(lastTile.nextTileTypes);
		if (levelTile == null)
		{
			levelTile = getUsableTileWithType(lastTile.tileType);
		}
		// Random.Range with ints excludes its upper bound, so the +1 makes maxRepeat reachable.
		// For example, minRepeat 1 and maxRepeat 3 give 1, 2 or 3.
		totalRepeatCount = Random.Range(levelTile.minRepeat, levelTile.maxRepeat + 1);
		currentRepeatCount = 0;
		return levelTile;
	}

	private LevelTile getNextTilewithTypes(int[] tileTypes)
	{
		for (int i = 0; i < tileTypes.Length; i++)
		{
			int tileType = tileTypes[i];
			// An in-place Fisher–Yates shuffle, so the order of the tile's own nextTileTypes array
			// changes on every call.
			int swapIndex = Random.Range(i, tileTypes.Length);
			tileTypes[i] = tileTypes[swapIndex];
			tileTypes[swapIndex] = tileType;
		}
		foreach (int tileType in tileTypes)
		{
			foreach (LevelTile usableTile in usableTiles)
			{
				if (usableTile.tileType == tileType)
				{
					return usableTile;
				}
			}
		}
		foreach (LevelTile activeTile in activeTiles)
		{
			foreach (int tileType in tileTypes)
			{
				if (activeTile.tileType != tileType)
				{
					continue;
				}
				GameObject tileCopy = Object.Instantiate(activeTile.gameObject);
				tileCopy.name = activeTile.name;
				tileCopy.transform.SetParent(base.transform, worldPositionStays: false);
				usableTiles.Add(tileCopy.GetComponent<LevelTile>());
				return tileCopy.GetComponent<LevelTile>();
			}
		}
		return null;
	}

	private LevelTile getUsableTileWithType(int tileType)
	{
		foreach (LevelTile usableTile in usableTiles)
		{
			if (usableTile.tileType == tileType)
			{
				return usableTile;
			}
		}
		foreach (LevelTile activeTile in activeTiles)
		{
			if (activeTile.tileType == tileType)
			{
				GameObject tileCopy = Object.Instantiate(activeTile.gameObject);
				tileCopy.name = activeTile.name;
				tileCopy.transform.SetParent(base.transform, worldPositionStays: false);
				usableTiles.Add(tileCopy.GetComponent<LevelTile>());
				return tileCopy.GetComponent<LevelTile>();
			}
		}
		return null;
	}

	private void prepareNewTile()
	{
		float tileZ = 0f;
		LevelTile levelTile = getNextTile();
		currentRepeatCount++;
		usableTiles.Remove(levelTile);
		if (activeTiles.Count > 0)
		{
			// The new tile starts where the previous tile ends: the previous start (currentZEnd)
			// plus its length. For example, a tile at -20 with length 40 puts the next one at 20.
			tileZ = activeTiles[activeTiles.Count - 1].tileLength + currentZEnd;
		}
		else
		{
			tileZ = -20f;
		}
		currentZEnd = tileZ;
		activeTiles.Add(levelTile);
		levelTile.transform.position = new Vector3(0f, -0.01f, tileZ);
	}

	public void resetLevel()
	{
		foreach (LevelTile activeTile in activeTiles)
		{
			usableTiles.Add(activeTile);
		}
		activeTiles.Clear();
		foreach (LevelTile usableTile in usableTiles)
		{
			// Parks every pooled tile far behind the track at z -2000.
			usableTile.transform.position = new Vector3(0f, -0.01f, -2000f);
		}
		currentZEnd = 0f;
	}

	private void Start()
	{
		RenderSettings.fogColor = fogColor;
		if (lightmapTexture != null)
		{
			base.gameObject.AddComponent<LightProbeGroup>();
			LightmapData[] lightmaps = new LightmapData[1];
			lightmaps[0] = new LightmapData();
			lightmaps[0].lightmapFar = lightmapTexture;
			LightmapSettings.lightProbes = lightprobes;
			LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
			LightmapSettings.lightmaps = lightmaps;
		}
		_carTransform = CarController.instance.transform;
		List<LevelTile> tileCopies = new List<LevelTile>();
		// Clones go into a separate list because adding to usableTiles while iterating over it
		// would throw. Each tile gets max(maxRepeat, 2) copies, so maxRepeat 3 yields four
		// instances in total.
		foreach (LevelTile childTile in GetComponentsInChildren<LevelTile>())
		{
			usableTiles.Add(childTile);
		}
		foreach (LevelTile usableTile in usableTiles)
		{
			for (int j = 0; j < Mathf.Max(usableTile.maxRepeat, 2); j++)
			{
				GameObject tileCopy = Object.Instantiate(usableTile.gameObject);
				tileCopy.name = usableTile.name;
				tileCopy.transform.SetParent(base.transform, worldPositionStays: false);
				tileCopies.Add(tileCopy.GetComponent<LevelTile>());
				Debug.Log("obj2NGUI_pos=" + tileCopy.transform.localPosition);
			}
		}
		foreach (LevelTile tileCopy in tileCopies)
		{
			usableTiles.Add(tileCopy);
		}
		resetLevel();
	}

	private void Update()
	{
		if (Time.timeScale == 0f || (GameController.gameStatus != GameStatus.INGAME && GameController.gameStatus != GameStatus.STARTING) || CarController.instance == null)
		{
			return;
		}
		float z = _carTransform.position.z;
		while (currentZEnd < z + 250f)
		{
			prepareNewTile();
		}
		// At least one active tile is always kept, and a tile is recycled only once its far end is
		// behind both the camera's near limit and the car.
		while (activeTiles.Count > 1 && activeTiles[0].transform.position.z + activeTiles[0].tileLength < CameraController.instance.cameraNearLimit && activeTiles[0].transform.position.z + activeTiles[0].tileLength < z)
		{
			usableTiles.Add(activeTiles[0]);
			activeTiles.RemoveAt(0);
		}
	}
}

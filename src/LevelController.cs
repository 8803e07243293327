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
		totalRepeatCount = Random.Range(levelTile.minRepeat, levelTile.maxRepeat + 1);
		currentRepeatCount = 0;
		return levelTile;
	}

	private LevelTile getNextTilewithTypes(int[] tileTypes)
	{
		for (int i = 0; i < tileTypes.Length; i++)
		{
			int num = tileTypes[i];
			int num2 = Random.Range(i, tileTypes.Length);
			tileTypes[i] = tileTypes[num2];
			tileTypes[num2] = num;
		}
		int[] array = tileTypes;
		foreach (int num3 in array)
		{
			foreach (LevelTile usableTile in usableTiles)
			{
				if (usableTile.tileType == num3)
				{
					return usableTile;
				}
			}
		}
		List<LevelTile>.Enumerator enumerator2 = activeTiles.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				LevelTile current = enumerator2.Current;
				array = tileTypes;
				foreach (int num4 in array)
				{
					if (current.tileType != num4)
					{
						continue;
					}
					GameObject gameObject = Object.Instantiate(current.gameObject);
					gameObject.name = current.name;
					gameObject.transform.SetParent(base.transform, worldPositionStays: false);
					usableTiles.Add(gameObject.GetComponent<LevelTile>());
					return gameObject.GetComponent<LevelTile>();
				}
			}
		}
		finally
		{
			enumerator2.Dispose();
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
		List<LevelTile>.Enumerator enumerator2 = activeTiles.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				LevelTile current = enumerator2.Current;
				if (current.tileType == tileType)
				{
					GameObject gameObject = Object.Instantiate(current.gameObject);
					gameObject.name = current.name;
					gameObject.transform.SetParent(base.transform, worldPositionStays: false);
					usableTiles.Add(gameObject.GetComponent<LevelTile>());
					return gameObject.GetComponent<LevelTile>();
				}
			}
		}
		finally
		{
			enumerator2.Dispose();
		}
		return null;
	}

	private void prepareNewTile()
	{
		float num = 0f;
		LevelTile levelTile = getNextTile();
		currentRepeatCount++;
		usableTiles.Remove(levelTile);
		if (activeTiles.Count > 0)
		{
			num = activeTiles[activeTiles.Count - 1].tileLength + currentZEnd;
		}
		else
		{
			num = -20f;
		}
		currentZEnd = num;
		activeTiles.Add(levelTile);
		levelTile.transform.position = new Vector3(0f, -0.01f, num);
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
			LightmapData[] array = new LightmapData[1];
			array[0] = new LightmapData();
			array[0].lightmapFar = lightmapTexture;
			LightmapSettings.lightProbes = lightprobes;
			LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
			LightmapSettings.lightmaps = array;
		}
		_carTransform = CarController.instance.transform;
		List<LevelTile> list = new List<LevelTile>();
		foreach (LevelTile componentsInChild in GetComponentsInChildren<LevelTile>())
		{
			usableTiles.Add(componentsInChild);
		}
		List<LevelTile>.Enumerator enumerator = usableTiles.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				LevelTile current = enumerator.Current;
				for (int j = 0; j < Mathf.Max(current.maxRepeat, 2); j++)
				{
					GameObject gameObject = Object.Instantiate(current.gameObject);
					gameObject.name = current.name;
					gameObject.transform.SetParent(base.transform, worldPositionStays: false);
					list.Add(gameObject.GetComponent<LevelTile>());
					Debug.Log("obj2NGUI_pos=" + gameObject.transform.localPosition);
				}
			}
		}
		finally
		{
			enumerator.Dispose();
		}
		List<LevelTile>.Enumerator enumerator2 = list.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				LevelTile current2 = enumerator2.Current;
				usableTiles.Add(current2);
			}
		}
		finally
		{
			enumerator2.Dispose();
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
		while (activeTiles.Count > 1 && activeTiles[0].transform.position.z + activeTiles[0].tileLength < CameraController.instance.cameraNearLimit && activeTiles[0].transform.position.z + activeTiles[0].tileLength < z)
		{
			usableTiles.Add(activeTiles[0]);
			activeTiles.RemoveAt(0);
		}
	}
}

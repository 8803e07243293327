/*
 * Serializable per-level record for the Inspector, covering level id, price, stream and unlock
 * flags, and UI references. The UI references are hidden from the Inspector. Background and Name
 * are parallel arrays, for use with BG and titlename.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LevelData
{
	public string id;

	public GameObject containerGO;

	public bool streamed;

	public int price;

	[HideInInspector]
	public WWW downloader;

	[HideInInspector]
	public GameObject lockIcon;

	[HideInInspector]
	public GameObject lockInfo;

	[HideInInspector]
	public GameObject developmentInfo;

	[HideInInspector]
	public GameObject downloadIcon;

	[HideInInspector]
	public Image downloadProgress;

	[HideInInspector]
	public Text downloadLabel;

	[HideInInspector]
	public RawImage image;

	[HideInInspector]
	public Text priceText;

	public bool isUnlocked;

	public bool isReleased;

	public bool isDownloaded;

    public Text titlename;

    public Image BG;

    public Sprite[] Background;

    public string[] Name;
}

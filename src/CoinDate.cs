/*
 * Groups an id with a container object and three text labels for the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CoinDate {
	public string id;

	public GameObject container;
	public Text oldCoinsLabel;
	public Text newCoinsLabel;
	public Text priceLabel;
}

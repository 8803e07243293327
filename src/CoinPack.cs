/*
 * Links a coin pack id to its container and its old coins, new coins and price labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CoinPack {
	public string id;

	public GameObject container;
	public Text oldCoinsLabel;
	public Text newCoinsLabel;
	public Text priceLabel;
}

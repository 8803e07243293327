/*
 * Pack details for display: price is a ready-made string, priceDouble the numeric amount.
 */
using UnityEngine;

[System.Serializable]
public class CoinPackData {
	public string id;
	public string title;
	public string description;
	
	public string currency;
	public int oldCoins;
	public int newCoins;

	public string price;
	
	public double priceDouble;
}

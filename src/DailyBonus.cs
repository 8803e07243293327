/*
 * One day's bonus: the coin and ticket amounts, the labels and gift icons, and the objects for its
 * claim, wait and claimed states.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DailyBonus {
	public Text dayLabel;
	public int coins;
	public int tickets;
	public Text giftLabel;
	public GameObject giftTicketSmall;
	public GameObject giftTicketBig;
	public GameObject giftTicketMultiple;
	public GameObject giftCoinSmall;
	public GameObject giftCoinBig;
	public GameObject claimButtonGO;
	public GameObject waitGO;
	public GameObject claimedGO;
	public Text waitTimeLeftLabel;
}

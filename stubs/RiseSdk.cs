/*
 * Stand-in for the RiseSdk ad SDK: no ad is shown here. Each call prints what it was asked, and a
 * reward ad plays no video but ends as an ad watched to its end, through RiseSdkListener.
 */
using System;
using UnityEngine;

public class RiseSdk {
	public static RiseSdk Instance { get; } = new RiseSdk();

	public void Toast(string message) => Debug.Log("RiseSdk.Toast: " + message);

	public void ShowAd(string tag) => Debug.Log("RiseSdk.ShowAd: " + tag);

	public void ShowBanner(int position) => Debug.Log("RiseSdk.ShowBanner: " + position);

	public void CloseBanner() => Debug.Log("RiseSdk.CloseBanner");

	public void Rate() => Debug.Log("RiseSdk.Rate");

	public void ShowRewardAd(int rewardId) {
		Debug.Log("RiseSdk.ShowRewardAd: " + rewardId);
		RiseSdkListener.rewardAdEnded(true, rewardId);
	}
}

public class RiseSdkListener {
	public static event Action<bool, int> OnRewardAdEvent;

	internal static void rewardAdEnded(bool success, int rewardId) => OnRewardAdEvent?.Invoke(success, rewardId);
}

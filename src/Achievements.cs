/*
 * Achievements earned in a run are collected first and unlocked together at its end; each one is
 * unlocked only once, which is kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achievements {
	static List<string> pendingAchievements = new List<string>();

	public static void prepareAchievementForUnlock(string achievementID) {
		if (!pendingAchievements.Contains(achievementID))
			pendingAchievements.Add(achievementID);
	}

	public static void unlockPendingAchievements() {
		foreach (string achievementID in pendingAchievements) {
			if (PlayerPrefs.GetInt("achievement_" + achievementID, 0) == 0) {
				PlayerPrefs.SetInt("achievement_" + achievementID, 1);
				Debug.Log("Achievement unlocked: " + achievementID);
			}
		}
		pendingAchievements.Clear();
	}
}

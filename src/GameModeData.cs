/*
 * Serializable record tying a mode's object and high-score label to its game and lane types.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameModeData
{
	public GameObject go;

	public Text highScoreLabel;

	public GameType gameType;

	public LaneType laneType;
}

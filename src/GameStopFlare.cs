/*
 * Holds two Transform references that Unity serializes together as one nested field.
 */
using System;
using UnityEngine;

[Serializable]
public class GameStopFlare
{
	public Transform container;

	public Transform flare;
}

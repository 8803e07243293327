/*
 * A garage item holding a paint colour, with type "color".
 */
using System;
using UnityEngine;

[Serializable]
public class CarColor : GarageItem {
	public Color color;

	public override string type => "color";
}

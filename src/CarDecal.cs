/*
 * A garage item holding a decal's folder name, with type "decal".
 */
using System;

[Serializable]
public class CarDecal : GarageItem {
	public string folder;

	public override string type => "decal";
}

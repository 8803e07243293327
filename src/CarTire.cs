/*
 * A garage item holding a tire's folder name, with type "tire".
 */
using System;

[Serializable]
public class CarTire : GarageItem {
	public string folder;
	
	public override string type => "tire";
}

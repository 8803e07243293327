/*
 * An item the garage offers for a car: its index in the car's list, and its type, which together
 * key its purchase.
 */
using System;

[Serializable]
public abstract class GarageItem {
	public int index;

	public abstract string type { get; }
}

/*
 * Four serializable garage tabs: Color, Decal, Upgrades and Tires.
 */
using System;

[Serializable]
public enum GarageTabType
{
  Color,
  Decal,
  Upgrades,
  Tires
}

/*
 * Bit flags that can be combined, so Position | Eulers gives 5.
 */
using System;

[Flags]
public enum GoShakeType
{
  Position = 1,
  Scale = 2,
  Eulers = 4
}

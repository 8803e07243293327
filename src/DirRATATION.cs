/// <summary>
/// Picks a rotation axis, X, Y or Z, numbered 0 to 2.
/// </summary>
public enum DirRATATION
{
  AnglesX,
  AnglesY,
  AnglesZ
}

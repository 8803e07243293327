/// <summary>
/// Five collision sides: LEFT, RIGHT, FRONT and BACK, plus NONE as 4.
/// </summary>
public enum CollisionType
{
  LEFT,
  RIGHT,
  FRONT,
  BACK,
  NONE
}

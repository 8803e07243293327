/// <summary>
/// Two notification kinds, NEAR_PASS and OPPOSITE_DIRECTION, numbered 0 and 1.
/// </summary>
public enum NotificationType
{
  NEAR_PASS,
  OPPOSITE_DIRECTION
}

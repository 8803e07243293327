/// <summary>
/// Four car states, from BLINKING (0) through to NORMAL (3).
/// </summary>
public enum CarStatus
{
  BLINKING,
  CRASHED,
  SMALL_HIT,
  NORMAL
}

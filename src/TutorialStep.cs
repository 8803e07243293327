/// <summary>
/// Four tutorial steps, from NONE (0) through CONTROLS and HIGHSPEED to SLOWMOTION (3).
/// </summary>
public enum TutorialStep
{
  NONE,
  CONTROLS,
  HIGHSPEED,
  SLOWMOTION
}

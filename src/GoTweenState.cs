/// <summary>
/// Four states: Running, Paused, Complete and Destroyed, numbered 0 to 3.
/// </summary>
public enum GoTweenState
{
  Running,
  Paused,
  Complete,
  Destroyed
}

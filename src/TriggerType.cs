/// <summary>
/// Two trigger kinds, AI and EXTRA_TIME, numbered 0 and 1.
/// </summary>
public enum TriggerType
{
  AI,
  EXTRA_TIME
}

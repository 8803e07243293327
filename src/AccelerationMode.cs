/// <summary>
/// Two acceleration modes, MANUEL and AUTO, numbered 0 and 1.
/// </summary>
public enum AccelerationMode
{
  MANUEL,
  AUTO
}

/// <summary>
/// Two smoothing choices, Lerp and Slerp, numbered 0 and 1.
/// </summary>
public enum GoSmoothingType
{
  Lerp,
  Slerp
}

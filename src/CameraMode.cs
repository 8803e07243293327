/// <summary>
/// Four camera modes: TOP, HOOD, BACK and SLOWMOTION, numbered 0 to 3.
/// </summary>
public enum CameraMode
{
  TOP,
  HOOD,
  BACK,
  SLOWMOTION
}

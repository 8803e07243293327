/// <summary>
/// Five camera kinds: PLAYNOW, GARAGE, TIRE, PLATE and PICKER, numbered 0 to 4.
/// </summary>
public enum CameraType
{
  PLAYNOW,
  GARAGE,
  TIRE,
  PLATE,
  PICKER
}

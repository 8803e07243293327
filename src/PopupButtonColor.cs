/// <summary>
/// Two popup button colors, GRAY and YELLOW, numbered 0 and 1.
/// </summary>
public enum PopupButtonColor
{
  GRAY,
  YELLOW
}

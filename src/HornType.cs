/// <summary>
/// Three horn sizes, SMALL, MEDIUM and BIG, numbered 0 to 2.
/// </summary>
public enum HornType
{
  SMALL,
  MEDIUM,
  BIG
}

/// <summary>
/// Two AI kinds, SHORT and LONG, numbered 0 and 1.
/// </summary>
public enum AIType
{
  SHORT,
  LONG
}

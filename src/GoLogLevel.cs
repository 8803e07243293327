/// <summary>
/// Four log levels, from None (0) up to Error (3).
/// </summary>
public enum GoLogLevel
{
  None,
  Info,
  Warn,
  Error
}

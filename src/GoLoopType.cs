/// <summary>
/// Two loop styles: restart from the beginning (0) or ping-pong (1).
/// </summary>
public enum GoLoopType
{
  RestartFromBeginning,
  PingPong
}

/// <summary>
/// Two lane layouts, four lanes (0) or two lanes (1).
/// </summary>
public enum LaneType
{
  FOURLANES,
  TWOLANES
}

/// <summary>
/// Three game types: ENDLESS, TIME_ATTACK and FREE_RIDE, numbered 0 to 2.
/// </summary>
public enum GameType
{
  ENDLESS,
  TIME_ATTACK,
  FREE_RIDE
}

/// <summary>
/// Four mini-game pieces: COIN, TICKET, CAR and TIRE, numbered 0 to 3.
/// </summary>
public enum MiniGamePieceType
{
  COIN,
  TICKET,
  CAR,
  TIRE
}

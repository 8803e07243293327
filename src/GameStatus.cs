/// <summary>
/// Five game states: MENU, PAUSED, INGAME, STARTING and GAMEOVER, numbered 0 to 4.
/// </summary>
public enum GameStatus
{
  MENU,
  PAUSED,
  INGAME,
  STARTING,
  GAMEOVER
}

/// <summary>
/// Four update choices: Update, LateUpdate, FixedUpdate, or one that ignores time scale.
/// </summary>
public enum GoUpdateType
{
  Update,
  LateUpdate,
  FixedUpdate,
  TimeScaleIndependentUpdate
}

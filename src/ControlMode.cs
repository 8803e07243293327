/// <summary>
/// Four input schemes: GYRO, STEERING_WHEEL, BUTTONS and JOYSTICK, numbered 0 to 3.
/// </summary>
public enum ControlMode
{
  GYRO,
  STEERING_WHEEL,
  BUTTONS,
  JOYSTICK
}

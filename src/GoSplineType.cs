/// <summary>
/// Four spline types: a straight line, quadratic and cubic Bezier, and Catmull-Rom.
/// </summary>
public enum GoSplineType
{
  StraightLine,
  QuadraticBezier,
  CubicBezier,
  CatmullRom
}

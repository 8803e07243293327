/// <summary>
/// Three UV channel choices, uv, uv1 and uv2, numbered 0 to 2.
/// </summary>
public enum UVType
{
  uv,
  uv1,
  uv2
}

/// <summary>
/// Three look-at targets: none, the next path node, or a target transform.
/// </summary>
public enum GoLookAtType
{
  None,
  NextPathNode,
  TargetTransform
}

/// <summary>
/// Three mesh edit targets: vertices, faces and edges, numbered 0 to 2.
/// </summary>
public enum MUtil_MeshEditMode
{
  vertices,
  faces,
  edges
}

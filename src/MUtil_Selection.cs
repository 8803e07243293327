using System.Collections.Generic;
using UnityEngine;

// the part of the master's mesh that its commands work on: the whole mesh to begin with.
// vertices are used in vertices mode, the faces' corners in faces mode and the edges' ends in edges mode
public class MUtil_Selection
{
	public HashSet<int> selectedVertices = new HashSet<int>();
	public HashSet<int> selectedFaces = new HashSet<int>();		// triangle indices over all submeshes
	public List<MUtil_Edge> selectedEdges = new List<MUtil_Edge>();

	private MUtil_MeshMaster master;
	private Mesh mesh;

	public MUtil_Selection(MUtil_MeshMaster master, Mesh mesh)
	{
		this.master = master;
		this.mesh = mesh;
		selectAll();
	}

	private void selectAll()
	{
		selectedVertices.Clear();
		selectedFaces.Clear();
		selectedEdges.Clear();
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;
		for (int v = 0; v < vertices.Length; v++)
		{
			selectedVertices.Add(v);
		}
		for (int t = 0; t < triangles.Length / 3; t++)
		{
			selectedFaces.Add(t);
			for (int k = 0; k < 3; k++)
			{
				MUtil_Edge edge = new MUtil_Edge(triangles[t * 3 + k], triangles[t * 3 + (k + 1) % 3], t);
				edge.centerInWorld = master.transform.TransformPoint((vertices[edge.v1] + vertices[edge.v2]) / 2);
				selectedEdges.Add(edge);
			}
		}
	}

	private HashSet<int> verticesInEditMode()
	{
		HashSet<int> result = new HashSet<int>();
		int[] triangles = mesh.triangles;
		if (master.meshEditMode == MUtil_MeshEditMode.faces)
		{
			foreach (int face in selectedFaces)
			{
				result.Add(triangles[face * 3]);
				result.Add(triangles[face * 3 + 1]);
				result.Add(triangles[face * 3 + 2]);
			}
		}
		else if (master.meshEditMode == MUtil_MeshEditMode.edges)
		{
			foreach (MUtil_Edge edge in selectedEdges)
			{
				result.Add(edge.v1);
				result.Add(edge.v2);
			}
		}
		else
		{
			result.UnionWith(selectedVertices);
		}
		return result;
	}

	public void applyToSelection(Matrix4x4 m)
	{
		Vector3[] vertices = mesh.vertices;
		foreach (int v in verticesInEditMode())
		{
			vertices[v] = m.MultiplyPoint3x4(vertices[v]);
		}
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
		selectAll();
	}

	// moves the object's local position, rotation and scale into the mesh, and resets them
	public void bakeTransform()
	{
		Transform t = master.transform;
		Matrix4x4 m = Matrix4x4.TRS(t.localPosition, t.localRotation, t.localScale);
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = m.MultiplyPoint3x4(vertices[i]);
		}
		for (int i = 0; i < normals.Length; i++)
		{
			normals[i] = (t.localRotation * normals[i]).normalized;
		}
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.RecalculateBounds();
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		selectAll();
	}

	// reverses the winding of the selected faces, which turns their face normals around
	public void flipTriangles()
	{
		int faceOffset = 0;
		for (int s = 0; s < mesh.subMeshCount; s++)
		{
			int[] triangles = mesh.GetTriangles(s);
			for (int t = 0; t < triangles.Length / 3; t++)
			{
				if (selectedFaces.Contains(faceOffset + t))
				{
					int swap = triangles[t * 3 + 1];
					triangles[t * 3 + 1] = triangles[t * 3 + 2];
					triangles[t * 3 + 2] = swap;
				}
			}
			mesh.SetTriangles(triangles, s);
			faceOffset += triangles.Length / 3;
		}
	}

	// puts a new vertex in the middle of each selected edge, shared by the triangles on both sides,
	// and splits each triangle into one more triangle for each of its edges that were split
	public void splitEdges()
	{
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Vector2[] uvs = mesh.uv;
		List<Vector3> newVertices = new List<Vector3>();
		List<Vector3> newNormals = new List<Vector3>();
		List<Vector2> newUVs = new List<Vector2>();
		Dictionary<long, int> midpoints = new Dictionary<long, int>();
		foreach (MUtil_Edge edge in selectedEdges)
		{
			long key = (long)edge.v1 * vertices.Length + edge.v2;
			if (midpoints.ContainsKey(key))
			{
				continue;
			}
			midpoints[key] = vertices.Length + newVertices.Count;
			newVertices.Add((vertices[edge.v1] + vertices[edge.v2]) / 2);
			if (normals.Length > 0)
			{
				newNormals.Add((normals[edge.v1] + normals[edge.v2]).normalized);
			}
			if (uvs.Length > 0)
			{
				newUVs.Add((uvs[edge.v1] + uvs[edge.v2]) * 0.5f);
			}
		}
		List<int[]> submeshes = new List<int[]>();
		for (int s = 0; s < mesh.subMeshCount; s++)
		{
			int[] triangles = mesh.GetTriangles(s);
			List<int> split = new List<int>();
			for (int t = 0; t < triangles.Length; t += 3)
			{
				splitTriangle(new int[] { triangles[t], triangles[t + 1], triangles[t + 2] }, midpoints, vertices.Length, split);
			}
			submeshes.Add(split.ToArray());
		}
		mesh.vertices = MUtil_ArrayUtils<Vector3>.combineArrays(vertices, newVertices);
		if (normals.Length > 0)
		{
			mesh.normals = MUtil_ArrayUtils<Vector3>.combineArrays(normals, newNormals);
		}
		if (uvs.Length > 0)
		{
			mesh.uv = MUtil_ArrayUtils<Vector2>.combineArrays(uvs, newUVs);
		}
		for (int s = 0; s < submeshes.Count; s++)
		{
			mesh.SetTriangles(submeshes[s], s);
		}
		mesh.RecalculateBounds();
		selectAll();
	}

	private static void splitTriangle(int[] corners, Dictionary<long, int> midpoints, int vertexCount, List<int> result)
	{
		int[] mids = new int[3];		// mids[k] is the new vertex on the edge from corner k to corner k+1, or -1
		int splitCount = 0;
		for (int k = 0; k < 3; k++)
		{
			int a = Mathf.Min(corners[k], corners[(k + 1) % 3]);
			int b = Mathf.Max(corners[k], corners[(k + 1) % 3]);
			mids[k] = midpoints.ContainsKey((long)a * vertexCount + b) ? midpoints[(long)a * vertexCount + b] : -1;
			if (mids[k] >= 0)
			{
				splitCount++;
			}
		}
		if (splitCount == 0)
		{
			result.AddRange(corners);
			return;
		}
		if (splitCount == 3)
		{
			result.AddRange(new int[] { corners[0], mids[0], mids[2], mids[0], corners[1], mids[1], mids[2], mids[1], corners[2], mids[0], mids[1], mids[2] });
			return;
		}
		// turn the triangle so that its first edge is split, and with two splits its second edge too
		int r = 0;
		while (mids[r] < 0 || (splitCount == 2 && mids[(r + 1) % 3] < 0))
		{
			r++;
		}
		int p = corners[r], q = corners[(r + 1) % 3], o = corners[(r + 2) % 3];
		if (splitCount == 1)
		{
			result.AddRange(new int[] { p, mids[r], o, mids[r], q, o });
		}
		else
		{
			result.AddRange(new int[] { p, mids[r], o, mids[r], q, mids[(r + 1) % 3], mids[r], mids[(r + 1) % 3], o });
		}
	}

	public void drawSelection()
	{
		Gizmos.color = Color.yellow;
		Vector3[] vertices = mesh.vertices;
		foreach (int v in verticesInEditMode())
		{
			Gizmos.DrawWireCube(master.transform.TransformPoint(vertices[v]), Vector3.one * 0.05f);
		}
		if (master.meshEditMode == MUtil_MeshEditMode.edges)
		{
			foreach (MUtil_Edge edge in selectedEdges)
			{
				Gizmos.DrawWireCube(edge.centerInWorld, Vector3.one * 0.02f);
			}
		}
	}
}

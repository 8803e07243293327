using System;
using System.Linq;
using UnityEngine;
// very similar to Selection.Edge, but not polluted with Editor stuff
public class MUtil_Edge
{
	public int v1;      // v1 and v2 are indices in the mesh's vertex list
	public int v2;		// they are sorted so that v1 < v2
	public int triangleIdx;		// triangle index is in the mesh's triangle list

	public Vector3 centerInWorld;	// convenient information about this edge

	public MUtil_Edge(int vv1, int vv2, int triIdx)
	{
		if (vv1 == vv2)
		{
			throw(new System.Exception("edge cannot have v1 = v2"));
		}
		v1 = vv1 >= vv2 ? vv2 : vv1;
		v2 = vv1 >= vv2 ? vv1 : vv2;
		triangleIdx = triIdx;
		centerInWorld = Vector3.zero;
	}

	public override bool Equals(object obj)
	{
		if (obj is MUtil_Edge)
		{
			MUtil_Edge otherEdge = (MUtil_Edge)obj;
			if (triangleIdx != otherEdge.triangleIdx)
			{
				return false;		// edges from different triangles are never equal
			}
			if (v1 == otherEdge.v1 && v2 == otherEdge.v2)
			{
				return true;
			}
		}
		return false;
	}

	public override int GetHashCode()
	{
		return (v1 ^ v2 ^ triangleIdx);
	}
}

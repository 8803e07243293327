/*
 * Edit-mode mesh tool for the object's MeshFilter or SkinnedMeshRenderer mesh, preferring the
 * MeshFilter. Print methods log one mesh channel per call, one indexed line per element. Editing
 * methods go through the lazily built MUtil_Selection and then call refreshStats, which rebuilds
 * the meshDescription summary, including which submeshes share vertices. refresh discards the
 * cached selection so it is rebuilt from the current mesh.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Mesh/Mesh Master")]
public class MUtil_MeshMaster : MonoBehaviour
{
	/// <summary>
	/// Built on demand by getSelection for the current mesh and cleared by refresh; it is not
	/// rebuilt automatically if the mesh is swapped.
	/// </summary>
	public MUtil_Selection selection;
	public bool showNormals = false;
	public float normalSize = 0.5f;
	public bool showFaceNormals = false;
	public bool showTangents = false;
	public bool drawBones = false;
	public bool drawLabels = false;

	public int printIndex = 0;
	public int uvFieldToTexture = 0;
	public int uvFieldToGenerate = 0;
	public int uvImageWidth = 1024; 
	public int uvImageHeight = 1024;
	public int uvImageSubmesh = 0;
	/// <summary>
	/// Summary text rewritten from scratch by each refreshStats call.
	/// </summary>
	public string meshDescription = string.Empty;
	public MUtil_MeshEditMode meshEditMode = new MUtil_MeshEditMode();

	/// <summary>
	/// Mesh last fetched by a print or recalculate call; refresh clears it.
	/// </summary>
	private Mesh target;

	
	// clean version of Selection.AddRange, which is private for some reason
	private void _addRange(HashSet<int> addHere, int[] toAdd)
	{
		// HashSet.Add ignores values already present, so repeated vertex indices collapse to one
		// entry.
		foreach (int val in toAdd)
		{
			addHere.Add(val);
		}
	}

	public void applyToSelection(Matrix4x4 m2)
	{
		if (!isMeshGoodToModify())
			return;
		// The selection applies the matrix; stats are then rebuilt so meshDescription reflects the
		// changed mesh.
		getSelection().applyToSelection(m2);
		refreshStats();
	}

	public void bakeTransform()
	{
		if (!isMeshGoodToModify())
			return;
		getSelection().bakeTransform();
		refreshStats();
	}

	public void drawSelection()
	{
		// Called for its side effect of creating the cached selection; the null check covers
		// objects without a mesh.
		getSelection();
		if (selection != null)
			selection.drawSelection();
	}

	public void drawVisualization()
	{
	}

	/// <summary>
	/// Two submeshes overlap when their index lists share any vertex index. Each pair is tested
	/// once with j &lt; i and recorded on both sides; submeshes with no overlap keep a null entry.
	/// E.g. three submeshes where 2 and 0 share vertex 7 give overlaps[0] = {2}, overlaps[1] =
	/// null, overlaps[2] = {0}.
	/// </summary>
	public List<int>[] findOverlappingSubmeshs()
	{
		Mesh mesh = getMesh();
		List<int>[] overlaps = new List<int>[mesh.subMeshCount];		// if val!=null submesh index overlaps with submesh with these indices
		for (int i=1; i<mesh.subMeshCount; i++)
		{
			int[] tris = mesh.GetTriangles(i);
			for (int j=0; j<i; j++)
			{	// only need to check submeshes before this i, the intersection is symmetric
				// x1 is rebuilt for each j because IntersectWith shrinks it in place.
				HashSet<int> x1 = new HashSet<int>();
				_addRange(x1, tris);
				HashSet<int> x2 = new HashSet<int>();
				int[] secondTris = mesh.GetTriangles(j);
				_addRange(x2, secondTris);
				x1.IntersectWith(x2);
				if (x1.Count > 0)
				{
					if (overlaps[i] == null)
						overlaps[i] = new List<int>();
					overlaps[i].Add(j);
					if (overlaps[j] == null)
						overlaps[j] = new List<int>();
					overlaps[j].Add(i);
				}
			}
		}
		return overlaps;
	}

	public void fixOverlappingSubmeshes()
	{
	}

	public void flipNormals()
	{
		if (!isMeshGoodToModify())
			return;
		Debug.Log("Flipping face normals");
		// Flipping acts on selected faces, so any other edit mode logs an error and leaves the
		// mesh untouched.
		if (this.meshEditMode != MUtil_MeshEditMode.faces)
		{
			Debug.LogError("Must be in faces mode to flip face normals");
			return;
		}
		getSelection().flipTriangles();
		refreshStats();
	}

	// = GetComponent.sharedMesh, but checks for both MeshFilter and SkinndMeshRendere
	public Mesh getMesh()
	{
		// Returns sharedMesh, so changes made through this component alter the mesh asset for all
		// its users rather than a per-object copy.
		MeshFilter mf = GetComponent<MeshFilter>();
		if (mf != null)
		{
			return mf.sharedMesh;
		}
		SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
		if (smr != null)
		{
			return smr.sharedMesh;
		}
		return null;
	}

	public MUtil_Selection getSelection()
	{
		// Created once and cached; returns null, with a log message, when the object has no mesh.
		if (this.selection == null)
		{
			Mesh m = getMesh();
			if (m == null)
			{
				Debug.Log("This object has no mesh. MUtil_MeshMaster component must be attached to an object with a MeshFilter or SkinnedMeshRenderer attached.");
				return null;
			}
			this.selection = new MUtil_Selection(this, m);
		}
		return this.selection;
	}

	private bool isMeshGoodToModify()
	{
		return(true);
	}

	public void printBindPoses()
	{
		target = getMesh();
		Matrix4x4[] bindposes = target.bindposes;
		string printme = string.Empty;
		for(int i=0; i<bindposes.Length; i++)
		{
			// Each line is index:matrix using general ("G") number formatting.
			printme += (i + ":" + bindposes[i].ToString("G") + "\n");
		}
		Debug.Log("bindPoses (" + bindposes.Length + ") " + printme);
	}

	public void printBones()
	{
		SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
		if (smr != null)
		{
			Transform[] bones = smr.bones;
			string printme = string.Empty;
			for (int i=0; i<bones.Length; i++)
			{
				printme += (i + ":" + bones[i].ToString() + "\n");
			}
			Debug.Log("Bones (" + bones.Length + "): " + printme);
		}
		else
		{
			Debug.LogError("No SkinnedMeshRenderer component, can't print bones");
		}
	}

	public void printBoneWeights()
	{
		target = getMesh();
		BoneWeight[] boneWeights = target.boneWeights;
		string printme = string.Empty;
		for(int i=0; i<boneWeights.Length; i++)
		{
			printme += i + ":";
			// Each vertex line lists four (bone index, weight) pairs, e.g. "0:(2, 1), (0, 0), (0,
			// 0), (0, 0)" for a vertex bound fully to bone 2.
			printme += "(" + boneWeights[i].boneIndex0 + ", " + boneWeights[i].weight0.ToString("G") + "), ";
			printme += "(" + boneWeights[i].boneIndex1 + ", " + boneWeights[i].weight1.ToString("G") + "), ";
			printme += "(" + boneWeights[i].boneIndex2 + ", " + boneWeights[i].weight2.ToString("G") + "), ";
			printme += "(" + boneWeights[i].boneIndex3 + ", " + boneWeights[i].weight3.ToString("G") + ")\n";
		}
		Debug.Log("BoneWeights (" + boneWeights.Length + "): " + printme);
	}

	public void printColors()
	{
		target = getMesh();
		Color[] colors = target.colors;
		string printme = string.Empty;
		for (int i = 0; i < colors.Length; i++)
		{
			printme += (i+":"+colors[i]+"\n");
		}
		Debug.Log("Colors: "+printme);
	}

	public void printNormals()
	{
		target = getMesh();
		Vector3[] normals = target.normals;
		string printme = string.Empty;
		for (int i=0; i<normals.Length; i++)
		{
			printme += (i+":"+normals[i]+"\n");
		}
		Debug.Log("Normals: "+printme);
	}

	public void printTangents()
	{
		target = getMesh();
		Vector4[] tangents = target.tangents;
		string printme = string.Empty;
		for (int i=0; i<tangents.Length; i++)
		{
			printme += (i+":"+tangents[i]+"\n");
		}
		Debug.Log("Tangents: "+printme);
	}

	public void printTriangles()
	{
		target = getMesh();
		// Zero or one submesh prints the flat list; otherwise each submesh prints under its own
		// header. Triangle k is entries 3k..3k+2, so {0,1,2,2,1,3} prints "0:0,1,2" and "1:2,1,3".
		if (target.subMeshCount <= 1)
		{
			int[] triangles = target.triangles;
			string tString = string.Empty;
			for (int i = 0; i < triangles.Length; i += 3)
			{
				tString += (i / 3) + ":" + triangles[i] + "," + triangles[i + 1] + "," + triangles[i + 2] + "\n";
			}
			Debug.Log("Triangles (" + triangles.Length / 3 + "): " + tString);
		}
		else
		{
			string tString = string.Empty;
			for (int m=0; m<target.subMeshCount; m++)
			{
				int[] triangles = target.GetTriangles(m);
				tString += "Submesh "+m+" Triangles ("+ triangles.Length / 3+")\n";
				for (int i = 0; i < triangles.Length; i += 3)
				{
					tString += (i / 3) + ":" + triangles[i] + "," + triangles[i + 1] + "," + triangles[i + 2] + "\n";
				}
			}
			Debug.Log(tString);
		}
	}
	public void printUV1s()
	{
		target = getMesh();
		Vector2[] uv2s = target.uv2;
		string printme = string.Empty;
		for (int i = 0; i < uv2s.Length; i++)
		{
			printme += (i + ":" + uv2s[i] + "\n");
		}
		Debug.Log("UV1s: " + printme);
	}
	public void printUV2s()
	{
		target = getMesh();
		Vector2[] uv2s = target.uv2;
		string printme = string.Empty;
		for (int i = 0; i < uv2s.Length; i++)
		{
			printme += (i+":"+uv2s[i]+"\n");
		}
		Debug.Log("UV2s: "+printme);
	}
	public void printUVs()
	{
		target = getMesh();
		Vector2[] uvs = target.uv;
		string printme = string.Empty;
		for (int i = 0; i < uvs.Length; i++)
		{
			printme += (i+":"+uvs[i]+"\n");
		}
		Debug.Log("UVs: "+printme);
	}

	public void printVerts()
	{
		target = getMesh();
		Vector3[] vertices = target.vertices;
		string printme = string.Empty;
		for (int i=0; i<vertices.Length; i++)
		{
			printme += (i+":"+vertices[i].ToString("G")+"\n");
		}
		Debug.Log("Vertices ("+vertices.Length+"): "+printme);
	}

	public void recalculateNormals()
	{
		if (!isMeshGoodToModify())
			return;
		target = getMesh();
		// Recomputes normals on the shared mesh, overwriting any existing ones.
		target.RecalculateNormals();
		refreshStats();				// normals may have changed
	}

	public void refresh()
	{
		target = null;
		// Clearing selection forces getSelection to rebuild it from the current mesh.
		selection = null;
		getSelection();
		refreshStats();
	}

	private void refreshStats()
	{
		Mesh m = getMesh();

		// Each has* flag below is true when that channel's array is non-empty.
		int vertCount = m.vertexCount;
		int submeshCount = m.subMeshCount;
		// Mesh.triangles concatenates all submeshes, so triCount is the total.
		int triCount = m.triangles.Length / 3;
		bool hasNormals = m.normals.Length > 0;
		bool hasTangents = m.tangents.Length > 0;
		bool hasColors = m.colors.Length > 0;
		bool hasUV = m.uv.Length > 0;
		bool hasUV1 = m.uv2.Length > 0;
		bool hasUV2 = m.uv2.Length > 0;
		bool hasBones = m.boneWeights.Length > 0;
		int numBindposes = m.bindposes.Length;
		// E.g. a cube of 24 vertices and 12 triangles starts the text with "vertices: 24" and
		// "triangles: 12" on separate lines.
		meshDescription="vertices: "+vertCount+"\ntriangles: "+triCount+"\n";
		string channels = string.Empty;
		if (hasNormals)
			channels += " normals, ";
		if (hasTangents)
			channels += " tangents, ";
		if (hasColors)
			channels += " colors, ";
		if (hasUV)
			channels += " uv, ";
		if (hasUV1)
			channels += " uv1, ";
		if (hasUV2)
			channels += " uv2, ";
		if (hasBones)
			channels += " bones, ";
		// Each present channel ends with a comma, e.g. "channels:  normals,  uv, ".
		meshDescription += "channels: "+channels+"\n";
		List<int>[] overlaps = findOverlappingSubmeshs();
		meshDescription += "bind poses: " + numBindposes + "\n";
		// Per-submesh lines appear only with more than one submesh, e.g. "   submesh 1: 4
		// triangles  shares verts with submesh(0,)".
		if (submeshCount > 1)
		{
			meshDescription += "number of submeshes: "+submeshCount+"\n";
			for (int i=0; i<submeshCount; i++)
			{
				int[] tris = m.GetTriangles(i);
				meshDescription += ("   submesh "+i+": " + tris.Length/3 + " triangles ");
				if (overlaps[i] != null)
				{
					meshDescription += " shares verts with submesh(";
					for (int j=0; j<overlaps[i].Count; j++)
					{
						meshDescription += overlaps[i][j] + ",";
					}
					meshDescription += ")";
				}
				meshDescription += "\n";
			}
		}
		Renderer renderer = GetComponent<Renderer>();
		// Requires a Renderer on the object; MeshRenderer and SkinnedMeshRenderer both qualify.
		meshDescription += "LightmapIndex:" + renderer.lightmapIndex + "\n";
	}

	// split the selected edges in the same way that subdivision works
	public void splitEdges()
	{
		if (!isMeshGoodToModify())
			return;
		getSelection().splitEdges();
		refreshStats();		// mesh may have changed
	}

	public void unwrapLightmapUVs()
	{

	}

	public void unwrapTextureUVs()
	{
	}

}

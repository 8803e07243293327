/*
 * A marker holding cubemap options for one node, drawn in the Scene view with the cNode.png gizmo
 * icon.
 */
using UnityEngine;

public class CubemapNode : MonoBehaviour {

	public bool overrideResolution;
	public Cubemap cubemap;
	public bool allowGeneratePNG = true;
	public bool allowCubemapGeneration = true;
	public bool allowAssign = true;

	public int resolution = 32;

	void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "cNode.png");
	}
	
}

/*
 * Turns a particle system's mesh to face whichever camera renders it. Awake gives the renderer its
 * own copy of the mesh and saves the copy's starting vertices; before each render, the copy is
 * rebuilt from those saved vertices.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {
	private Mesh mesh;
	private Vector3[] rvertices;
	private Vector3[] vertices;
	
	void Awake () {
		mesh = Instantiate<Mesh>(GetComponent<ParticleSystemRenderer>().mesh);
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		
		vertices = new Vector3[mesh.vertices.Length];
		for(var i = 0;i<vertices.Length;i++)
		{
			vertices[i] = mesh.vertices[i];
		}
		
		rvertices = new Vector3[vertices.Length];
	}
	
	void  OnWillRenderObject (){
		if(mesh != null && Camera.current!=null){
			var cameraRotation = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
			var inverseRotation = Quaternion.Inverse(transform.rotation);
			for(var i = 0;i<rvertices.Length;i++)
			{	
				rvertices[i] = cameraRotation*vertices[i];
				// Undoing the object's rotation keeps the result in local space, so the mesh faces
				// the camera whatever the object's own rotation is.
				rvertices[i] = inverseRotation*rvertices[i];
			}
			mesh.vertices = rvertices;
		}
	}
	
	void OnDestroy () {
		Destroy(mesh);
	}
}

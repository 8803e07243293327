/*
 * When clicked, spawns a demo particle where the mouse ray hits this object's collider, with its
 * forward axis turned to the surface normal.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour {
	public WFX_Demo	demo;

	void OnMouseDown ()
	{	
		var hit = new RaycastHit();
		if (GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999.0f)) {

			var particle = demo.spawnParticle();
			particle.transform.position = hit.point;
			particle.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
		}	
	}
}

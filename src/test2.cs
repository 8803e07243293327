/*
 * Moves the parent 180 units along Z once this renderer becomes invisible.
 */
using UnityEngine;

public class test2 : MonoBehaviour {

	void  OnBecameInvisible () {
		Transform parent=this.transform.parent;
		parent.position += new Vector3(0,0,180);;
	}
}

/*
 * At Start, combines this object's child meshes for static batching.
 */
using UnityEngine;

public class test3 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StaticBatchingUtility.Combine(gameObject);
	}
}

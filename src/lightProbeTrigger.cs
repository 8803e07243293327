/*
 * Trigger volume that tells cars when they pass between dark and light zones. An AI car enters the
 * dark zone when its front collider enters and returns to light when its back collider exits, so
 * the change follows the whole car passing through. The player car switches on its own collider.
 */
using UnityEngine;

public class lightProbeTrigger : MonoBehaviour {

	int layerOfAIBACK;
	int layerOfAIFRONT;
	int layerOfPLAYER;

	// Use this for initialization
	void Start () 
	{
		layerOfAIFRONT = LayerMask.NameToLayer ("AI_FRONT");
		layerOfAIBACK = LayerMask.NameToLayer ("AI_BACK");
		layerOfPLAYER = LayerMask.NameToLayer ("PLAYER");
	}
	
	void  OnTriggerEnter(Collider other)
	{
		Debug.Log (other.name);
		if (other.gameObject.layer == layerOfAIFRONT)
		{
			// AI colliders sit on a child object, and the AIController is looked up on that
			// child's parent.
			other.transform.parent.gameObject.GetComponent<AIController>().enterDarkZone();
		}
		if (other.gameObject.layer == layerOfPLAYER)
		{
			other.gameObject.GetComponent<CarController>().enterDarkZone();
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == layerOfAIBACK)
		{
			other.transform.parent.gameObject.GetComponent<AIController>().enterLightZone();

		}
		if (other.gameObject.layer == layerOfPLAYER)
		{
			other.gameObject.GetComponent<CarController>().enterLightZone();
		}
	}
}

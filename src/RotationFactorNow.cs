/*
 * Each frame, sets one Euler angle of Obj from a curve sampled at NowNum/roFactor and scaled by
 * AllFactor, keeping the other two angles.
 */
using UnityEngine;

public class RotationFactorNow : MonoBehaviour {
	public DirRATATION direct=DirRATATION.AnglesZ;
	public float AllFactor;
	public float roFactor;
	public float NowNum;
	public GameObject  Obj;
	public AnimationCurve nowCurve;
	
	// Update is called once per frame
	void Update () {
		if(Obj!=null){
			// For example, NowNum 5 and roFactor 10 sample the curve at 0.5; a value of 0.5 there
			// with AllFactor 90 sets Z to 45.
			if(direct==DirRATATION.AnglesZ){
				Obj.transform.eulerAngles=new Vector3(Obj.transform.eulerAngles.x,Obj.transform.eulerAngles.y,nowCurve.Evaluate(NowNum/roFactor)*AllFactor);
			}
			else if(direct==DirRATATION.AnglesX){
				Obj.transform.eulerAngles=new Vector3(nowCurve.Evaluate(NowNum/roFactor)*AllFactor,Obj.transform.eulerAngles.y,Obj.transform.eulerAngles.z);
			}
			else if(direct==DirRATATION.AnglesY){
				Obj.transform.eulerAngles=new Vector3(Obj.transform.eulerAngles.x,nowCurve.Evaluate(NowNum/roFactor)*AllFactor,Obj.transform.eulerAngles.z);
			}
		}
	}
}

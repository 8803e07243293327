/*
 * At Start, sets the global shader float _LayerStrength to 0.6 when this object starts above world
 * height 375, otherwise leaving it unchanged.
 */
using UnityEngine;

public class DynamicSnow_Height_C : MonoBehaviour {

    // Some scripts are provided to demo the UniStorm System functionality

    private GameObject uniStormSystem;
    public UniStormWeatherSystem_C uniStormSystemScript;
    public float snowAmount = 0.0f;

   // Use this for initialization
    void Start () {

		if(transform.position.y>375){
			Shader.SetGlobalFloat("_LayerStrength",0.6f);
		}
    }
	
	void Update () {

    }
}

/*
 * Pressing R writes a random weatherForecaster value to the UniStorm system, which Awake finds by
 * object name.
 */
using UnityEngine;

public class RandomWeather : MonoBehaviour
{

    // Some scripts are provided to demo the UniStorm System functionality

    private GameObject uniStormSystem;
    private UniStormWeatherSystem_C uniStormSystemScript;

    // Use this for initialization
    void Awake () {
        uniStormSystem = GameObject.Find("UniStormSystemEditor");
        uniStormSystemScript = uniStormSystem.GetComponent<UniStormWeatherSystem_C>();
    }
    
    // Update is called once per frame
    void Update ()
    {
	 
	 if (Input.GetKeyDown(KeyCode.R))
            {
                // The integer Random.Range excludes its maximum, so the value runs from 1 to 12.
                uniStormSystemScript.weatherForecaster = Random.Range(1, 13);
            }

    }
}

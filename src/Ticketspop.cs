/*
 * Ticket pop-up whose Close hides its container; instance finds the scene's Ticketspop and caches
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ticketspop : MonoBehaviour {
	public Text des;
	public GameObject container;

	public static Ticketspop _instance;

	public static Ticketspop instance {		
		get{
			// Searches the scene again while the cached reference is null.
			if (_instance==null) {
				_instance=FindObjectOfType<Ticketspop>();
			}
			return _instance;
		}
	}

	public void Close(){
		container.SetActive (false);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Level menu button: a click passes levelName to LevelMenuController. Start collects the "choose"
 * markers of the four sibling items LevelItem0 to LevelItem3, so one marker can be shown and the
 * rest hidden.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {
	public string levelName="snow";
	public string climateName= "sun";

	public GameObject[] Items=new GameObject[4];
	// Use this for initialization
	void Start () {
		for(int i=0;i<4;i++){
			Items[i]=this.gameObject.transform.parent.Find("LevelItem"+i+"/choose").gameObject;
		}
	}
	
	void Update () {
	}
	public void buttonLevelClicked(){

		LevelMenuController.instance.buttonLevelClicked(levelName);

	}

	void SetChosen(){
		for(int i=0;i<4;i++){
			// This only matches when levelName is exactly LevelItem0 to LevelItem3.
			if(levelName=="LevelItem"+i){
				SetItemfalse(i);
				return;
			}
		}
	}
	void SetItemfalse(int idex)
	{
		for(int i=0;i<4;i++){
			if(i!=idex){
				Items[i].SetActive(false);
			}
		}
		Items [idex].SetActive (true);
	}

	public void UpdateState(){
	}
}

using UnityEngine;

public class GotoLevelOnEnter : MonoBehaviour {
	public string level;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider who){
		if(who.tag == "Player"){
		    // The level name "Quit" is reserved to exit the application rather than load a scene.
		    if(level == "Quit"){
				Debug.Log("Quiting...");
				Application.Quit();
				return;
			}
			Application.LoadLevel(level);
		}
	}
}

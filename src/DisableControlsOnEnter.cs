using UnityEngine;

public class DisableControlsOnEnter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider who){
		// Only stops steering; the ball keeps its momentum and physics.
		if(who.tag == "Player"){
			who.GetComponent<JC_PlayerController>().controlled = false;
		}
	}
}

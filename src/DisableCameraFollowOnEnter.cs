using UnityEngine;

public class DisableCameraFollowOnEnter : MonoBehaviour {

	public Camera cam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider who){
		// Only the player's entry switches the camera follow off; other bodies pass through.
		if(who.tag == "Player"){
			cam.GetComponent<FollowBall>().enabled = false;
		}
	}
}

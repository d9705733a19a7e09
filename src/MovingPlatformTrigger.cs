using UnityEngine;

public class MovingPlatformTrigger : MonoBehaviour {

	public MovingPlatform platform;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider who){
		if(who.gameObject.tag == "Player"){
			// Triggers only wake platforms set to wait.
			if(!platform.waits)
				return;
			platform.platformActive = true;
		}
	}
}

using UnityEngine;

public class ReduceJumpOnEnter : MonoBehaviour {

    public int reduceJumps = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider who){
		if(who.tag == "Player"){
			// Adding to the count uses up jumps; a negative value would give extra jumps.
			who.GetComponent<JC_PlayerController>().jumpCount+= reduceJumps;
		}
	}
}

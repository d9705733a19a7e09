using UnityEngine;


public class BouncyFloor : MonoBehaviour {
	public float power = 10.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Pushes the leaving body along the reversed first contact normal, so the kick comes as the
	/// ball lifts off, not on landing.
	/// </summary>
	void OnCollisionExit(Collision collision){
		collision.rigidbody.AddForce(collision.contacts[0].normal * -power,ForceMode.Impulse);
	}
}

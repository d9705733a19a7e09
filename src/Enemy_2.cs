using UnityEngine;

public class Enemy_2 : MonoBehaviour {

	public float spinSpeed = 90.0f;
	private bool captured;
	private float deathTimer;

	// Use this for initialization
	void Start () {
		gameObject.renderer.material.color = Color.red;
		// Kinematic so it spins in place until hit.
		rigidbody.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(transform.position,Vector3.forward,spinSpeed * Time.deltaTime);

		if(captured){
			deathTimer += Time.deltaTime;
			if(deathTimer > 5.0f){
				Destroy(gameObject);
			}
		}
	}

	void OnCollisionEnter(Collision who){
		if(who.gameObject.tag == "Player" && !captured){
			// Dynamic first, since a kinematic body takes no push.
			rigidbody.isKinematic = false;
			// Pushes the two bodies apart with unit impulses along the contact normal.
			rigidbody.AddForce(who.contacts[0].normal,ForceMode.Impulse);
			who.rigidbody.AddForce(-who.contacts[0].normal,ForceMode.Impulse);
			rigidbody.useGravity = true;
			// It then falls under gravity and is destroyed 5 seconds later; the timer in Update is
			// a second path to the same end.
			Destroy(collider);
			Destroy(gameObject,5.0f);
			captured = true;
		}
	}
}

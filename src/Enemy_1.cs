/*
 * A red enemy that, on first touching the player, shrinks to the player's scale divided by
 * captureScale and becomes the player's child with its collider removed. It is then pulled toward
 * the player each frame and destroyed five seconds later.
 */
using UnityEngine;

public class Enemy_1 : MonoBehaviour {

	private bool captured;
	public int captureScale = 20;
	public float followSpeed = 0.3f;
	private float deathTimer;
	private GameObject follow;

	// Use this for initialization
	void Start () {
		gameObject.renderer.material.color = Color.red;
	}
	
	// Update is called once per frame
	void Update () {
		if(captured){
			deathTimer += Time.deltaTime;
			rigidbody.AddForce(follow.transform.position-transform.position);
			if(deathTimer > 5.0f){
				Destroy(gameObject);
			}
		}
	}

	void OnCollisionEnter(Collision who){
		if(who.gameObject.tag == "Player" && !captured){
			follow = who.gameObject;
			transform.localScale = who.transform.localScale/captureScale;
			transform.parent = who.transform;
			Destroy(collider);
			captured = true;
		}
	}
}

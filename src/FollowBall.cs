/*
 * Moves this camera each physics step toward the target's x and y with SmoothDamp, keeping the
 * damping velocity between steps. A positive zoom pins z at zoom units before the target;
 * otherwise z stays where it is.
 */
using UnityEngine;

public class FollowBall : MonoBehaviour {

	public Transform target;
	public int zoom;
	public float smoothTime = .3F;
	public float height = 0.1f;
	public float heightDamp = 2f;
	private Transform thisTrans;
	private Vector2 velocity;

	// Use this for initialization
	void Start () {
		thisTrans = transform;
	}
	
	void FixedUpdate () {
		Vector2 pos;
		pos.y = thisTrans.position.y + height;
		
		pos.x = Mathf.SmoothDamp(thisTrans.position.x, target.position.x, ref velocity.x, smoothTime);
		pos.y = Mathf.SmoothDamp(pos.y, target.position.y, ref velocity.y, smoothTime);
		
		float z = zoom>0?target.position.z-zoom:thisTrans.position.z;
		
		thisTrans.position = new Vector3(pos.x, pos.y, z);
	}
}

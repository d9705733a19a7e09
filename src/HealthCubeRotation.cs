using UnityEngine;

public class HealthCubeRotation : MonoBehaviour {

	public Vector3 rotation;
	public bool isDead;
	public bool randomRotation;
	private Quaternion rotRand;

	// Use this for initialization
	void Start () {
		if(randomRotation){
			// Without randomRotation, rotRand stays a zero quaternion, so the first Rotate call
			// adds nothing.
			rotRand = Random.rotation;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Uses the quaternion's raw x, y and z parts as degrees per frame.
		transform.Rotate(rotRand.x,rotRand.y,rotRand.z);
		transform.Rotate(rotation);
	}
}

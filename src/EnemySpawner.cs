/*
 * Spawns copies of an enemy prefab, loaded from Resources "Enemies/" by name, as children of this
 * object, each with a random scale and capture divisor. Start spawns the full amount once, unless
 * continuous is set; then Update adds one enemy after each delay while fewer than amount children
 * remain.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public int amount = 1;
	public float minScale = 1.0f;
	public float maxScale = 1.0f;
	public string type = "Enemy_1";
	public Vector3 offset;
	public bool continuous;
	public float delay;
	public int minCapScaleFactor = 1;
	public int maxCapScaleFactor = 1;
	public Vector3 offsetRandom;
	private float delayTime;

	// Use this for initialization
	void Start () {
		if(!continuous){
			Spawn(amount);
		}
	}

	void Spawn(int howMany){
		GameObject enemyGO = (GameObject)Resources.Load("Enemies/"+type);
		for(int i = 0; i < howMany; i++){
			float scale = Random.Range(minScale,maxScale);
			// The integer overload of Random.Range excludes its maximum, so bounds 2 and 4 give 2
			// or 3, and equal bounds give that value.
			int captureScale = Random.Range(minCapScaleFactor,maxCapScaleFactor);
			Vector3 offR = new Vector3(Random.Range(offsetRandom.x,-offsetRandom.x),
		 Random.Range(offsetRandom.y,-offsetRandom.y),
		 Random.Range(offsetRandom.z,-offsetRandom.z));
			GameObject instance = (GameObject)GameObject.Instantiate(enemyGO);
			instance.transform.parent = transform;
			// Index i scales both offset and jitter, so the first enemy sits on the spawner, and
			// with offset (2,0,0) the fourth lands 6 units along x.
			instance.transform.position = transform.position + (offset+offR)*i;
			instance.transform.localScale = instance.transform.localScale*scale;
			Enemy_1 enemy = instance.GetComponent(type) as Enemy_1;
			enemy.captureScale = captureScale;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(continuous){
			delayTime += Time.deltaTime;
			if(delayTime > delay){
				delayTime = 0;
				// Captured enemies are reparented to the player, which frees a slot here.
				if(transform.childCount < amount){
					Spawn(1);
				}
			}
		}
	}

	void OnDrawGizmos(){
		Gizmos.DrawLine(this.transform.position,this.transform.position+offset);
	}
}

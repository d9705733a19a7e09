/*
 * Keeps a row of HUD cubes, one for each remaining player life, as children of this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealthCubes : MonoBehaviour {

	public JC_PlayerController player;
	public List<GameObject> cubes;
	public float spacing = 0.3f;

	// Use this for initialization
	void Start () {
		cubes = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
		if(player.lives > cubes.Count){
			// Cube i is placed spacing times i along x, so with 0.3 spacing the third cube is 0.6
			// units out.
			for(int i = 0; i < player.lives; i++){
				GameObject cube = Instantiate(Resources.Load("World/HUD/HealthCube")) as GameObject;
				cube.transform.position = transform.position+new Vector3(spacing*i,0,0);
				cube.transform.parent = this.transform;
				cubes.Add(cube);
			}
		}
		else if(player.lives < cubes.Count){
			// Only the last cube goes each frame, so losing two lives clears two cubes over two
			// frames.
			GameObject g = cubes[cubes.Count-1];
			cubes.RemoveAt(cubes.Count-1);
			Destroy(g);
		}
	}
}

/*
 * Plays the goal's end sequence once the player sets hasWon. The goal sinks over the first half of
 * winSceneLength, is then launched upward, and finally fades in the "You Win Text" and waits for
 * Jump or Fire1 to load NextLevel.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class WinTrigger : MonoBehaviour {
	public bool hasWon = false;
	public string NextLevel;
	public float winSceneLength = 5.0f;
    public float springheight = 1;
    private float winTimer;
    private Vector3 startPos;
	private bool nextLevelSwitch;
	// Use this for initialization
	void Start () {
		rigidbody.isKinematic = true;
        startPos = transform.position;
	}
	

	void Update () {
		if(hasWon){
            Vector3 pos = transform.position;
			winTimer += Time.deltaTime;
            if (winTimer < winSceneLength / 2) {
                // With winSceneLength 5 the sink lasts 2.5 s, and at 1.25 s the goal is
                // springheight/2 below its start.
                pos.y = Mathf.Lerp(startPos.y, startPos.y - springheight, winTimer / (winSceneLength / 2));
                transform.position = pos;
            }
            else if (winTimer < winSceneLength) {
                rigidbody.isKinematic = false;
                // The impulse repeats every frame of the second half.
                rigidbody.AddForce(Vector3.up * 150, ForceMode.Impulse);
            }
            else {
                GameObject youwinObject = GameObject.Find("You Win Text");
                TextMesh youwin = youwinObject != null ? youwinObject.GetComponent<TextMesh>() : null;
				// Without that text object the next level loads at once.
				if(youwin == null){
					Application.LoadLevel(NextLevel);
					return;
				}
				Color c = youwin.color;
				c.a += Time.deltaTime;
				youwin.color = c;
				nextLevelSwitch = true;
			}
			// Rising past springheight above the start freezes the goal and skips the timer to the
			// final phase.
			if(transform.position.y > startPos.y+springheight){
				rigidbody.isKinematic = true;
				winTimer = winSceneLength;
			}
		}

		if(nextLevelSwitch){
			if(Input.GetAxis("Jump")>0 || Input.GetAxis("Fire1")>0){
				Application.LoadLevel(NextLevel);
			}
		}
	}
}

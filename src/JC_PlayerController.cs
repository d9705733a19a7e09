/*
 * Drives the player ball. Update turns health and win state into death, respawn and end timers,
 * and queues jump requests; FixedUpdate turns axis input, tilt and queued jumps into rigidbody
 * forces. Collision and trigger callbacks change health, reset jumps, start the win and record
 * checkpoints. The jump flag is set in Update or AndroidMove and consumed on the next FixedUpdate.
 */
using UnityEngine;

public class JC_PlayerController : MonoBehaviour {

    public int maxHealth = 3;
    public int maxLives = 3;
    public int speed = 200;
	public int max_Jumps = 2;
	public float jumpHeight = 6f;
	public float jumpDelaySecs = 0.3f;
    public bool verticalControl;
    public bool controlled = true;
    public int health;
	public int lives;
    private bool hasWon;
	private float winCamDelay = 1.5f;
	public float restartDelay = 3.0f;
    private float endTimer;
	private bool jump;
	private bool jumpDelay;
	private float currJumpDelayTime;
	public int jumpCount;
	private bool isDead;
	private GameObject lastCheckPoint;
	private Vector3 originalScale;

    // Use this for initialization
    void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        health = maxHealth;
		lives = maxLives;
		originalScale = transform.localScale;
    }

    void Update() {

        // Any health below one, including the -1 and 0 set by out-of-bounds hits, marks death on
        // this frame.
        if (health < 1) {
            isDead = true;
        }

        if (!controlled && !isDead && hasWon) {
            endTimer += Time.deltaTime;
			if(endTimer > winCamDelay)
            {
                rigidbody.useGravity = false;
                GameObject.Find("Camera").GetComponent<FollowBall>().enabled = false;
            }
        }
        if (isDead) {
			health = 0;
            endTimer += Time.deltaTime;
            controlled = false;
            rigidbody.isKinematic = true;
			// The shrink compounds each frame: with restartDelay 3, a frame at endTimer 1.5 scales
			// by 0.5.
			transform.localScale = transform.localScale*(1-(endTimer/restartDelay));
			if(endTimer > restartDelay){
				// With no lives left the current scene reloads; otherwise a life is spent and the
				// ball returns to lastCheckPoint, which only a Respawn trigger sets.
				if(lives == 0){
           			Application.LoadLevel(Application.loadedLevel);
				}
				else{
					endTimer = 0;
					controlled = true;
                    lives--;
                    health = maxHealth;
					isDead = false;
					GameObject.Find("Camera").GetComponent<FollowBall>().enabled = true;
					transform.localScale = new Vector3(0.01f,0.01f,0.01f);
                    
                    rigidbody.isKinematic = false;
                    rigidbody.MovePosition(lastCheckPoint.transform.position);
                    rigidbody.MoveRotation(lastCheckPoint.transform.rotation);

					transform.position = lastCheckPoint.transform.position;
					transform.localScale = originalScale;
					
				}
			}
			return;
        }

		if(Input.GetButtonDown("Jump")){
			// A max_Jumps of 2 allows a double jump, and jumpDelay blocks further presses for
			// jumpDelaySecs after each one.
			if(jumpCount < max_Jumps && !jumpDelay){
				jumpCount++;
				jump = true;
				jumpDelay = true;
				
			}
		}
		if(jumpDelay){
			currJumpDelayTime += Time.deltaTime;
			if(currJumpDelayTime>jumpDelaySecs){
				currJumpDelayTime = 0;
				jumpDelay = false;
			}
		}

		if (!isDead && !hasWon && controlled && Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("Menu_0");
		}
    }

    /*
	 *  Movement code
	 */

    void FixedUpdate() {
        if(!controlled)
            return;
		AndroidMove();
		float moveVertical = 0; 
		// With full right input, speed 200 and a 0.02 s step, the doubled axis gives a force of 8.
		float moveHorizontal = Input.GetAxis("Horizontal")*2;
        if(verticalControl)
            moveVertical = Input.GetAxis("Vertical")*2;

        Vector3 movement = new Vector3(moveHorizontal, 0, moveVertical);
        rigidbody.AddForce(movement * speed * Time.deltaTime);
		if(jump){
			jump = false;
			rigidbody.AddForce(Vector3.up*jumpHeight,ForceMode.Impulse);
		}
    }

	void AndroidMove(){
		// Adding 0.5 to the forward tilt means a reading of -0.5 gives no forward push. A new
		// first touch requests a jump under the same limits as the Jump button.
		Vector3 dir = new Vector3(Input.acceleration.x,0,Input.acceleration.y+0.5f);
        rigidbody.AddForce(dir * speed * Time.deltaTime);
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				if(jumpCount < max_Jumps && !jumpDelay){
					jumpCount++;
					jump = true;
					jumpDelay = true;
				}
			}
		}
	}

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.layer == 8) {
            // Jumps refill only on layer 8 surfaces whose contact normal is within 80 degrees of
            // up.
            if (Vector3.Angle(collision.contacts[0].normal, Vector3.up) < 80) {
                jumpCount = 0;
            }
        }
        switch (collision.gameObject.tag) {
            case "OutOfBounds": {
                    health = -1;
                    break;
                }
                
            case "Enemy_1": {
                    health -= 1;
                    break;
                }
			case "Enemy_2": {
					health -= 1;
					break;
				}
            case "PowerJump": {
                    break;
                }
            case "Speed": {
                    break;
                }
            case "MovingPlatform": {
                    break;
                }
        }
    }
    void OnCollisionExit(Collision collision) {
        switch (collision.gameObject.tag) {
            case "MovingPlatform": {
                    break;
                }
        }
    }

    void OnTriggerEnter(Collider trigger) {
        switch (trigger.tag) {
            case "WinTrigger": {
					trigger.gameObject.GetComponent<WinTrigger>().hasWon = true;
                    hasWon = true;
                    // Zero bounciness and lost control stop the ball at the goal, while
                    // WinTrigger's hasWon starts its end sequence.
                    collider.material.bounciness = 0;
                    controlled = false;
                    break;
                }
            case "OutOfBounds": {
                    health = 0;
                    break;
                }
            case "Respawn": {
                    // The previous checkpoint's light goes back to white and the new one turns
                    // green, so each checkpoint needs a Light.
                    if(lastCheckPoint != null)
						lastCheckPoint.light.color = Color.white;
					lastCheckPoint = trigger.gameObject;
					lastCheckPoint.light.color = Color.green;
					break;
				}
		}
	}
}

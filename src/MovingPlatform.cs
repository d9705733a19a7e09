/*
 * Moves a platform back and forth between its start position and start plus (length, height,
 * depth). FixedUpdate advances time from 0 to 1 and flips direction at each end; Update lerps time
 * into wantedPos, and the rigidbody moves there on the next step. A waiting platform stops after
 * each return to start until platformActive is set again.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {
    public float length = 5f;
    public float height = 5;
    public float depth;
    public float speed = 10f;
    public float time;
    public bool platformActive = true;
    public bool waits;
    private float prev_L;
    private float prev_H;
    private float prev_D;
    private float prev_T;

    private bool cycle = true;

    private Vector3 start_destination;
    private Vector3 end_destination;
    private Vector3 wantedPos;
    // Use this for initialization
    void Start() {
        prev_L = length;
        prev_H = height;
        prev_D = depth;
        prev_T = time;

        start_destination = this.transform.position;
        end_destination = this.transform.position + new Vector3(length, height, depth);

        //Start waiting
        if (waits)
            platformActive = false;

    }

    void Update() {
        // The not-playing branch lets the gizmo code compute a preview position from the inspector
        // time.
        if (platformActive || !Application.isPlaying) {
            if (cycle) {
                wantedPos.x = Mathf.Lerp(start_destination.x, end_destination.x, time);
                wantedPos.y = Mathf.Lerp(start_destination.y, end_destination.y, time);
                wantedPos.z = Mathf.Lerp(start_destination.z, end_destination.z, time);
            }
            else {
                wantedPos.x = Mathf.Lerp(end_destination.x, start_destination.x, time);
                wantedPos.y = Mathf.Lerp(end_destination.y, start_destination.y, time);
                wantedPos.z = Mathf.Lerp(end_destination.z, start_destination.z, time);
            }
        }
    }

    void FixedUpdate() {
        if (platformActive) {
            // time grows by speed/10 per second: speed 10 at a 0.02 s step adds 0.02, so one leg
            // takes about a second.
            time += Time.fixedDeltaTime * speed / 10;
            if (time > 1) {
                cycle = !cycle;
                time = 0;
                if (cycle && waits)
                    platformActive = false;
            }
            rigidbody.MovePosition(wantedPos);
        }
    }

    void OnDrawGizmos() {
        if (shouldRedraw()) {
            // Rerunning Start re-snapshots the prev_ values and takes the current position as the
            // new start, so the drawn path follows edits.
            Start();
            Update();
        }
        Gizmos.DrawLine(start_destination, end_destination);
        Gizmos.DrawWireCube(wantedPos, this.transform.localScale);
    }

    void OnDrawGizmosSelected() {
        OnDrawGizmos();
    }

    private bool shouldRedraw() {
        // Changed extents force a redraw; while the editor is not playing, a changed time or a
        // moved object does too.
        if (prev_L != length || prev_H != height || prev_D != depth)
            return true;
        if (Application.isEditor) {
            if (Application.isPlaying)
                return false;
            if (time != prev_T)
                return true;
            if (start_destination != this.transform.position)
                return true;
        }
        return false;
    }
}

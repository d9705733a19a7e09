using UnityEngine;

public class HealthBarGUI : MonoBehaviour {

	public JC_PlayerController player;
	private float startWidth;

	// Use this for initialization
	void Start () {
		// Width is taken once at start as the full-health width.
		startWidth = guiTexture.pixelInset.width;
	}
	
	// Update is called once per frame
	void Update () {
		// Fraction of health left, e.g. 2 of 3 gives a bar two thirds as wide.
		float currScale = (float)player.health / player.maxHealth;
		Rect tempRect = guiTexture.pixelInset;
		tempRect.width = currScale * startWidth;
		guiTexture.pixelInset = tempRect;
	}
}

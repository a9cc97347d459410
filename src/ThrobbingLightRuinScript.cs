/*
 * Ramps a brightness value between 0 and 1 at lightThrobSpeed per second, reversing at each end,
 * and writes it to the material's red, green and blue channels.
 */
using UnityEngine;

[System.Serializable]
public class ThrobbingLightRuinScript : MonoBehaviour {
	public float lightThrobSpeed = 60.0f;

	private float fadeAmount = 1f;
	private int lightFadeDirection = -1;
	
	public void Update () {
		fadeAmount += lightFadeDirection * lightThrobSpeed * Time.deltaTime;
		
		if (lightFadeDirection == -1 && fadeAmount <= 0) {
			lightFadeDirection = 1;
			// Clamp any overshoot from the frame step.
			fadeAmount = 0.0f;
		}	
		else if (lightFadeDirection == 1 && fadeAmount >= 1f) {
			lightFadeDirection = -1;
			fadeAmount = 1;
		}
		
		Color color = renderer.material.color;
		color.r = fadeAmount;
		color.g = fadeAmount;
		color.b = fadeAmount;
		renderer.material.color = color;
	}
	
}

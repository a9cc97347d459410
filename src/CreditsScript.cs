/*
 * Plays the credits scene. A 0.5-second wait and a 10-second fade clear the black overlay while
 * Update cycles the credit lines through fade-in, hold and fade-out. OnGUI draws the title, the
 * current line at currentAlpha and the overlay on top. The first key press stops the scene
 * fade-in, then fades the overlay to opaque and the global audio volume to silent over 3 seconds
 * before loading the title-screen level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreditsScript : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	public GUISkin skin;
	string[] credits;
	/// <summary>
	/// Update moves this from fading_in to holding, then to fading_out, then back to fading_in on
	/// the next line. It ends in stopped, which Update ignores.
	/// </summary>
	private FadeState fadeState;
	private float fadeLength = 2.0f;
	private float holdLength = 5.0f;
	private float holdTimer;
	private float currentAlpha;
	/// <summary>
	/// Index into credits, starting at 0 and advanced only by GetNextCreditsLine.
	/// </summary>
	private int currentCreditsLine;
	private float overlayAlpha = 1.0f;
	private AudioListener audioListener;
	/// <summary>
	/// Set on the first key press so later presses cannot restart the exit fade.
	/// </summary>
	private bool fadingToTitle;


	public virtual void Start ()
	{
		overlayAlpha = 1.0f;
		Color startColor = GUI.color;
		startColor.a = overlayAlpha;
		GUI.color = startColor;
		
		audioListener = (AudioListener)GameObject.FindWithTag("audioListener").GetComponent("AudioListener");
		AudioListener.volume = 1.0f;
		StartCoroutine(FadeInScene());
		
		// The final empty entry is faded in and out like the others, so the sequence ends on a
		// blank line at alpha 0.
		credits = new string[7] {"A game by Lantern Works", "For Pepper the dog & Lena the girl", "Music composed by Fredric Chopin,\n" + "Performed by Nikola Varga", "Special thanks to:\n" + "Alice Moreno, Peter Vance, Dana Whitfield-Cole,\n", "Owen Hale, Nora Fisk, Rita Alvarado,\n" + "Ivy Lund, Carl Denton, Simon Reyes,", "Milo Grant, Eve Stark, Jules Moran, quillfox\n" + "Adam Norwood, Hugo Lind & Sean Parrish", string.Empty};
		fadeState = FadeState.fading_in;
		currentAlpha = 0;
		
	}
	
	public virtual void Update ()
	{
		if (fadeState == FadeState.fading_in) {
			// Alpha rises by 1/fadeLength per second: with fadeLength 2, a line takes 2 seconds to
			// appear. With the 5-second hold and 2-second fade-out, each line lasts about 9
			// seconds.
			currentAlpha += 1 / fadeLength * Time.deltaTime;
			 if (currentAlpha >= 1) {
				currentAlpha = 1;
				holdTimer = 0;
				fadeState = FadeState.holding;
			 }
		} else if (fadeState == FadeState.fading_out) {
			currentAlpha -= 1 / fadeLength * Time.deltaTime;
			if (currentAlpha <= 0) {
				currentAlpha = 0;
				fadeState = FadeState.fading_in;
				GetNextCreditsLine();
			}
		} else if (fadeState == FadeState.holding) {
			holdTimer += Time.deltaTime;
			if (holdTimer >= holdLength) {
				fadeState = FadeState.fading_out;
			}
		}
		
		// The first key press ends the fade-in and starts the one fade that loads the title scene.
		if (Input.anyKeyDown && !fadingToTitle) {
			fadingToTitle = true;
			// Stopping FadeInScene keeps it from writing overlayAlpha at the same time as the exit
			// fade.
			StopAllCoroutines();
			StartCoroutine(FadeToTitleScreen());
		}
	}
	
	public virtual void GetNextCreditsLine ()
	{
		// With 7 lines, leaving index 6 gives 7 >= 7, so the state becomes stopped instead of
		// reading past the array.
		if ((currentCreditsLine + 1) >= credits.Length) {
			fadeState = FadeState.stopped;	
		} else {
			currentCreditsLine++;
		}
	}
	
	public virtual void OnGUI ()
	{
		int nativeScreenWidth = 760;
		int nativeScreenHeight = 430;
		
		// Relative scaling: http://forum.unity3d.com/threads/73485-Relative-scaling-of-GUI-content-for-different-aspect-ratios
		Matrix4x4 backupMatrix = GUI.matrix;
		// Layout uses a 760×430 virtual canvas scaled to the screen. On a 1520×860 screen both
		// axes scale by 2.
		Matrix4x4 scaledMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(((1.0f * Screen.width) / nativeScreenWidth), ((1.0f * Screen.height) / nativeScreenHeight), 1));
		GUI.matrix = scaledMatrix;
		GUI.skin = skin;
		
		float width = 0.8f;		
		float y = 0.1f;
		float height = 0.8f;
		float x = 0.1f;
		// Gives a rect of (76, 43, 608, 344) in canvas units, inset 10% on each side.
		Rect creditsRect = new Rect((nativeScreenWidth * x), (nativeScreenHeight * y), (nativeScreenWidth * width), (nativeScreenHeight * height));

		GUILayout.BeginArea(creditsRect);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
			GUI.color = new Color(1, 1, 1, 1);
			GUILayout.Label ("Ruins", "Title");

			GUI.color = new Color(1, 1, 1, currentAlpha);
			GUILayout.Label (credits[currentCreditsLine], "Credits");
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		Color color = GUI.color;
		color.a = overlayAlpha;
		GUI.color = color;
		// The overlay is drawn after the text so its alpha dims the title and credits alike.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture, ScaleMode.StretchToFill, true, Screen.width / Screen.height);
	}
	
	public virtual IEnumerator FadeToTitleScreen ()
	{
		float startTime = Time.time;
		float fadeDuration = 3.0f;
		while ((Time.time - startTime) < fadeDuration)
		{
			// A quarter sine wave eases the overlay from 0 to 1. At 1.5 of 3 seconds, overlay is
			// sin(π/4) ≈ 0.707 and volume ≈ 0.293.
			overlayAlpha = Mathf.Lerp(0.0f, 1.0f, Mathf.Sin((Time.time - startTime)/fadeDuration * Mathf.PI * 0.5f));
			AudioListener.volume = 1.0f - overlayAlpha;
			yield return null;
		}
		
		Application.LoadLevel("LoadTitleScreen");
	}
	
	public virtual IEnumerator FadeInScene ()
	{
		yield return new WaitForSeconds(0.5f);
		float startTime = Time.time;
		float fadeDuration = 10.0f;
		while ((Time.time - startTime) < fadeDuration)
		{
			// Over 10 seconds the overlay falls from opaque along the same curve, reaching about
			// 0.293 at the 5-second mark.
			overlayAlpha = Mathf.Lerp(1.0f, 0, Mathf.Sin((Time.time - startTime)/fadeDuration * Mathf.PI * 0.5f));
			yield return null;
		}
	}
	
	public virtual void Main ()
	{
	}
	
}

/*
 * Runs the main menu. Start hides the cursor, then runs two 10-second coroutines in parallel: a
 * black overlay fades away and the camera eases to finalCameraPosition. When the pan ends, the
 * menu turns on and the title and buttons fade in. OnGUI draws the menu, moves a wrapping
 * selection with the up and down edges of the controller, and draws the overlay last so it covers
 * everything. Choosing an option starts a fade-out that raises the overlay and lowers the volume,
 * then loads a level or quits.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MainMenuScript : MonoBehaviour
{
	public Texture2D fadeOutTexture;

	public Vector3 finalCameraPosition;

	public GUISkin skin;

	public Color textColor;

	public Color buttonTextColor;

	/// <summary>
	/// Set only when PanDown finishes; until then OnGUI draws just the overlay.
	/// </summary>
	private bool menuActive;

	/// <summary>
	/// Opacity of the full-screen fadeOutTexture: 1 hides the scene and 0 shows it. It starts at 1
	/// from the constructor.
	/// </summary>
	private float overlayAlpha;

	private float guiAlpha;

	private AudioListener audioListener;

	/// <summary>
	/// Selected button: 0 Play, 1 Credits, 2 Quit.
	/// </summary>
	private int currentControlIndex;

	/// <summary>
	/// While false, SelectOptionKeyPressed always returns false.
	/// </summary>
	private bool guiReadyForKeyInput;

	private float keyDelayLength;

	/// <summary>
	/// Created in Start and updated at the top of OnGUI; its UpThisFrame and DownThisFrame flags
	/// move the selection.
	/// </summary>
	private JoystickKeyEmulator controller;

	public MainMenuScript()
	{
		overlayAlpha = 1f;
		guiReadyForKeyInput = true;
		keyDelayLength = 0.5f;
	}

	public virtual void Start()
	{
		controller = new JoystickKeyEmulator();
		Screen.showCursor = false;
		Color guiColor = GUI.color;
		guiColor.a = overlayAlpha;
		GUI.color = guiColor;
		audioListener = (AudioListener)GameObject.FindWithTag("audioListener").GetComponent("AudioListener");
		StartCoroutine(FadeInScene());
		StartCoroutine(PanDown());
	}

	public virtual IEnumerator FadeInScene()
	{
		yield return new WaitForSeconds(0.5f);
		float startTime = Time.time;
		float fadeDuration = 10f;
		while (Time.time - startTime < fadeDuration)
		{
			// Sine easing maps progress p = t/10 to sin(p·π/2), so the fade is fast at first and
			// slows near the end. At 5 s the overlay is 1 − sin(π/4) ≈ 0.29.
			overlayAlpha = Mathf.Lerp(1f, 0f, Mathf.Sin((Time.time - startTime) / fadeDuration * Mathf.PI / 2f));
			yield return null;
		}
	}

	public virtual IEnumerator PanDown()
	{
		float startTime = Time.time;
		float panDuration = 10f;
		Vector3 initialPosition = Camera.main.transform.position;
		while (Time.time - startTime < panDuration)
		{
			// Eased the same way as the fade, so the camera decelerates into its final position.
			Camera.main.transform.position = Vector3.Lerp(initialPosition, finalCameraPosition, Mathf.Sin((Time.time - startTime) / panDuration * Mathf.PI / 2f));
			yield return null;
		}
		// The menu appears only after the pan loop exits, and FadeInGUI then raises guiAlpha over
		// 3 s.
		menuActive = true;
		StartCoroutine(FadeInGUI());
	}

	public virtual IEnumerator FadeInGUI()
	{
		float startTime = Time.time;
		float fadeDuration = 3f;
		while (Time.time - startTime < fadeDuration)
		{
			guiAlpha = Mathf.Lerp(0f, 1f, Mathf.Sin((Time.time - startTime) / fadeDuration * Mathf.PI / 2f));
			yield return null;
		}
	}

	public virtual void OnGUI()
	{
		controller.Update();
		int guiWidth = 760;
		int guiHeight = 430;
		// Same 760x430 virtual canvas scaled to the screen; every rect below is in these units.
		Matrix4x4 guiMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f * Screen.width / guiWidth, 1f * Screen.height / guiHeight, 1f));
		GUI.matrix = guiMatrix;
		if (menuActive)
		{
			GUI.skin = skin;
			GUI.color = textColor;
			Color titleColor = GUI.color;
			titleColor.a = guiAlpha;
			// Takes textColor but replaces its alpha with guiAlpha, so the title fades in with
			// FadeInGUI.
			GUI.color = titleColor;
			Rect titleRect = new Rect(45f, 0f, guiWidth, guiHeight);
			GUILayout.BeginArea(titleRect);
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.Label("Ruins", "Title");
			GUILayout.Label("a game by Bluefield Games\n", "Subtitle");
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			GUI.color = buttonTextColor;
			Color buttonColor = GUI.color;
			buttonColor.a = guiAlpha;
			GUI.color = buttonColor;
			Rect menuRect = new Rect(guiWidth - 140, guiHeight - 160, 90f, 180f);
			GUILayout.BeginArea(menuRect);
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			// Up decrements and down increments. If both are reported in the same frame, up wins.
			if (controller.UpThisFrame)
			{
				currentControlIndex = currentControlIndex - 1;
			}
			else if (controller.DownThisFrame)
			{
				currentControlIndex = currentControlIndex + 1;
			}
			// Wraps at both ends: from 0, up gives -1, which becomes 2 (Quit); from 2, down gives
			// 3, which becomes 0.
			if (currentControlIndex < 0)
			{
				currentControlIndex = 2;
			}
			else if (currentControlIndex > 2)
			{
				currentControlIndex = 0;
			}
			// Control names match the selection index as a string, so the FocusControl call below
			// highlights the selected button. Selection here is driven by the key check, not by
			// the Button return value.
			GUI.SetNextControlName("0");
			GUILayout.Button("Play");
			if (SelectOptionKeyPressed() && currentControlIndex == 0)
			{
				// The first press takes the menu's key input, so no further fade starts.
				guiReadyForKeyInput = false;
				StartCoroutine(FadeOutAndStart());
			}
			GUI.SetNextControlName("1");
			GUILayout.Button("Credits");
			if (SelectOptionKeyPressed() && currentControlIndex == 1)
			{
				guiReadyForKeyInput = false;
				StartCoroutine(FadeOutAndCredits());
			}
			GUI.SetNextControlName("2");
			GUILayout.Button("Quit");
			if (SelectOptionKeyPressed() && currentControlIndex == 2)
			{
				guiReadyForKeyInput = false;
				StartCoroutine(FadeOutAndQuit());
			}
			GUI.FocusControl(currentControlIndex.ToString());
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		// The texture is tinted by whatever GUI.color holds at this point, with only its alpha
		// replaced by overlayAlpha.
		Color overlayColor = GUI.color;
		overlayColor.a = overlayAlpha;
		GUI.color = overlayColor;
		GUI.DrawTexture(new Rect(0f, 0f, guiWidth, guiHeight), fadeOutTexture, ScaleMode.StretchToFill, true, guiWidth / guiHeight);
	}

	public virtual IEnumerator FadeOutAndStart()
	{
		float startTime = Time.time;
		float fadeDuration = 3f;
		while (Time.time - startTime < fadeDuration)
		{
			overlayAlpha = Mathf.Lerp(0f, 1f, Mathf.Sin((Time.time - startTime) / fadeDuration * Mathf.PI / 2f));
			// Volume falls as the overlay rises: at 1.5 s the overlay is sin(π/4) ≈ 0.71, so
			// volume ≈ 0.29. After 3 s the game level loads.
			AudioListener.volume = 1f - overlayAlpha;
			yield return null;
		}
		Application.LoadLevel("LoadGameWorld");
	}

	public virtual IEnumerator FadeOutAndCredits()
	{
		float startTime = Time.time;
		float fadeDuration = 3f;
		while (Time.time - startTime < fadeDuration)
		{
			overlayAlpha = Mathf.Lerp(0f, 1f, Mathf.Sin((Time.time - startTime) / fadeDuration * Mathf.PI / 2f));
			// Same 3-second eased fade and volume drop, ending in the credits level.
			AudioListener.volume = 1f - overlayAlpha;
			yield return null;
		}
		Application.LoadLevel("LoadCredits");
	}

	public virtual IEnumerator FadeOutAndQuit()
	{
		float startTime = Time.time;
		float fadeDuration = 3f;
		while (Time.time - startTime < fadeDuration)
		{
			overlayAlpha = Mathf.Lerp(0f, 1f, Mathf.Sin((Time.time - startTime) / fadeDuration * Mathf.PI / 2f));
			// Same fade, ending by quitting the application.
			AudioListener.volume = 1f - overlayAlpha;
			yield return null;
		}
		Application.Quit();
	}

	private bool SelectOptionKeyPressed()
	{
		// Return or keypad Enter on release, or the Run button on press, while the menu takes key input.
		return guiReadyForKeyInput && (Input.GetKeyUp("return") || Input.GetKeyUp("enter") || Input.GetButtonDown("Run"));
	}

	/// <summary>
	/// Blocks key selection for delayLength seconds, then turns it back on.
	/// </summary>
	public virtual IEnumerator SetGuiKeyDelay(float delayLength)
	{
		guiReadyForKeyInput = false;
		yield return new WaitForSeconds(delayLength);
		guiReadyForKeyInput = true;
	}
}

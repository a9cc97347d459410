/*
 * Shows a pulsing "Loading ..." label while the level named in levelName loads in the background.
 * Start launches an endless fade loop that keeps rewriting guiAlpha, and OnGUI reads guiAlpha on
 * every GUI pass to set the label's transparency.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LoadingScreenText : MonoBehaviour
{
	public string levelName;

	public GUISkin skin;

	public float guiAlpha = 1f;

	public virtual IEnumerator Start()
	{
		StartCoroutine(FadeText());
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		yield return async;
	}

	public virtual IEnumerator FadeText()
	{
		for (;;)
		{
			yield return StartCoroutine(FadeAlpha(1f, 0f, 1f));
			yield return StartCoroutine(FadeAlpha(0f, 1f, 1f));
		}
	}

	public virtual IEnumerator FadeAlpha(float from, float to, float duration)
	{
		float startTime = Time.time;
		while (Time.time - startTime < duration)
		{
			// The fade is linear: fading 1 to 0 over 1 s gives 0.5 at 0.5 s. The loop exits
			// without writing the exact end value.
			guiAlpha = Mathf.Lerp(from, to, (Time.time - startTime) / duration);
			yield return null;
		}
	}

	public virtual void OnGUI()
	{
		int guiWidth = 760;
		int guiHeight = 430;
		// Scales a 760x430 layout to the real screen, so the label rect keeps the same relative
		// place at any resolution.
		Matrix4x4 guiMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f * Screen.width / guiWidth, 1f * Screen.height / guiHeight, 1f));
		GUI.matrix = guiMatrix;
		GUI.skin = skin;
		Color guiColor = GUI.color;
		guiColor.a = guiAlpha;
		GUI.color = guiColor;
		Rect loadingTextRect = new Rect(320f, 200f, 200f, 80f);
		GUI.Label(loadingTextRect, "Loading ...");
	}
}

using UnityEngine;

[System.Serializable]
public enum TextAnimationState {
	/// <summary>
	/// Fixed values keep serialized fields stable.
	/// </summary>
	appearing = 0,	// currently fading in from black
	complete = 1	// currently displaying full text
};

using UnityEngine;

/*
 * Used to store whether the player is currently open to be interrupted
 */

[System.Serializable]
public enum GamePlayState {
	/// <summary>
	/// Fixed values keep saved or serialized states stable.
	/// </summary>
	world = 0, //they are open to talk, explore, etc.
	dialog = 1 //they should not be interrupted for any reason
};

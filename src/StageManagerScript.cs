/*
 * Keeps the play state, and Awake points the static instance here.
 */
using UnityEngine;

[System.Serializable]
public class StageManagerScript : MonoBehaviour
{
	public static StageManagerScript instance;
	public GamePlayState gamePlayState = GamePlayState.world;

	public virtual void Awake ()
	{
		instance = this;
	}
}

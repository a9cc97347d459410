/*
 * Four serializable fade phases: fading out, fading in, holding, stopped.
 */
using UnityEngine;

[System.Serializable]
public enum FadeState {
	fading_out = 0,
	fading_in = 1,
	holding = 2,
	stopped = 3
}

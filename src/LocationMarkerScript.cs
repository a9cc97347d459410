/*
 * Draws a translucent blue 4-unit cube at this object's position as an editor gizmo. Update does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LocationMarkerScript : MonoBehaviour
{
	public GameObject rabbit;

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = new Color(0f, 0f, 1f, 0.75f);
		Gizmos.DrawCube(transform.position, new Vector3(4f, 4f, 4f));
	}

	public virtual void Update()
	{
	}
}

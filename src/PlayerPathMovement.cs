/*
 * On Fire1, picks a ground point under the mouse and asks the Seeker component on this object for
 * a path from the current position to it. PathComplete and PathError only log the result. This
 * component does not check the play state and moves nothing itself.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPathMovement : MonoBehaviour
{
	public float speed;

	public float minDistance;

	public GameObject animationObject;

	private Vector3 targetPosition;

	private Vector3 startPoint;

	private RaycastHit currentHit;

	private bool isMoving;

	public PlayerPathMovement()
	{
		speed = 10f;
		minDistance = 0.25f;
	}

	public virtual void Start()
	{
		animationObject.animation.Play("idle");
	}

	public virtual void Update()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			UpdateTargetPosition();
		}
	}

	public virtual void UpdateTargetPosition()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		int layer_mask = 256;
		// Only a hit on the layers in mask 256 starts a path request; a miss leaves the earlier
		// target unchanged.
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layer_mask))
		{
			startPoint = transform.position;
			targetPosition = hit.point;
			((Seeker)GetComponent(typeof(Seeker))).StartPath(transform.position, targetPosition);
		}
	}

	/// <summary>
	/// Receives the path's waypoints and logs each one between start and end markers.
	/// </summary>
	public virtual void PathComplete(Vector3[] points)
	{
		Debug.Log("got path:");
		foreach (Vector3 point in points)
		{
			Debug.Log(point);
		}
		Debug.Log("end path");
	}

	public virtual void PathError()
	{
		Debug.Log("Pathfinding error.");
	}
}

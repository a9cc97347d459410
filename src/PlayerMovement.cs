/*
 * Click-to-move controller that acts only in the world play state. On Fire1, a ray from the mouse
 * picks a ground point on the masked layers. Each frame after that, the character steps straight
 * toward the point at speed units per second, facing it and playing walk. Within minDistance it
 * snaps onto the point and goes idle. UpdateOrientation can instead stand the character on the
 * ground below it, aligned to the surface normal.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMovement : MonoBehaviour
{
	public float speed;

	public float minDistance;

	public GameObject animationObject;

	private Vector3 targetPosition;

	private Vector3 startPoint;

	private float startTime;

	/// <summary>
	/// Last ground hit found by UpdateOrientation.
	/// </summary>
	private RaycastHit currentHit;

	private bool isMoving;

	public PlayerMovement()
	{
		speed = 10f;
		minDistance = 0.25f;
	}

	public virtual void Start()
	{
		animationObject.animation.Play("idle");
		targetPosition = transform.position;
	}

	public virtual void Update()
	{
		if (StageManagerScript.instance.gamePlayState != GamePlayState.world)
		{
			return;
		}
		if (Input.GetButtonDown("Fire1"))
		{
			UpdateTargetPosition();
		}
		UpdateMovement();
	}

	public virtual void UpdateTargetPosition()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// 256 is a layer bitmask; Raycast counts only colliders on the layers it sets.
		int layer_mask = 256;
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layer_mask))
		{
			startPoint = transform.position;
			targetPosition = hit.point;
			startTime = Time.time;
		}
		isMoving = true;
	}

	public virtual void UpdateMovement()
	{
		if (!isMoving)
		{
			return;
		}
		// Stops within minDistance, then snaps; a step never goes past the target.
		if (!(Vector3.Distance(transform.position, targetPosition) <= minDistance))
		{
			// Direction comes from the startPoint-to-target segment, not from the current
			// position, so the path stays one straight line.
			Vector3 direction = (targetPosition - startPoint).normalized;
			// The step is capped at the remaining distance: at speed 10 and 0.05 s it is 0.5, but
			// with 0.3 left it moves only 0.3.
			transform.position = transform.position + direction * Mathf.Min(speed * Time.deltaTime, Vector3.Distance(transform.position, targetPosition));
			transform.LookAt(targetPosition);
			animationObject.animation.CrossFade("walk", 0.125f);
		}
		else
		{
			transform.position = targetPosition;
			animationObject.animation.CrossFade("idle", 0.125f);
			isMoving = false;
		}
	}

	public virtual void UpdateOrientation()
	{
		int layer_mask = 256;
		// The ray starts localScale.y above the pivot along local up and points along local down.
		Vector3 feetDirection = transform.TransformDirection(Vector3.up * (-1));
		Vector3 feetPosition = transform.position + transform.TransformDirection(Vector3.up * transform.localScale.y);
		RaycastHit hit;
		if (Physics.Raycast(feetPosition, feetDirection, out hit, float.PositiveInfinity, layer_mask))
		{
			Vector3 hitNormal = hit.normal;
			// Faces the target with the ground normal as up, then places the pivot on the hit
			// point.
			transform.LookAt(targetPosition, hitNormal);
			currentHit = hit;
			transform.position = hit.point;
		}
	}
}

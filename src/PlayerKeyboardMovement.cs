/*
 * Moves the character by the Horizontal and Vertical axes relative to the main camera's facing on
 * the ground plane, only while StageManagerScript reports the world play state. Holding Run
 * switches to runSpeed and plays the run animation 1.2 times faster. Any input under the threshold
 * crossfades to idle; otherwise the character moves, turns to the input direction and crossfades
 * to run.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class PlayerKeyboardMovement : MonoBehaviour
{
	public float walkSpeed;

	public float runSpeed;

	private float speed;

	private CharacterController controller;

	public PlayerKeyboardMovement()
	{
		walkSpeed = 20;
		runSpeed = 40;
		speed = walkSpeed;
	}

	public virtual void Start()
	{
		animation["idle"].wrapMode = WrapMode.ClampForever;
		animation["run"].wrapMode = WrapMode.Loop;
		animation["idle"].layer = -1;
		animation["run"].layer = -1;
		animation.Stop();
		controller = (CharacterController)GetComponent(typeof(CharacterController));
	}

	public virtual void Update()
	{
		if (StageManagerScript.instance.gamePlayState != GamePlayState.world)
		{
			return;
		}
		if (Input.GetButton("Run"))
		{
			speed = runSpeed;
			animation["run"].speed = 1.2f;
		}
		else
		{
			speed = walkSpeed;
			animation["run"].speed = 1f;
		}
		Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
		forward.y = 0f;
		forward = forward.normalized;
		// Right is forward turned 90° clockwise about Y: forward (0,0,1) gives right (1,0,0).
		Vector3 right = new Vector3(forward.z, 0f, -forward.x);
		float horizontal = Input.GetAxis("Horizontal");
		float vertical = Input.GetAxis("Vertical");
		Vector3 direction = horizontal * right + vertical * forward;
		// Input below 0.1 counts as none, so small stick drift stays idle. Larger input is
		// normalized, so diagonals move no faster than straight lines.
		if (!(direction.magnitude >= 0.1f))
		{
			animation.CrossFade("idle", 0.125f);
			return;
		}
		direction = direction.normalized;
		controller.SimpleMove(direction * speed);
		transform.rotation = Quaternion.LookRotation(direction);
		animation.CrossFade("run", 0.125f);
	}
}

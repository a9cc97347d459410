using UnityEngine;
using System.Collections;

/* When the player's bird lands at a perch, this script will fly the camera to a
 * pre-defined position and keep it locked there.
 */
 
[System.Serializable]
public class CameraPerchNavigationScript : MonoBehaviour
{
	public GameObject player;
	public GameObject startPerch;
	public float timeToMove = 1.5f;
	public float snapDistance = 1;
	public Vector3 overworldPositionAdjustment = new Vector3(64.0f, 190.0f, 90.0f);
	private bool followCharacter = true;
	private bool isOverworld;
	private Vector3 currentOverworldPosition;
	public float lookAtPlayerSpeed = 2.5f;
	public float dampTime = 0.3f;
	private Vector3 velocity = Vector3.zero;
	
	public virtual void Start ()
	{
		// Start the game at a specific perch if one is set
		if (startPerch) {
			// Requires a child named "Camera" under the perch, else this throws.
			GameObject perchCamera = startPerch.transform.Find("Camera").gameObject;
			transform.position = perchCamera.transform.position;
			transform.rotation = perchCamera.transform.rotation;
			isOverworld = false;
		} else {
			isOverworld = true;
		}
	}
		
	public virtual void Update ()
	{
		if (isOverworld) {
			UpdateOverworld();			
		}
	}
	
	/// <summary>
	/// Clearing isOverworld first stops Update from fighting the tweens each frame.
	/// </summary>
	public virtual void FlyToPosition (Vector3 _targetPosition, Quaternion _targetRotation)
	{
		// Disable overworld flight
		isOverworld = false;
					
		// Animate position
		iTween.MoveTo(gameObject, new Hashtable{{"position", _targetPosition}, {"time", timeToMove}, {"easeType", "easeInOutSine"}});
		
		// Animate rotation
		iTween.RotateTo(gameObject, new Hashtable{{"rotation", _targetRotation.eulerAngles}, {"time", timeToMove}, {"easeType", "easeInOutSine"}});		
	}

	public virtual void FlyToOverworld ()
	{
		// Overworld following resumes at once from wherever the tween left the camera.
		iTween.Stop(gameObject);
		isOverworld = true;
	}
	
	public virtual void UpdateOverworld ()
	{
		// Keep track of the player's current position
		Vector3 playerPosition = player.transform.position;
		
		
		// Constrain player position to game boundaries
		float playerBoundaryZMin = -248;
		// Clamp only the copy used for the camera target; the player itself can go past these
		// bounds.
		float playerBoundaryZMax = 470;
		float playerBoundaryXMin = -320;
		float playerBoundaryXMax = 200;
		
		if (playerPosition.z < playerBoundaryZMin)
			playerPosition.z = playerBoundaryZMin;
		if (playerPosition.z > playerBoundaryZMax)
			playerPosition.z = playerBoundaryZMax;
		if (playerPosition.x < playerBoundaryXMin)
			playerPosition.x = playerBoundaryXMin;
		if (playerPosition.x > playerBoundaryXMax)
			playerPosition.x = playerBoundaryXMax;
		
		
		// Keep track of where we want the camera to move to
		Vector3 adjustedPlayerPosition = playerPosition + overworldPositionAdjustment;
		
		// Get the position of the player in screen space
		Vector3 screenPoint = camera.WorldToViewportPoint(playerPosition);
		
		// Get the delta of our desired position vs where the player is currently
		Vector3 delta = adjustedPlayerPosition - camera.ViewportToWorldPoint(Vector3.zero);
		
		// Keep track of where the camera is now + our delta
		var destination = transform.position + delta;
		
		// Use the SmoothDamp, instead of MoveTowards
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
		
		// Re-orient the camera to face the player
		Quaternion targetRotation = Quaternion.LookRotation(playerPosition - transform.position);
		// Slerp by deltaTime times speed eases toward facing the player rather than snapping.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * lookAtPlayerSpeed);
	}
	
	public virtual void CompleteOverworldTransition ()
	{
		isOverworld = true;
	}
	
	public virtual void Main ()
	{
	}
	
}

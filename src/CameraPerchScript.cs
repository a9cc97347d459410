/*
 * A perch trigger drives the main camera: when the Player-tagged object enters and the linked
 * location marker has a rabbit, the camera flies to this perch's child "Camera". When the Player
 * leaves, the camera returns to overworld following.
 */
using UnityEngine;

[System.Serializable]
public class CameraPerchScript : MonoBehaviour
{
	public GameObject locationObject;
	private CameraPerchNavigationScript mainCameraPerchNavigationComponent;
	private Transform cameraTransform;
	
	public virtual void Start ()
	{
		GameObject mainCamera = Camera.main.gameObject;
		// Start requires the main camera to carry CameraPerchNavigationScript, since both trigger
		// handlers call it.
		mainCameraPerchNavigationComponent = (CameraPerchNavigationScript)mainCamera.GetComponent(typeof(CameraPerchNavigationScript));
		
		cameraTransform = transform.Find("Camera");

	}
	
	public virtual void OnTriggerEnter (Collider other)
	{
		LocationMarkerScript associatedLocationMarkerScript = (LocationMarkerScript)locationObject.GetComponent(typeof(LocationMarkerScript));
		if (associatedLocationMarkerScript.rabbit != null && other.gameObject.tag == "Player")
			mainCameraPerchNavigationComponent.FlyToPosition(cameraTransform.position, cameraTransform.rotation);	
	}
	
	public virtual void OnTriggerExit (Collider other)
	{
		// Exit does not check the rabbit, so leaving restores overworld following even if entering
		// moved nothing.
		if (other.gameObject.tag == "Player")
			mainCameraPerchNavigationComponent.FlyToOverworld();
	}
	
	public virtual void Main ()
	{
	}
	
}

/*
 * Orbits the object around the world point origin: Start shifts it distance units along world x,
 * then each frame it turns about origin's vertical axis at speed degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class BirdMovementScript : MonoBehaviour
{	
	private GameObject player;
	public Vector3 origin;
	public float distance = 50f;
	public float speed = 20;

	public virtual void Start ()
	{
		float xPosition = transform.position.x + distance;
		Vector3 position = transform.position;
		position.x = xPosition;
		transform.position = position;
	}
	
	public virtual void Update ()
	{
		// Rotate continuously around the specified origin
		transform.RotateAround(origin, Vector3.up, speed * Time.deltaTime);
	}
	
	public virtual void Main ()
	{
	}
	
}

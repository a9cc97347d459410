/*
 * Repeatedly flies the bird past the player toward a randomly chosen object tagged "rabbit",
 * pausing 3 seconds between passes and polling every 3 seconds while none exist. Each pass
 * teleports the bird to the player, turns it horizontally toward the rabbit and backs it off by
 * flightRadius. It then flies forward at a fixed height until it has covered 2.2 times that
 * radius, ending 1.2 radii beyond the player.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BirdGuidanceMovementScript : MonoBehaviour
{
	public GameObject player;
	public float speed = 20.0f;
	public float flightRadius = 1838;
	
	public virtual void Start ()
	{
		StartCoroutine(GuidePlayerToRabbits());
	}
	
	public virtual void Stop ()
	{
	}
	
	public virtual IEnumerator GuidePlayerToRabbits ()
	{
		for(;;) {
			GameObject[] rabbitInstances = GameObject.FindGameObjectsWithTag("rabbit");
			if (rabbitInstances.Length <= 0) {
				yield return new WaitForSeconds(3);
				continue;
			}
			
			// The int overload of Random.Range excludes its maximum, so the index always falls
			// inside the array.
			int targetRabbitIndex = Random.Range(0, rabbitInstances.Length);
			
			GameObject targetRabbit = rabbitInstances[targetRabbitIndex];
			transform.position = player.transform.position;
			transform.LookAt(targetRabbit.transform);
			
			// Pitch and roll are zeroed so only yaw remains and every Translate stays horizontal.
			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.x = 0;
			transform.eulerAngles = eulerAngles;
			eulerAngles = transform.eulerAngles;
			eulerAngles.z = 0;
			transform.eulerAngles = eulerAngles;
			transform.Translate((Vector3.forward * -flightRadius));
			
			// The bird heads toward the target rabbit, held at a height of one unit
			float distance = 0;
			// With the defaults the pass covers 1838 × 2.2 = 4043.6 units, about 202 seconds at
			// speed 20.
			while (distance < flightRadius*2.2f) {
				transform.Translate(Vector3.forward * speed * Time.deltaTime);
				float heightAdjustment = 1.0f;
				Vector3 position = transform.position;
				position.y = heightAdjustment;
				transform.position = position;
				distance += speed * Time.deltaTime;
				yield return null;
			}
			
			yield return new WaitForSeconds(3);
		}
	}
	
	public virtual void Main ()
	{
	}
	
}

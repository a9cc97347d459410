/*
 * Every frame, switches this object's Light off while the Player-tagged object is within
 * minDistance and back to baseIntensity beyond it.
 */
using UnityEngine;

[System.Serializable]
public class ClickerTargetScript : MonoBehaviour
{
	public float baseIntensity = 4.0f;
	public float minDistance = 10;
	private Light lightComponent;
	private GameObject player;
	
	public virtual void Start ()
	{
		lightComponent = (Light)GetComponent(typeof(Light));
		player = GameObject.FindWithTag("Player");
	}
	
	public virtual void Update ()
	{
		float distance = Vector3.Distance(player.transform.position, transform.position);
		
		// The comparison is inclusive, so at exactly 10 units the light is off.
		if (distance <= minDistance)
		{
			lightComponent.intensity = 0;
		}
		else
		{
			lightComponent.intensity = baseIntensity;
		}
	}
	
	public virtual void Main ()
	{
	}
	
}

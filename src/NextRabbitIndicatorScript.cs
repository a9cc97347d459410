/*
 * Makes the attached Light throb. Each frame its intensity moves linearly at lightThrobSpeed per
 * second, and it reverses and clamps at minLightIntensity and maxLightIntensity.
 */
using System;
using UnityEngine;

[Serializable]
public class NextRabbitIndicatorScript : MonoBehaviour
{
	public float lightThrobSpeed;

	public float maxLightIntensity;

	public float minLightIntensity;

	private Light lightComponent;

	/// <summary>
	/// -1 dims and +1 brightens; the light starts by dimming.
	/// </summary>
	private int lightFadeDirection;

	public NextRabbitIndicatorScript()
	{
		lightThrobSpeed = 60f;
		maxLightIntensity = 8f;
		lightFadeDirection = -1;
	}

	public virtual void Start()
	{
		lightComponent = (Light)GetComponent(typeof(Light));
	}

	public virtual void Update()
	{
		// With the defaults (speed 60, max 8, min 0), one full swing takes 8/60 ≈ 0.13 s.
		lightComponent.intensity = lightComponent.intensity + lightFadeDirection * lightThrobSpeed * Time.deltaTime;
		if (lightFadeDirection == -1 && !(lightComponent.intensity > minLightIntensity))
		{
			lightFadeDirection = 1;
			lightComponent.intensity = minLightIntensity;
		}
		else if (lightFadeDirection == 1 && !(lightComponent.intensity < maxLightIntensity))
		{
			lightFadeDirection = -1;
			lightComponent.intensity = maxLightIntensity;
		}
	}
}

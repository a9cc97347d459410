// Stand-in for the iTween tweening asset: MoveTo and RotateTo with the keys "position" / "rotation" (euler
// angles), "time" and "easeType" ("easeInOutSine"; any other is linear). Each call adds a tween component
// that moves or turns its object from where it is to the target, frame by frame, ends exactly there and
// then removes itself. Stop removes the object's tweens where they are.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private bool turns;
	private float time;
	private float elapsed;
	private bool sine;
	private Vector3 fromPosition;
	private Vector3 toPosition;
	private Quaternion fromRotation;
	private Quaternion toRotation;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args).toPosition = (Vector3)args["position"];
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		tween.turns = true;
		tween.toRotation = Quaternion.Euler((Vector3)args["rotation"]);
	}

	public static void Stop(GameObject target)
	{
		target.components.OfType<iTween>().ToList().ForEach(Destroy);
	}

	private static iTween Launch(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.time = Convert.ToSingle(args["time"]);
		tween.sine = (string)args["easeType"] == "easeInOutSine";
		tween.fromPosition = target.transform.position;
		tween.fromRotation = target.transform.rotation;
		return tween;
	}

	public virtual void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / time, 1f);
		float eased = sine ? (1f - MathF.Cos(MathF.PI * t)) / 2f : t;
		if (turns)
			transform.rotation = t < 1f ? Quaternion.Slerp(fromRotation, toRotation, eased) : toRotation;
		else
			transform.position = t < 1f ? Vector3.Lerp(fromPosition, toPosition, eased) : toPosition;
		if (t >= 1f)
			Destroy(this);
	}
}

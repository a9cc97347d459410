// Stand-in for the pathfinding asset's Seeker: no grid or graph, a path is the straight segment from start
// to end, found when no solid collider off the ground's layer (8) lies across it. The answer goes to the
// object's scripts as PathComplete(points) or PathError().
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public void StartPath(Vector3 start, Vector3 end)
	{
		RaycastHit hit;
		if (Physics.Raycast(start, end - start, out hit, Vector3.Distance(start, end), ~(1 << 8)))
			gameObject.SendMessage("PathError");
		else
			gameObject.SendMessage("PathComplete", new Vector3[] { start, end });
	}
}

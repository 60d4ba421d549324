/*
 * Spawns a random pooled power-up at startAt, at a random height between the depth limits, and
 * re-enables its renderer, collider and Trail child.
 */
using UnityEngine;

public class PowerupLayer : MovingLayer 
{
	public float minDepth, maxDepth;

	//spawn element in certain range
	protected override void SpawnElement(bool inMiddle)
	{
		if(!canSpawn)
			return;

		Transform element = inactive[Random.Range(0, inactive.Count)];
		element.transform.position = new Vector3(startAt, Random.Range(maxDepth, minDepth), 0f);
		element.GetComponent<Renderer>().enabled = true;
		element.GetComponent<Collider2D>().enabled = true;
		element.transform.FindChild("Trail").gameObject.SetActive(true);
		element.gameObject.SetActive(true);

		// It is moved to the active list, so it cannot be picked again while active.
		inactive.Remove(element);
		activeElements.Add(element);
	}
}

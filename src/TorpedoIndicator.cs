/*
 * Bobs the object vertically above its height at enable time on a sine of time, keeping x and z,
 * unless paused.
 */
using UnityEngine;

public class TorpedoIndicator : MonoBehaviour
{
	public float speed = 5f;
	public float distance = 1f;
	private float offset;
	private Vector3 nextPos = new Vector3();
	private float originalPos;
	private bool paused;
	
	private void OnEnable(){
		originalPos = transform.position.y;
		paused = false;
	}
	
	private void Update(){
		if(!paused){
			// With distance 1, sin -1 gives 0 and sin 1 gives 1, so the object rises above
			// originalPos and never dips below.
			offset = (1f + Mathf.Sin(Time.time * speed)) * distance / 2f;
			nextPos = transform.position;
			nextPos.y = originalPos + offset;
			transform.position = nextPos;
		}
	}
	
	public void SetPauseState(bool newState){
		paused = newState;
	}
}

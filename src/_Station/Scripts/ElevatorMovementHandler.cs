using System;
using UnityEngine;
[Serializable]
public class ElevatorMovementHandler : MonoBehaviour
{
	
	private bool blocking_request = true;
	private float speed = .5f;
	
	public AudioSource moving_sound;
	private bool moving_sound_playing;
	
	public virtual void  Update (){
		// World y of the target floor: target_level 2 with y_scale 4 gives 8.05. The .05 offset
		// applies at every level.
		var target = (CreateStation.target_level) * CreateStation.y_scale + .05f;// elevator floor of y=0
		
		
		// Moves 0.5 units/s toward target. Only an exact match reaches the stop branch.
		if (target > transform.position.y) {
			
			// set moving sound to play; called once
			if (!moving_sound_playing)
			{
				moving_sound.Play();
				moving_sound_playing = true;
			}
			
			Vector3 up_position = transform.position;
			up_position.y = transform.position.y + Time.deltaTime * speed;
			transform.position = up_position;
			
		} else if (target < transform.position.y) {
			
			// set moving sound to play; called once
			if (!moving_sound_playing)
			{
				moving_sound.Play();
				moving_sound_playing = true;
			}
			
			Vector3 down_position = transform.position;
			down_position.y = transform.position.y - Time.deltaTime * speed;
			transform.position = down_position;
			
		} else {
			// elevator done
			
			// set moving sound to stop
			moving_sound.Stop();
			moving_sound_playing = false;
			
			// set the boolean for checking elevator input to done
			blocking_request = false;
		}
		
		// clamp the transform
		if (blocking_request) {
		// Snaps to target once within Time.deltaTime of it. Without the snap, the exact-equality
		// stop would rarely be met. One frame's step (speed * deltaTime) is half that window, so
		// the snap comes before an overshoot.
		if (Mathf.Abs(target - transform.position.y) < Time.deltaTime) {
			Vector3 clamped_position = transform.position;
			clamped_position.y = target;
			transform.position = clamped_position;
		}
		}
		
		// sync target_level with current_level
		if (!blocking_request) {
			// Once at rest, target_level is overwritten with current_level.
			CreateStation.target_level = CreateStation.current_level;
			blocking_request = true;
		}
	}
	public static void Main ()
	{
	}
}

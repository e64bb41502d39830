/*
 * Slides a door upward while the player's collider is inside its trigger and back down after the
 * player leaves. FixedUpdate sets the open flag from trigger state, the Use input or auto_open,
 * with override_open forcing it on. It then moves a normalized door_y from 0 (closed) toward 1
 * (open) and places the door at orig_y plus door_y times open_height. Start records orig_y, the
 * resting height that every later position is measured from.
 */
using System;
using UnityEngine;
[Serializable]
public class DoorOpen : MonoBehaviour
{
	
	
	private bool open;
	private float open_speed = 2.0f;
	private float close_speed = 2.0f;
	public float open_height = 1.0f;
	private float auto_close_delay = 1;
	public bool auto_open;
	private float auto_close_delay_dt;
	private float orig_y;
	private float door_y;
	public bool override_open;
	private Vector3 t_position;
	private bool player_nearby = false;

	
	// EVENTS
	public virtual void  OnTriggerEnter (Collider other){
		if (CreateStation.t_player.GetComponent<Collider>() == other)
		player_nearby = true;
	}
	
	public virtual void  OnTriggerExit (Collider other){
		if (CreateStation.t_player.GetComponent<Collider>() == other)
		player_nearby = false;
	}
	
	public DoorOpen (){
		auto_close_delay_dt = auto_close_delay;
	}
	
	public virtual void  Start (){
		t_position = transform.position;
		orig_y = t_position.y;
	}
	
	public virtual void  FixedUpdate (){
		if (player_nearby) {
		
			if (!open)
				if (auto_open || (!PauseGame.paused && Input.GetAxis("Use") != 0)) {
					shared_sfx.door.Play();
					open = true;
					auto_close_delay_dt = auto_close_delay;
				}
			
		} else {
		
			// The close countdown runs only once door_y has reached exactly 1; with
			// auto_close_delay 1 and a 0.02 s step, it closes after 50 steps outside the trigger.
			if (door_y == 1) {
				
				auto_close_delay_dt = Mathf.Max(auto_close_delay_dt - Time.fixedDeltaTime, 0);
				
				if (open && (!(auto_close_delay_dt > 0))) {
					shared_sfx.door.pitch = UnityEngine.Random.Range(0.9f,1.1f);
					shared_sfx.door.Play();
					open = false;
				}
			}
		}
		
		
		
		// handle level geo override (elevator doors, etc)
		if (override_open)
		open = true;
		
		
		// handle door movement
		var old_door_y = door_y;
		// With open_speed 2, a full open takes 0.5 s of fixed steps; clamping to 1 and 0 lets
		// door_y equal those ends exactly, which the checks above compare against.
		if (open && door_y != 1) door_y = Mathf.Min(door_y + Time.fixedDeltaTime * open_speed, 1);
		else if (!open && door_y != 0) door_y = Mathf.Max(door_y - Time.fixedDeltaTime * close_speed, 0);
		
		if (old_door_y != door_y) {
			Vector3 door_position = transform.position;
			door_position.y = (orig_y + door_y * open_height);
			transform.position = door_position;
		}
		
	}
	public static void Main ()
	{
	}
}

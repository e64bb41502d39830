/*
 * Elevator down button. While hovered within use_range of the main camera, it shows a prompt
 * naming the next lower floor. On Use it lowers CreateStation.target_level by one, not below
 * -CreateStation.y_size, and sets the shared use-sound flag. change_floor_ready acts as a latch,
 * so holding Use moves only one floor; it starts false, so Use must first be seen released while
 * hovering.
 */
using System;
using UnityEngine;
[Serializable]
public class ElevatorDownHandler : MonoBehaviour
{
	
	private bool show_use = false;
	private bool looking_at = false;	
	public Texture use_key;
	private float use_range = 3;
	public GUIStyle hudcf_text;

	private Camera current_camera;
	
	private bool change_floor_ready;
	
	public virtual void  Start (){
		current_camera = Camera.main;
	}
	
	
	// conversions from world to map
		public virtual float map_room_position_x (){
			// x and z round to the nearest map cell, while y floors to the level holding the
			// object; x 7.6 with x_scale 4 gives floor(1.9 + 0.5) = 2.
			return Mathf.Floor(transform.position.x / CreateStation.x_scale + .5f);
		}
		
		public virtual float map_room_position_y (){
			return Mathf.Floor(transform.position.y / CreateStation.y_scale);
		}
		
		public virtual float map_room_position_z (){
			return Mathf.Floor(transform.position.z / CreateStation.z_scale + .5f);
		}
	
	
	
	// EVENTS
	public virtual void  OnMouseEnter (){
		looking_at = true;
	}
	
	public virtual void  OnMouseExit (){
		looking_at = false;
	}
	
	public virtual void  OnGUI (){
		if (show_use) {
		
		GUI.DrawTexture(new Rect((Screen.width / 2 - 48 / 2), (Screen.height / 2 - 48 / 2), 48, 48), use_key);
		
		// At the lowest level, the label shows the current target instead of a floor below it.
		if (CreateStation.target_level == -CreateStation.y_size)
		GUI.Label(new Rect((Screen.width / 2 - 48 / 2), (Screen.height / 2 + 48 / 2), 48, 48), "BOTTOM FLOOR: " + CreateStation.target_level, hudcf_text);
		else
		GUI.Label(new Rect((Screen.width / 2 - 48 / 2), (Screen.height / 2 + 48 / 2), 48, 48), "GO DOWN TO FLOOR: " + (CreateStation.target_level - 1), hudcf_text);
		}
	}
	
	public virtual void  Update (){
		
		if (looking_at) {
		var distance = Vector3.Distance(transform.position, current_camera.transform.position);
		show_use = distance < use_range;
		} else
		show_use = false;
		
		
		if (looking_at && show_use)
		{
			if (!PauseGame.paused && Input.GetAxis("Use") != 0 && change_floor_ready) {
				CreateStation.sfx_use_play = true;
				change_floor_ready = false;
				// Clamping to -y_size keeps the target inside the station's level range.
				CreateStation.target_level = Mathf.Max(-CreateStation.y_size, CreateStation.target_level - 1);
			}
			
			if (Input.GetAxis("Use") == 0)
				change_floor_ready = true;	
		}
	}
	public static void Main ()
	{
	}
}

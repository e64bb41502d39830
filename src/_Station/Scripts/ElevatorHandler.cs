/*
 * Shows a full-screen station status text while the cursor is over this object and the main camera
 * is within use_range. The range check runs in FixedUpdate, so show_use changes only on physics
 * steps, even though the mouse events set looking_at at once. It changes no game state.
 */
using System;
using UnityEngine;
[Serializable]
public class ElevatorHandler : MonoBehaviour
{
	
	private bool show_use = false;
	private bool looking_at = false;
	private float use_range = 3;
	public GUIStyle hudcf_text;
	
	private Camera current_camera;
	
	public virtual void  Start (){
		current_camera = Camera.main;
	}
	
	
	// conversions from world to map
		public virtual float map_room_position_x (){
			return Mathf.Floor(transform.position.x / CreateStation.x_scale + .5f);
		}
		
		public virtual float map_room_position_y (){
			// y floors without the half offset, so any height from n*y_scale up to just below
			// (n+1)*y_scale maps to level n, while x and z round to the nearest cell.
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
		if (show_use)
		GUI.Label(new Rect(32,32, Screen.width - 64,Screen.height - 64), "[STATION ALERT]\n" +
		                        "SOLITUDE 8140 HAS BEEN SEVERELY COMPROMISED.\n\n" 			+
		                        ">ROOM STATUS LIGHTS ENABLED\n" +
		                        "RED (DAMAGED), TEAL (BROKEN AIR SYSTEM),\n" +
		                        "YELLOW (AIR REFRESHING), WHITE (WORKING ORDER)\n\n" 			+
		                            "[STATION INFORMATION]\n" +
		                            "STATION STAFF: 1\n\n" +
		                            "[STATION PRIORITY]\n" +
		                            "REPAIR ALL COMPROMISED ROOMS TO RESTORE FULL POWER TO STATION.\n", hudcf_text);
		
	}
	
	public virtual void  FixedUpdate (){
		if (looking_at) {
		var distance = Vector3.Distance(transform.position, current_camera.transform.position);
		show_use = distance < use_range;
		} else
		show_use = false;
	}
	public static void Main ()
	{
	}
}

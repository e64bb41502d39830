/*
 * Medibay generator tied to the room it sits in. The player repairs the bay with metal using
 * Repair, then enables it with Use if there is spare station power; once active, it heals the
 * player while they are inside the trigger. Start finds the Room through CreateStation.map_get at
 * this object's rounded position, and the PlayerInside component on the child tagged
 * ChildCollider. OnGUI and Update read PlayerInside.player_nearby, a static shared by every
 * PlayerInside instance. Nothing here turns generator_active off, so once enabled, its power stays
 * counted.
 */
using System;
using UnityEngine;
[Serializable]
public class HealgenHandler : MonoBehaviour
{
	// UNIQUE
	private bool looking_at = false;
	public Texture use_key;
	private float use_range = 3;
	private float hp;
	private bool generator_active = false;
	private string generator_type = "HEAL";
	private int generator_required_power = 1;
	public GUIStyle hudcf_text;
	
	Room room;
	private int x;
	private int y;
	private int z;
	
	// SHARED CODE
	// variables
	private Camera current_camera;
	private PlayerInside child_collider_component;
	
	
	// additional functions
	
	public virtual void  Start (){
		// The bay starts between 65% and 95% hp, so it always needs some repair before Use can
		// enable it.
		hp = UnityEngine.Random.Range(.65f, .95f);
		room = CreateStation.map_get((int) map_room_position_x(), (int) map_room_position_y(), (int) map_room_position_z());
		current_camera = Camera.main;
		GameObject child_collider = FindChildWithTag(transform, "ChildCollider");
		child_collider_component = child_collider.GetComponent<PlayerInside>();
	}
	
	/// <summary>
	/// Searches only direct children and returns the first tagged match; with no match it logs a
	/// warning and returns null, so the GetComponent call in Start then throws.
	/// </summary>
	public virtual GameObject FindChildWithTag (Transform transform, string tag){
		GameObject result = null;
		foreach (Transform t in transform) {
			if (t.gameObject.tag == tag) {
				return t.gameObject;
			}
		}
		Debug.Log("Warning: Could not find child object.");
		return result;
	}
	
	// conversions from world to map
		public virtual float map_room_position_x (){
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
		// Messages follow a priority order: room damage first, then bay damage, then the enable
		// prompt, then the active status.
		if (looking_at && PlayerInside.player_nearby) {
			if (room.hp < 1)
					GUI.Label(new Rect((Screen.width / 2 - 48 / 2), (Screen.height / 2 + 48 / 2), 48, 48), "ROOM STRUCTURE DAMAGED " + (room.hp * 100).ToString("F0") + "%", hudcf_text);
			else if (hp < 1)
					GUI.Label(new Rect((Screen.width / 2 - 48 / 2), (Screen.height / 2 + 48 / 2), 48, 48), "MEDIBAY DAMAGED " + (hp * 100).ToString("F0") + "%", hudcf_text);
			else if (!generator_active) {
					GUI.DrawTexture (new Rect ((Screen.width / 2 - 48 / 2), (Screen.height / 2 - 48 / 2), 48, 48), use_key);
					GUI.Label (new Rect ((Screen.width / 2 - 48 / 2), (Screen.height / 2 + 48 / 2), 48, 48), 
					"ENABLE MEDIBAY (" + generator_required_power + " MW)\n"
					            + "STATION POWER USAGE (MW): " + CreateStation.player_power + "/"+ CreateStation.player_power_max , hudcf_text);
			}
			else // active
					GUI.Label (new Rect ((Screen.width / 2 - 48 / 2), (Screen.height / 2 + 48 / 2), 48, 48), 
					"MEDIBAY (" + generator_required_power + " MW):\n"
					            + "STATION POWER USAGE (MW): " + CreateStation.player_power + "/"+ CreateStation.player_power_max , hudcf_text);
		}
	}
	
	public virtual void  Update (){
		if (generator_active) {
			
			// Healing is 0.1 per second capped at 1, so going from 0.5 to full takes 5 s; the loop
			// sound stops once the player leaves or reaches full health.
			if (PlayerInside.player_nearby && CreateStation.player_health < 1) {
				CreateStation.player_health = Mathf.Min(1,
					CreateStation.player_health + 0.1f * Time.deltaTime);
				if(!shared_sfx.heal_working.isPlaying)
				shared_sfx.heal_working.Play();
			} else
				shared_sfx.heal_working.Stop();
		}
		
		// if player is using button
		// if button isn't active
		// if there is enough power
		// set it to active
		// consume power
		if (looking_at) {
			if(PlayerInside.player_nearby) {
				
				// A damaged room blocks both repairing and enabling the bay; the early return
				// skips the rest of Update.
				if (room.hp < 1) {
					return;
				}
				
				if (!PauseGame.paused && Input.GetAxis("Repair") != 0) {
					var repair_amount = (0.1f * Time.deltaTime);
					// The step is the smallest of 0.1*deltaTime, the missing hp and the metal on
					// hand; e.g. hp 0.99, deltaTime 0.2 and 0.005 metal gives 0.005. This keeps hp
					// from passing 1 and metal from going negative.
					repair_amount = (1 - hp < repair_amount) ? 1 - hp : repair_amount;
					repair_amount = (repair_amount < CreateStation.player_metal) ? repair_amount : CreateStation.player_metal;
					hp += repair_amount;
					CreateStation.player_metal -= repair_amount;
				}
				
				// Enabling needs full hp, an inactive bay and free power; with 3 of 4 MW in use
				// and 1 required, 3 + 1 <= 4 allows it and usage becomes 4.
				if (!PauseGame.paused && Input.GetAxis("Use") != 0 && hp == 1
					&& !generator_active && (CreateStation.player_power + generator_required_power <= CreateStation.player_power_max)) {
					
					CreateStation.sfx_use_play = true;
					generator_active = true;
					CreateStation.player_power += generator_required_power;
				}
			}
		}
	}
	public static void Main ()
	{
	}
}

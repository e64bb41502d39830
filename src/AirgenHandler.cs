/*
 * Runs an air generator placed in a station room. Start takes the generator's map cell from its
 * world position, looks up that Room, and sets a random starting hp. While the cursor is over it
 * and the player is nearby, OnGUI shows one status in this order of priority: room damage,
 * generator damage, an enable prompt, or the running state. Update spends the station's metal to
 * repair hp up to 1. Once hp is exactly 1 and enough power is spare, "Use" switches the generator
 * on, widens the room's air range and marks the nearby rooms on the same floor as having air.
 */
using System;
using UnityEngine;

[Serializable]
public class AirgenHandler : MonoBehaviour
{
	private bool looking_at;
	public Texture use_key;
	private float use_range = 3;
	private float hp;
	private bool generator_active;
	private string generator_type = "AIR";
	private int generator_required_power = 1;
	public GUIStyle hudcf_text;
	private Room room;
	private int x;
	private int y;
	private int z;
	private Camera current_camera;
	private PlayerInside child_collider_component;
	public virtual void  Start()
	{
		// The generator always starts damaged, so it must be repaired before it can be enabled.
		hp = UnityEngine.Random.Range(0.65f, 0.95f);
		x = (int) (map_room_position_x());
		y = (int) (map_room_position_y());
		z = (int) (map_room_position_z());
		room = CreateStation.map_get(x, y, z);
		
		current_camera = Camera.main;
		
		GameObject child = FindChildWithTag(transform, "ChildCollider");
		child_collider_component = child.GetComponent <PlayerInside>();
	}
	public virtual GameObject FindChildWithTag(Transform transform, System.String tag)
	{
		GameObject result = null;
		// Only direct children are searched, and the first one with the tag is returned.
		foreach (Transform child in transform)
		{
			if (child.gameObject.tag == tag)
			{
				return child.gameObject;
			}
		}
		
		Debug.Log("Warning: Could not find child object.");
		return result;
	}
	public virtual float map_room_position_x()
	{
		// Adding 0.5 before Floor rounds to the nearest cell. For example, x 7.4 with x_scale 4
		// gives Floor(1.85 + 0.5) = 2. The y value is floored without rounding.
		return Mathf.Floor(transform.position.x / CreateStation.x_scale + 0.5f);
	}
	public virtual float map_room_position_y()
	{
		return Mathf.Floor(transform.position.y / CreateStation.y_scale);
	}
	public virtual float map_room_position_z()
	{
		return Mathf.Floor(transform.position.z / CreateStation.z_scale + 0.5f);
	}
	public virtual void  OnMouseEnter()
	{
		looking_at = true;
	}
	public virtual void  OnMouseExit()
	{
		looking_at = false;
	}
	public virtual void  OnGUI()
	{
		if (looking_at && PlayerInside.player_nearby)
		{
			if (room.hp < 1)
			{
				GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), "ROOM STRUCTURE DAMAGED " + (room.hp * 100).ToString("F0") + "%", hudcf_text);
			}
			else if (hp < 1)
			{
				GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), generator_type + " GENERATOR DAMAGED " + (hp * 100).ToString("F0") + "%", hudcf_text);
			}
			else if (generator_active == false)
			{
				GUI.DrawTexture(new Rect(Screen.width / 2 - 24, Screen.height / 2 - 24, 48, 48), use_key);
				GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), "ENABLE " + generator_type + " GENERATOR (" + generator_required_power + " MW)\n" + "STATION POWER USAGE (MW): " + CreateStation.player_power + "/" + CreateStation.player_power_max, hudcf_text);
			}
			else
			{
				GUI.Label(new Rect(Screen.width / 2 - 24, Screen.height / 2 + 24, 48, 48), generator_type + " GENERATOR (" + generator_required_power + " MW):\n" + "STATION POWER USAGE (MW): " + CreateStation.player_power + "/" + CreateStation.player_power_max, hudcf_text);
			}
		}
	}
	public virtual void  Update()
	{
		// Repair and activation both need the cursor on the generator, the player nearby and the
		// room structure intact.
		if (!looking_at || PlayerInside.player_nearby == false || room.hp < 1)
		{
			return ;
		}
		
		
		if ((Input.GetAxis("Repair") != 0) && PauseGame.paused == false)
		{
			float repair_amount = 0.1f * Time.deltaTime;
			// The repair is clamped so hp never goes above 1. For example, hp 0.995 with a raw
			// repair of 0.01 is cut to 0.005.
			if ((1 - hp) < repair_amount)
			{
				repair_amount = 1 - hp;
			}
			if (repair_amount <= CreateStation.player_metal)
			{
				hp = hp + repair_amount;
				CreateStation.player_metal = CreateStation.player_metal - repair_amount;
			}
			else
			{
				// When metal runs short, all of the remaining metal goes into hp.
				hp = hp + CreateStation.player_metal;
				CreateStation.player_metal = 0;
			}
		}
		// hp must equal 1 exactly, which the clamp above makes possible.
		if ((Input.GetAxis("Use") != 0) && PauseGame.paused == false && hp == 1 && generator_active == false && (CreateStation.player_power + generator_required_power <= CreateStation.player_power_max))
		{
			shared_sfx.air_active.Play();
			CreateStation.sfx_use_play = true;
			
			generator_active = true;
			CreateStation.player_power += generator_required_power;
			room.air_generator_range++;
			
			// The scan covers the whole grid, but only on the generator's floor, and only cells
			// strictly closer than the range get air. With range 2, the generator's own cell, its
			// four neighbours at distance 1 and its four diagonals at about 1.41 all qualify.
			for (int _x = -CreateStation.x_size; _x <= CreateStation.x_size; _x++)
			{
				for (int _z = -CreateStation.z_size; _z <= CreateStation.z_size; _z++)
				{
					float distance = Vector2.Distance(new Vector2(_x, _z), new Vector2(x, z));
					if (distance < room.air_generator_range)
					{
						Room _room = CreateStation.map_get(_x, y, _z);
						_room.air_working = true;
					}
				}
			}
		}
	}
}

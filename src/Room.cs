/*
 * Holds one room's condition values and its scene objects, and switches those objects on or off
 * together. The constructor rolls random hp, air and air_working from CreateOptions.difficulty.
 * Then enable either shows the real objects, shows only the fake object, or hides everything.
 */
using System;
using UnityEngine;

[Serializable]
public class Room
{
	public float hp;
	public float air;
	public bool air_working;
	public int air_generator_range;
	public int shield_generator_range;
	public GameObject ceiling;
	public GameObject floor;
	public GameObject fake;
	public int[] door_location;
	public GameObject[] north_walls;
	public GameObject[] east_walls;
	public GameObject[] south_walls;
	public GameObject[] west_walls;
	public GameObject[] columns;
	public GameObject ship;
	public GameObject abstractstatue;
	public GameObject crap;
	public GameObject healgen;
	public GameObject powergen;
	public GameObject shieldgen;
	public GameObject airgen;
	public GameObject repairgen;
	public bool active = false;
	public bool has_data;
	public bool has_been_visited;
	public bool has_been_neighbored;
	
	public Room() {
		// At difficulty 0.3 the roll spans 0 to 2.8 before the cap, so hp is 1 whenever
		// Random.value is about 0.357 or more.
		hp = Mathf.Min(1.0f, UnityEngine.Random.value * 4.0f * (1.0f - (CreateOptions.difficulty)));
		// No cap is reached at 0.3: air is at most 0.7.
		air = Mathf.Min(1.0f, UnityEngine.Random.value * (1.0f - (CreateOptions.difficulty)));
		// At difficulty 0.3 this is true with chance 0.15.
		air_working = (UnityEngine.Random.value < (0.5f * CreateOptions.difficulty));
		air_generator_range = 1;
		shield_generator_range = 1;
	}
	
	public virtual void enable(bool active)
	{
		enable(active, false);
	}
	
	public virtual void enable(bool active, bool fake)
	{
		// Any activation marks the room as known, including a fake one, and nothing here clears
		// it.
		if (active) {
			has_data = true;
		}
		
		// Showing the fake forces active to false, so the real objects below are hidden.
		if (active && fake != false) {
			if (this.fake != null) {
				this.fake.SetActive(true);
			}
			active = false;
		} else {
			if (this.fake != null) {
				this.fake.SetActive(false);
			}
		}
		
		if (ceiling != null) { ceiling.SetActive(active); }
		if (floor != null) { floor.SetActive(active); }
		// Each wall array and columns needs at least four entries; null slots are skipped.
		for (int i=0; i<4; i++)
		{
			if (north_walls[i] != null) { north_walls[i].SetActive(active); }
			if (east_walls[i] != null) { east_walls[i].SetActive(active); }
			if (south_walls[i] != null) { south_walls[i].SetActive(active); }
			if (west_walls[i] != null) { west_walls[i].SetActive(active); }
			if (columns[i] != null) { columns[i].SetActive(active); }
		}
		if (ship != null) { ship.SetActive(active); }
		if (abstractstatue != null) { abstractstatue.SetActive(active); }
		if (crap != null) { crap.SetActive(active); }
		if (healgen != null) { healgen.SetActive(active); }
		if (powergen != null) { powergen.SetActive(active); }
		if (shieldgen != null) { shieldgen.SetActive(active); }
		if (airgen != null) { airgen.SetActive(active); }
		if (repairgen != null) { repairgen.SetActive(active); }
		
		
		// Records the effective state, which is false when the fake was shown.
		this.active = active;
	}
}

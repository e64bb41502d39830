using System;
using UnityEngine;
[Serializable]
public class MusicLayer : MonoBehaviour
{
	// array of tracks - I need to be able to give each one a volume
	public AudioSource[] tracks;
	private float[] tracks_vol;
	
	// target track, volume; because there are different music levels
	private int target_track;
	private float target_volume;//0.0 to 1.0
	
	// current track, volume; tracks with volume 0.0 are considered "last played" when track changes
	private int current_track = -1;
	private float current_volume = 0.0f;
	
	// current room; for HP tracking
	private Room room;
	
	public GUIStyle music_debug_style;
	
	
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
	
	
	// OBJECT MAIN LOGIC
		// increases current_volume
		// goes to next track when needed
	
	
	
	// debug tab
	public virtual void OnGUI() {
		if (CreateStation.debug_mode)
			GUI.Label(new Rect(32,32, Screen.width - 64,Screen.height - 64), "Current Track: " + current_track + "\n"
			                                 + "Current Volume: " + Mathf.Floor(current_volume * 100) + "%\n"
			                                 + "Target Track: " + target_track + "\n"
			                                 + "Target Volume: " + Mathf.Floor(target_volume * 100) + "%", music_debug_style);
	}
	
	public virtual void  Update (){
		// Looked up every frame so the music follows the current room. The result may be null,
		// which the room check below tolerates.
		room = CreateStation.map_get((int) map_room_position_x(), (int) map_room_position_y(), (int) map_room_position_z());
		
		int track;
		float volume;
		// Priority order: near-empty air or lost health, then low air, then room damage. Track 3
		// volume at health 0.7 is min(1, 0.3 * 2) = 0.6.
		if (CreateStation.player_air < 0.05 || CreateStation.player_health < 1) {
			track = 3;
			volume = Mathf.Min(1, (1 - CreateStation.player_health) * 2);
			
		} else if (CreateStation.player_air < 0.95) {
			track = 2;
			volume = 1 - CreateStation.player_air;
		} else if (room != null && room.hp < 1) {
			track = 1;
			volume = 1 - room.hp;
		} else {
			track = 0;
			volume = 1;
		}
		
		if (target_track != track || target_volume != volume) {
			target_track = track;
			target_volume = volume;
		}
		
		if (current_track != target_track || current_volume != target_volume) {
			// INCREASE PLAYING TRACK SMOOTHLY
			if (current_track < target_track) { // play higher track
				if (current_volume >= 1 ) {
					current_track += 1;
					current_volume = 0;
				} else {
					current_volume = Mathf.Min(1, current_volume + Time.deltaTime);
				}
			
			} else if (current_track > target_track) { // play lower track
				// Going down fades the current track to 0, then steps down with the lower track
				// already at full volume.
				if (current_volume <= 0 ) {
					current_track -= 1;
					current_volume = 1;
				} else {
					current_volume = Mathf.Max(0, current_volume - Time.deltaTime);
				}
				
			} else { // play same track, different level
				
				// smooth track volume out; sometimes it's possible
				// that the current_volume is never close enough to return
				// using the abs() math, as the delta time and volume change are off syncing
				// per second or so.
				
				if (current_volume < target_volume)
					if (current_volume + Time.deltaTime < target_volume)
						current_volume += Time.deltaTime;
					else current_volume = target_volume;
				else if (current_volume > target_volume)
					if (current_volume - Time.deltaTime > target_volume)
						current_volume -= Time.deltaTime;
					else current_volume = target_volume;
			}
			
			// SET VOLUME OF ALL AUDIOSOURCES
			for (int i = 0; i < tracks.Length; i++) {
				
				// Tracks below current play at full, current at current_volume, higher ones are
				// silent; all are scaled by music_vol. Example: current_track 2, volume 0.5,
				// music_vol 0.8 gives 0.8, 0.8, 0.4, 0.
				if (current_track > i)
					tracks[i].volume = 1.0f * CreateOptions.music_vol;
				else if (current_track == i)
					tracks[i].volume = current_volume * CreateOptions.music_vol;
				else
					tracks[i].volume = 0 * CreateOptions.music_vol;
			}
		}
	}
	public static void Main ()
	{
	}
}

/*
 * Shows a centred use prompt labelled "ACCESS DATA" while the cursor is over this object and the
 * main camera is within use_range. On the Use input it plays sfx_use; for a ShowLevels store it
 * also sets CreateStation.show_levels and destroys this object.
 */
using System;
using UnityEngine;
[Serializable]
public class Datastore : MonoBehaviour
{
	public DataStoreType Data;
	
	private bool show_use = false;
	private bool looking_at = false;	
	public Texture use_key;
	private float use_range = 2;
	public GUIStyle hudcf_text;
	public AudioSource sfx_use;
	
	private Camera current_camera;
	
	public virtual void  Start (){
		current_camera = Camera.main;
	}
	
	public virtual void  OnMouseEnter (){
		looking_at = true;
	}
	
	public virtual void  OnMouseExit (){
		looking_at = false;
	}
	
	public virtual void  OnGUI (){
		if (show_use) {
			GUI.DrawTexture(new Rect((Screen.width / 2 - 48 / 2), (Screen.height / 2 - 48 / 2), 48, 48), use_key);
			GUI.Label(new Rect((Screen.width / 2 - 48 / 2), (Screen.height / 2 + 48 / 2), 48, 48), "ACCESS DATA", hudcf_text);
		}
	}
	
	public virtual void  Update (){
		if (looking_at) {
		var distance = Vector3.Distance(transform.position, current_camera.transform.position);
		// Distance is checked again each frame, so walking away hides the prompt even while the
		// cursor stays on the object.
		show_use = distance < use_range;
		} else
		show_use = false;
		
		if (looking_at && show_use && !PauseGame.paused && Input.GetAxis("Use") != 0) {
			
			sfx_use.Play();
			
			// Only ShowLevels has an effect beyond the sound, and destroying the object removes
			// its prompt after that single use.
			if (Data == DataStoreType.ShowLevels) {
				CreateStation.show_levels = true;
				Destroy(this.gameObject);
			}
		}
	}
	public static void Main ()
	{
	}
}

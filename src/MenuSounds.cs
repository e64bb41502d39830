/*
 * Plays optional hover and click sounds, skipping each one whose AudioSource is unassigned.
 */
using UnityEngine;

public class MenuSounds : MonoBehaviour {

	

	public AudioSource OnClickSound;  
	public AudioSource OnEnterSound; 
	
	
	 virtual public void OnMouseEnter(){
		if ( OnEnterSound ) OnEnterSound.Play();
		
	}
	 virtual public void OnMouseDown(){
		if ( OnClickSound ) OnClickSound.Play();
		
	}
}

/*
 * Once player health is at or below zero or the win flag is set, counts current_time up and loads
 * the main_menu scene after total_time (10 s). Meanwhile OnGUI fades in a black overlay, the win
 * or lose text and a countdown. If neither condition holds, the timer resets to zero, which hides
 * the overlay.
 */
using System;
using UnityEngine;
[Serializable]
public class GameOver : MonoBehaviour
{
	public GUIStyle style_win;
	public GUIStyle style_lose;
	public GUIStyle style_info;
	public Texture2D black_fade;
	
	private float total_time;
	private float current_time;
	
	public GameOver (){
	}
	
	public virtual void  Start (){
		total_time = 10;
		current_time = 0;
	}
	
	public virtual void  OnGUI (){
		
		if (current_time > 0) {
		
		var previous_color_alpha = GUI.color.a;
		Color fade_color = GUI.color;
		// Alpha is current_time/total_time doubled and capped at 1, so at 2.5 s of 10 it is 0.5
		// and it is full from 5 s.
		fade_color.a = Mathf.Min(1, (current_time / total_time) * 2);
		GUI.color = fade_color;
		
		GUI.DrawTexture (new Rect(0, 0, Screen.width, Screen.height), black_fade);
		if (CreateStation.game_win)
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), "YOU WIN\nSOLITUDE 8140 IS SAVED", style_win);
		else
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), "GAME OVER\nSOLITUDE 8140 IS LOST", style_lose);
		
		GUI.Label(new Rect(32,32, Screen.width - 64,Screen.height - 64), "Returning to main menu in " + (total_time - current_time).ToString("F0") + "s", style_info);
		
		// Restoring the previous alpha keeps the fade from affecting GUI drawn later in the same
		// pass.
		fade_color = GUI.color;
		fade_color.a = previous_color_alpha;
		GUI.color = fade_color;
		}
	}
	
	public virtual void  Update (){
		if(CreateStation.player_health <= 0 || CreateStation.game_win) {
			current_time += Time.deltaTime;
			if (current_time >= total_time)
				Application.LoadLevel("main_menu");
		} else {
			current_time = 0;
		}
	}
	public static void Main ()
	{
	}
}

using System;
using UnityEngine;
[Serializable]
public class PlayerInside : MonoBehaviour
{
	// NOTE: Child object passes trigger events to parent
	// the child is an empty shell, and the parent is where the script content is
	// so these methods will be called when the empty
	// shell starts colliding (for some reason)
	[NonSerialized]
	public static bool player_nearby;
	
	public PlayerInside (){
	}
	
	public virtual void  Start (){
		// Every instance's Start clears the shared flag, even if another instance has the player
		// inside.
		player_nearby = false;
	}
	
	
	public virtual void  OnTriggerEnter (Collider other){
		// Only the player's own collider counts. Other colliders entering are ignored.
		if (CreateStation.t_player.GetComponent<Collider>() == other)
			player_nearby = true;
	}
	
	public virtual void  OnTriggerExit (Collider other){
		if (CreateStation.t_player.GetComponent<Collider>() == other)
		player_nearby = false;
	}
	public static void Main ()
	{
	}
}

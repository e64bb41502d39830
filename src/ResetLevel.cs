/*
 * Reloads the current scene while R is held in debug mode.
 */
using UnityEngine;

public class ResetLevel : MonoBehaviour
{
	virtual public void Update()
	{
		if ( Input.GetKey(KeyCode.R) && CreateStation.debug_mode ) Application.LoadLevel( Application.loadedLevel );
	}
}

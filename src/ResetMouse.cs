using UnityEngine;

public class ResetMouse : MonoBehaviour
{
	//initializes the mouse when starting the game
	virtual public void Start()
	{
		// Undoes the hidden, locked cursor that the mouse-look scripts set, so menus can be
		// clicked.
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;

	}
	
}

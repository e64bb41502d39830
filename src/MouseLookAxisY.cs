using UnityEngine;

public class MouseLookAxisY : MonoBehaviour 
{
	
	public float AxisYSensitivity = 2.0F;
	
	// Use this for initialization
	virtual public void Start()
	{
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
	}
	
	// Update is called once per frame
	virtual public void Update()
	{
        if ( !PauseGame.paused )
        {
		    // Y Axis rotation without clamp
		    float translationY = AxisYSensitivity*Input.GetAxis("Mouse X");
		    // Yaw keeps no stored angle, so turning is unlimited. Pitch is handled separately by
		    // MouseLookAxisX.
		    transform.Rotate(new Vector3(0.0f, translationY, 0.0f));
        }
	}
}

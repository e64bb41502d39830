using UnityEngine;

public class MouseLookAxisX:MonoBehaviour
{
	public float AxisXSensitivity = 2.0F;
	
	public float AxisXMinDeg = -90;
	public float AxisXMaxDeg = 90;
	
	float AxisXRotation = 0;
	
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
		    // X Axis rotation with clamp
		    float translationX = -AxisXSensitivity *Input.GetAxis("Mouse Y");
		    // The stored angle is clamped rather than read back from localEulerAngles, which Unity
		    // returns wrapped to 0..360.
		    AxisXRotation = Mathf.Clamp(AxisXRotation+translationX, AxisXMinDeg, AxisXMaxDeg);
		    transform.localEulerAngles = new Vector3(AxisXRotation, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }
	}
	
}

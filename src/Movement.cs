/*
 * Moves the player in local space from the Vertical and Horizontal axes, plus E and Q up and down
 * when enableVertical is set, all halted while PauseGame.paused is true, and plays a random
 * footstep clip while moving.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
	public float turnSpeed = 55.0f;
	/// <summary>
	/// Static, so every Movement shares one speed.
	/// </summary>
	static public float moveSpeed = 3.0f;
	public bool enableVertical = false;
    [System.NonSerialized] public static bool isRunning = false;

	public AudioSource[] sfx_player_footsteps;
	Rigidbody rigid_body;
	int current_step;

	virtual public void Start()
	{
		rigid_body = GetComponent<Rigidbody>();
	}

    virtual public void OnGUI()
    {
        // Depends on Start having cached the Rigidbody.
        if ( !rigid_body.useGravity ) GUI.Label(new Rect(Screen.width/2,32,Screen.width-64,Screen.height-64), "Gravity has been disabled.\n"+"Use Q and E to move vertically.\n"+"Press G to toggle gravity.\n");
    }

	// Update is called once per frame
	virtual public void Update()
	{
		if ( !PauseGame.paused )
		{
            transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime * Input.GetAxis("Vertical") );
            transform.Translate(Vector3.right * moveSpeed * Time.deltaTime * Input.GetAxis("Horizontal") );
            // A new clip is chosen only after the last chosen one finishes; current_step starts at
            // 0, so the array needs at least one entry.
            if ( Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0 )
                if ( !sfx_player_footsteps[current_step].isPlaying )
                {
                    current_step = Random.Range(0,sfx_player_footsteps.Length);
                    // At moveSpeed 3 the volume is 0.5 and the pitch 0.95; the pitch is 1.05 only
                    // when moveSpeed is exactly 6.
                    sfx_player_footsteps[current_step].volume = Mathf.Min( 1, moveSpeed / 6.0f );
                    sfx_player_footsteps[current_step].pitch = 1f + (moveSpeed!=6 ? -0.05f : 0.05f);
                    sfx_player_footsteps[current_step].Play();
                }

			if(enableVertical)
			{
                if (Input.GetKey(KeyCode.E)) transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
                if (Input.GetKey(KeyCode.Q)) transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
				
			}
		}

	}
}

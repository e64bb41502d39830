using UnityEngine;

public class FPS:MonoBehaviour
{
	public float updateInterval = 0.5F;
	
	float accum = 0;
	int frames = 0;
	float timeleft;
	float fps = 100.01f;

    public GUIStyle debug_style;

    virtual public void OnGUI()
    {
        if ( CreateStation.debug_mode ) GUI.Label(new Rect(32,32,Screen.width-64,Screen.height-64), fps.ToString("F1")+" fps", this.debug_style);
    }

	// Use this for initialization
	virtual public void Start()
	{
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	virtual public void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame's own rate, scaled by timeScale, is summed. The result is the mean of
		// per-frame rates, not frames divided by seconds.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update the average and start new interval
		if( timeleft <= 0.0 )
		{
			// For example, 30 frames summing to 1800 give 60 fps.
			fps = (float)(accum/frames);
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}

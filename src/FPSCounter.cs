/*
 * Measures frame rate as the average of per-frame rates over each updateInterval seconds, storing
 * the result in current.
 */
using System.Collections.Generic;
using System.Collections;

public class FPSCounter
{
	public float updateInterval = 0.5F;
	
	public float current;
	
	private float accum = 0.0f;
	private int frames = 0;
	private float timeleft;
	
	private float delta;
	
	public FPSCounter()
	{
		timeleft = updateInterval;
	}
	
	/// <summary>
	/// Must be advanced once per frame, for example by StartCoroutine; it waits one frame first and
	/// never ends.
	/// </summary>
	public IEnumerator Update()
	{
		yield return null;
		while (true)
		{
			delta = UnityEngine.Time.deltaTime;
			timeleft -= delta;
			// At a steady 60 fps, each of about 30 frames adds 60, so current becomes 60.
			accum += UnityEngine.Time.timeScale / delta;
			++frames;

			// Interval ended - store the average and start new interval
			if( timeleft <= 0.0 )
			{
				current = accum / frames;
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}

			yield return null;
		}
	}
}

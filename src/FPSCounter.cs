/*
 * Measures frame rate in real, unscaled time: each Update counts one frame and adds the real time
 * since the previous frame. Once a one-second interval runs out, it divides frames by elapsed
 * time, shows the result with timing details in the attached GUIText, and resets the counters.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	private float updateInterval = 1f;

	private float fps = 15f;

	private float accum;

	private int frames;

	private float timeleft;

	private float lastSample;

	private int gotIntervals;

	private void Start()
	{
		timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
	}

	private float GetFPS()
	{
		return fps;
	}

	private bool HasFPS()
	{
		// True only after at least three intervals have been measured.
		return gotIntervals > 2;
	}

	private void Update()
	{
		frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		float elapsed = realtimeSinceStartup - lastSample;
		lastSample = realtimeSinceStartup;
		timeleft -= elapsed;
		accum += elapsed;
		if (timeleft <= 0f)
		{
			// Example: 60 frames over 1.02 accumulated seconds gives 58.82.
			fps = frames / accum;
			base.guiText.text = "FPS: " + fps.ToString("F2") + ", TimePassed: " + Time.realtimeSinceStartup.ToString("F2") + " TimeDelta: " + Time.deltaTime.ToString("F3");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
			gotIntervals++;
		}
	}
}

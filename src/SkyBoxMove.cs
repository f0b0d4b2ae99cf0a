/*
 * Applies the fog settings once and rotates the sky forever, 90 degrees per 60-second step.
 */
using UnityEngine;
using System.Collections;

public class SkyBoxMove : TPObject
{
	public float fogDensity;
	public Color fogColor;
	
	IEnumerator Thread_Rotate (TPCode t)
	{
		while (true) 
			yield return t.Rotate (Vector3.up, -90.0f, 60.0f);
	}
	
	void Start()
	{
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogColor = fogColor;
		NewThread (Thread_Rotate);
	}
}

/*
 * A button that reports each enable and disable to an optional ButtonActive callback. ShowInTime
 * shows it and calls HideAndUp after the given number of seconds. A new ShowInTime call ends the
 * previous timer first.
 */
using UnityEngine;
using System.Collections;

public class TextureButton : TPTextureButton
{
	ButtonActive ActiveCall = null;
	
	void OnEnable()
	{
		if (ActiveCall == null) return;
		
		ActiveCall(this, true);
	}
	
	void OnDisable()
	{
		if (ActiveCall == null) return;
		
		ActiveCall(this, false);
	}
	
	float showTime;
	
	IEnumerator Thread_ShowTime(TPCode t)
	{
		yield return t.Idle(showTime);
		HideAndUp();
	}
	
	public void ShowInTime(float time)
	{
		// Stops an earlier countdown, so only the latest time applies.
		EndThreadAll();
		
		showTime = time;
		
		Show();
		
		NewThread(Thread_ShowTime);
	}
	
	public void SetActiveCallback(ButtonActive callback)
	{
		ActiveCall = callback;
	}
	
	void Start()
	{
		if (thisTransform == null)
		{
			thisTransform = transform;
		}
		
		TPScreenBase.PixelInset(guiTexture);
		ResetButtonRange();
		
		Active(false);
	}
}

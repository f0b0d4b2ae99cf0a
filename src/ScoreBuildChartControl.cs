/*
 * Pins one of three textures (Same, Up, Down) to a map slot. It asks the caller's callback for the
 * slot's viewport point every frame and moves there plus an offset. ShowUp hides the texture after
 * 1.7 s times CashCrazy.GetTimeScale(). ShowUpStay keeps it until CancelStay clears bShow. Prepare
 * ends earlier threads, picks the texture and places it once before activating it.
 */
using UnityEngine;
using System.Collections;

public class ScoreBuildChartControl : TPTexture {
	
	public enum TYPE{
		SAME = 0,
		UP,
		DOWN
	}
	
	public Texture2D Same;
	public Texture2D Up;
	public Texture2D Down;
	
	public delegate Vector2 GetBuildViewportPoint(MapSlot slot);
	
	private GetBuildViewportPoint mapCallback;

	private MapSlot traceSlot;
	private Vector3 newPos;
	private Vector3 adjustPos;
	private bool bShow = false;
	
	void Start()
	{
		TPScreenBase.PixelInset(guiTexture);
		
		// z is set only here and kept for every later move, because GetNewPos writes only x and y.
		newPos.z = -3.0f;
		
		Active(false);
	}
	
	IEnumerator Thread_Time(TPCode t)
	{	
		yield return t.Idle(1.7f * CashCrazy.GetTimeScale());
		// Clearing the flag makes Thread_ShowUp leave its loop and deactivate on its next frame.
		bShow = false;
	}
	
	IEnumerator Thread_ShowUp(TPCode t)
	{
		while (bShow)
		{
			GetNewPos();
			MoveTo(newPos + adjustPos);
			
			yield return null;
		}
		
		Active(false);
	}
	
	void GetNewPos()
	{
		if (mapCallback != null)
		{
			Vector2 v = mapCallback(traceSlot);
	
			newPos.x = v.x;
			newPos.y = v.y;
		}
		else
		{
			// With no callback the chart sits at the screen centre, 0.5 by 0.5.
			newPos.x = newPos.y = 0.5f;
		}
	}
	
	void Prepare(TYPE MaterialType)
	{
		EndThreadAll();
		
		adjustPos = Vector3.zero;
		
		switch (MaterialType)
		{
		case TYPE.SAME:
			guiTexture.texture = Same;
			break;
		case TYPE.UP:
			guiTexture.texture = Up;
			break;
		case TYPE.DOWN:
			guiTexture.texture = Down;
			break;
		}

		GetNewPos();
		
		MoveTo(newPos);
		
		bShow = true;
		
		Active(true);
	}
	
	public void ShowUp(TYPE MaterialType, MapSlot slot, GetBuildViewportPoint callback)
	{
		ShowUp(MaterialType, slot, callback, Vector3.zero);
	}
	
	public void ShowUp(TYPE MaterialType, MapSlot slot, GetBuildViewportPoint callback, Vector3 adjust)
	{
		mapCallback = callback;
		traceSlot = slot;
		
		Prepare(MaterialType);
		
		// Set after Prepare because Prepare zeroes adjustPos. The first placement has no offset;
		// the frames that follow include it.
		adjustPos = adjust;
		
		NewThread(Thread_Time);
		NewThread(Thread_ShowUp);
	}
	
	public void ShowUpStay(TYPE MaterialType, MapSlot slot, GetBuildViewportPoint callback)
	{
		ShowUpStay(MaterialType, slot, callback, Vector3.zero);
	}
	
	public void ShowUpStay(TYPE MaterialType, MapSlot slot, GetBuildViewportPoint callback, Vector3 adjust)
	{
		mapCallback = callback;
		traceSlot = slot;
		
		Prepare(MaterialType);
		
		adjustPos = adjust;

		NewThread(Thread_ShowUp);
	}
	
	public void CancelStay()
	{
		bShow = false;
	}
	
}

/*
 * Flashes a result overlay. ShowUp makes it opaque white and active, then a coroutine tints it
 * grey at 0.4 alpha, holds, fades it out and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class EventResultControl : TPTexture
{
	Color newColor;
	void Start ()
	{
		TPScreenBase.PixelInset(guiTexture);
		
		ShowUp();
		Active(false);
	}
	
	IEnumerator Thread_ShowUp(TPCode t)
	{
		newColor.r = newColor.g = newColor.b = 0.5f;
		newColor.a = 0.4f;
		// Each duration is scaled by CashCrazy.GetTimeScale(), so the whole flash lasts 0.5 + 1.1
		// + 0.5 = 2.1 of those units.
		yield return t.SetColor(newColor, 0.5f * CashCrazy.GetTimeScale());
		yield return t.Idle(1.1f * CashCrazy.GetTimeScale());
		yield return t.SetAlpha(0.0f, 0.5f * CashCrazy.GetTimeScale());
		Active(false);
	}
	
	public void ShowUp()
	{
		newColor=Color.white;
		SetColor(newColor);
		Active(true);
		
		NewThread(new TPThread(Thread_ShowUp));
	}
}

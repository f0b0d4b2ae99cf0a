/*
 * Plays a one-shot pop-up. Show activates it at the screen centre with zero alpha and starts three
 * coroutines that run together. One scales it in with a shrinking wobble and later back out. One
 * raises alpha to 0.5 and back to 0. One waits 1.5 s, then speeds it upward to y 1.2 and
 * deactivates it.
 */
using UnityEngine;
using System.Collections;

public class SplashRemind : TPObject {
	
	IEnumerator Thread_Scale(TPCode t)
	{
		yield return t.Scale(new Vector3(0.424f, 0.32f), 0.2f);
		
		float i = 0.6f, j = 1.4f;
		// i climbs from 0.6 and j falls from 1.4 in steps of 0.1. Sizes alternate below and above
		// the base of 0.265 by 0.2, and the swings get smaller each pass.
		while (i <= 0.9f)
		{
			yield return t.Scale(new Vector3(0.265f * i, 0.2f * i), 0.05f);
			yield return t.Scale(new Vector3(0.265f * j, 0.2f * j), 0.05f);
			
			i += 0.1f;
			j -= 0.1f;
		}
		
		yield return t.Scale(new Vector3(0.265f, 0.2f), 0.05f);
		
		yield return t.Idle(0.85f);
		
		yield return t.Scale(new Vector3(-0.53f, -0.4f), 0.7f);
	}
	
	IEnumerator Thread_Color(TPCode t)
	{
		yield return t.SetAlpha(0.5f, 0.2f);
		
		yield return t.Idle(1.3f);
		
		yield return t.SetAlpha(0.0f, 0.5f);
	}
	
	IEnumerator Thread_MoveUp(TPCode t)
	{
		yield return t.Idle(1.5f);
		
		yield return t.MoveToAcc(new Vector3(0.5f, 1.2f, 0.0f), 0.3f);
		
		Active(false);
	}
	
	public override void TPObjectAwake()
	{
		SetSpriteMode(TPSpriteMode.GUI_TEXTURE);
		
		Active(false);
	}
	
	public void Show()
	{
		Active(true);
		
		Scale(new Vector3(-0.53f, -0.4f));
		
		SetColor(new Color(0.5f, 0.5f, 0.5f, 0.0f));
		
		MoveTo(new Vector3(0.5f, 0.5f, 0));
		
		NewThread(Thread_Scale);
		
		NewThread(Thread_Color);
		
		NewThread(Thread_MoveUp);
	}
}

/*
 * Runs the investment meter: while bMoving is true, a needle sweeps again and again from the right
 * edge to the left edge. Show starts the sweep thread, which in turn starts one thread that moves
 * the needle and tints the back each frame and one that flashes the back inside the win zone. The
 * needle x and back colour pass between these threads through one-element arrays. After
 * StopNeedle, IsSuccess and GetResultPercent read the final position.
 */
using UnityEngine;
using System.Collections;

public class InvestMeterControl : TPObject {
	/// <summary>
	/// Screen-space x positions: each sweep runs from 0.64 to 0.29, and x at or below 0.42 counts
	/// as a win.
	/// </summary>
	private const float needleRightEdge = 0.64f;
	private const float needleLineWin = 0.42f;
	private const float needleLeftEdge = 0.29f;
	
	public GUITexture Needle;
	public GUITexture Back;

	public InvestTextureButton[] Buttons;
	Color backColorOrigin = new Color(0.5f, 0.5f, 0.5f, 0.43f);
	Color backColorBright = new Color(0.6f, 0.6f, 0.6f, 0.43f);
	
	[System.NonSerialized]
	public bool bMoving = false;
	
	Transform transformNeedle;
	Vector3 posNeedle = new Vector3(needleRightEdge, 0.5f, 2f);
	float[] needleX = new float[1];
	
	Color[] backColor = new Color[1];
	
	private int cycleCount = 0;
	private float lastNeedleX = 0;
	private bool bNearbyReset = false;
	
	#region Threads
	IEnumerator Thread_BackFlash(TPCode t) {
		
		while(bMoving) {
			if(needleX[0] <= needleLineWin) {
				yield return t.ColorLerp(backColor, backColorOrigin, backColorBright, 0.1f);
				yield return t.ColorLerp(backColor, backColorBright, backColorOrigin, 0.1f);
			}
			else {
				backColor[0] = backColorOrigin;
				yield return null;
			}
		}
		Back.color = backColorOrigin;
	}
	
	IEnumerator Thread_NeedleUpdate(TPCode t) {
		
		while(bMoving) {
			lastNeedleX = posNeedle.x;
			posNeedle.x = needleX[0];
			transformNeedle.position = posNeedle;
			Back.color = backColor[0];
			yield return null;
		}
	}
	
	IEnumerator Thread_NeedleMove(TPCode t) {
		
		NewThread(Thread_BackFlash);
		NewThread(Thread_NeedleUpdate);
		
		while(bMoving) {
			TPBase.SoundObject.Play(8);
			// Each sweep lasts 0.24 plus 0.32 divided by the build score rate, so a rate of 2
			// gives 0.4 s.
			yield return t.FloatLerp(needleX, 
				needleRightEdge, needleLeftEdge, 
				0.24f + 0.32f / CashCrazy.BUILD_SCORE.GetRate()
				);
		}
	}
	#endregion
	public int WhichButtonPressed(Vector2 checkPos) {
		for(int t=0; t<Buttons.Length; t++) {
			if(Buttons[t].IsButtonDown(checkPos)) {
				return t;
			}
		}
		return -1;
	}
	public void AllButtonUp() {
		foreach(InvestTextureButton button in Buttons) {
			button.Up();
		}
	}
	#region Unity
	void Start() {
		TPScreenBase.PixelInset(Needle);
		TPScreenBase.PixelInset(Back);
		
		backColor[0] = backColorOrigin;
		
		transformNeedle = Needle.transform;
		
		Active(false);
	}
	#endregion

	#region Fuctions
	/// <summary>
	/// Counts calls in which the needle moved right since its last update, which is when a new
	/// sweep starts, and returns true from the third such count. It arms once the needle is at or
	/// right of nearby, then stops the needle when it reaches nearby. With nearby 0.35, the stop
	/// comes at the first position at or left of 0.35.
	/// </summary>
	public bool StopNeedle(float nearby) {
		bool ret = false;
		if(lastNeedleX < posNeedle.x) {
			cycleCount++;
			if(cycleCount >= 3) {
				ret = true;
			}
		}
		
		if(nearby <= posNeedle.x) {
			bNearbyReset = true;
		}
		
		if(bNearbyReset && nearby >= posNeedle.x) {
			StopNeedle();
		}
		
		return ret;
	}
	public void StopNeedle() {
		bMoving = false;
		EndThreadAll();
		Back.color = backColorOrigin;
	}
	public void Show(bool bAct, bool bButtons) {
		Active(bAct);

		if(bAct) {
			cycleCount = 0;
			bNearbyReset = false;
			lastNeedleX = posNeedle.x = needleRightEdge;
			transformNeedle.position = posNeedle;
			
			bMoving = true;
			
			foreach(InvestTextureButton button in Buttons) {
				button.Active(bButtons);
			}
			
			NewThread(Thread_NeedleMove);
		}
	}
	public bool IsSuccess() {
		return posNeedle.x <= needleLineWin;
	}
	public float GetRandomSuccessX() {
		return TPMath.RandomFloat(needleLeftEdge, needleLineWin);
	}
	public float GetRandomFailureX() {		
		return TPMath.RandomFloat(needleLineWin, needleRightEdge);
	}
	public float GetRandomX() {		
		return TPMath.RandomFloat(needleLeftEdge, needleRightEdge);
	}
	/// <summary>
	/// Maps the final position to a 0-to-1 value within its zone. A win divides the distance left
	/// of 0.42 by the 0.13-wide win zone, so x 0.355 gives 0.5. A loss divides the distance left of
	/// 0.64 by the 0.22-wide loss zone, so x 0.53 gives 0.5. A zero result becomes 0.0001.
	/// </summary>
	public float GetResultPercent() {
		float ret;
		if(IsSuccess()) {
			ret = (needleLineWin - posNeedle.x) / 0.13f;
		}
		else {
			ret = (needleRightEdge - posNeedle.x) / 0.22f;
		}
		
		if(TPMath.FloatIsZero(ret)) ret = 0.0001f;
		
		return ret;
	}
	#endregion
}

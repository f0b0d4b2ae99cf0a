/*
 * Shows a multiplier label ("x" plus the number) in one of three materials and flies it to the
 * owning score bar. MoveToBar starts at a fixed point and rises to y 0.83. It then waits until
 * bCouldMoveToBar is set elsewhere, pauses 1.1 s and moves to the bar. MoveToBarDefeat jumps
 * straight to y 0.87 and skips that wait. MoveCancel instead sends an active label off to the
 * upper left.
 */
using UnityEngine;
using System.Collections;

public class ScoreMultipleControl : TextureNumber {
	
	public enum TYPE{
		GOOD = 0,
		BAD,
		DEFEAT
	}
	
	public ScoreBarControl barScoreBelong;
	public Material Good;
	public Material Bad;
	public Material Defeat;
	public bool bCouldMoveToBar = false;
	
	private Vector3 newPos;

	public override void TPObjectAwake()
	{
		base.TPObjectAwake();

		bUseFixedPixelInset = true;
        PixelInset = TPScreenBase.PixelInset(CashCrazy.NumberTexturePixelInset);
	}

	void Start()
	{
		Scale(new Vector3(0.4f, 0.4f));
		
		Active(false);
	}
	
	IEnumerator Thread_MoveToBar(TPCode t)
	{
		// Keeps the x of 0.78 set by MoveToBar and changes only y.
		newPos.y = 0.83f;
		
		yield return t.MoveToDec(newPos, 1.0f);
		
		// Checks every frame. If the flag is never set, the label stays here until MoveCancel or
		// another Prepare ends this thread.
		while (!bCouldMoveToBar)
		{
			yield return null;
		}
		
		yield return t.Idle(1.1f);
		
		// Lands 0.28 right of and 0.13 below the bar's real position.
		newPos = barScoreBelong.GetRealPos() + new Vector3(0.28f, -0.13f);
		
		yield return t.MoveToDec(newPos, 0.7f);
		
		yield return t.Idle(0.2f);
		
		SetText(null);
		
		Active(false);
	}
	
	IEnumerator Thread_MoveToBarDefeat(TPCode t)
	{
		newPos.y = 0.87f;
		
		MoveTo(newPos);
		
		yield return t.Idle(1.1f);
		
		newPos = barScoreBelong.GetRealPos() + new Vector3(0.28f, -0.13f);
		
		yield return t.MoveToDec(newPos, 0.7f);
		
		yield return t.Idle(0.2f);
		
		SetText(null);
		
		Active(false);
	}
	
	IEnumerator Thread_MoveCancel(TPCode t)
	{
		yield return t.MoveToAcc(new Vector3(-0.1f, 0.9f, -1.0f), 1.0f);

		SetText(null);
		
		Active(false);
	}
	
	private void Prepare(int multiple, TYPE MaterialType, bool bMove)
	{
		EndThreadAll();
		
		SetText("x" + multiple);

		switch (MaterialType)
		{
		case TYPE.GOOD:
			SetMaterial(Good);
			break;
		case TYPE.BAD:
			SetMaterial(Bad);
			break;
		case TYPE.DEFEAT:
			SetMaterial(Defeat);
			break;
		}
	
		// MoveToBarDefeat passes false, so the label stays where it was until its thread sets the
		// position directly.
		if (bMove)
		{
			MoveTo(newPos);
		}
		
		Active(true);
	}
	
	public void MoveCancel()
	{
		// An inactive label has no flight to cancel.
		if (gameObject.active == false)
			return;

		EndThreadAll();
		
		// Pins the label where the ended tween left it, so the exit move starts from there.
		MoveTo(GetPos());
		
		NewThread(Thread_MoveCancel);
	}
	
	public void MoveToBar(int multiple, TYPE MaterialType)
	{
		newPos = new Vector3(0.78f, 0.345f, -1.0f);
		
		Prepare(multiple, MaterialType, true);
		
		NewThread(Thread_MoveToBar);
	}
	
	public void MoveToBarDefeat(int multiple)
	{
		newPos = new Vector3(0.78f, 0.345f, -2.0f);
		
		Prepare(multiple, TYPE.DEFEAT, false);
		
		NewThread(Thread_MoveToBarDefeat);
	}
}

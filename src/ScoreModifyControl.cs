/*
 * Flies a signed score number from a screen point to its owning score bar. On arrival it calls
 * ArriveBarCallback with the bar's Who. The plain Move*ToBar methods go through a fixed staging
 * point. The _AFRO methods hand the work to a pooled clone whenever this object is still moving,
 * and they group overlapping numbers under one Waiter. Followers pass their score to the Waiter,
 * fade at the staging point and Release it. The Waiter waits until its refCount reaches zero, then
 * flies to the bar alone. Clones go back to the shared vault; the scene instance only deactivates.
 */
using UnityEngine;
using System.Collections;

public class ScoreModifyControl : TextureNumber {
	
	public delegate void ArriveBar(int who);
	
	public GameObject thisPrefab;
	/// <summary>
	/// Static, so all ScoreModifyControl instances share one pool of clones.
	/// </summary>
	private static TPObjectVault Vault = new TPObjectVault();

	public ScoreBarControl barScoreBelong;

	public bool bAFROMode = false;

	protected int score;
	
	protected ArriveBar ArriveBarCallback;
	
	private Vector3 newPos;

	private bool bMoving = false;
	/// <summary>
	/// Values 0, 1 and 2 choose the staging x in Thread_ToBarAFROWho; any other value leaves newPos
	/// unchanged.
	/// </summary>
	private int toWho = -1;

	protected bool bCloned = false;	
	
	/// <summary>
	/// True on the instance that is still collecting followers as Waiter; it turns false once that
	/// Waiter stops waiting.
	/// </summary>
	protected bool bCanWait = false;
	protected ScoreModifyControl Waiter = null;
	protected ScoreModifyControl Original = null;

	/// <summary>
	/// Counts followers that joined this Waiter and have not yet reached the staging point.
	/// </summary>
	private int refCount = 0;

	protected void Ref()
	{
		refCount++;
	}
	
	protected void Release()
	{
		refCount--;
	}

	/// <summary>
	/// Factory passed to Vault.Reuse. It builds an instance of thisPrefab, marks it as cloned and
	/// runs ReuseReset with the requesting instance as data.
	/// </summary>
	TPObjectSuper GetNewClone(object data)
	{
		ScoreModifyControl recObj = (ScoreModifyControl)New(thisPrefab, typeof(ScoreModifyControl));
		
		recObj.bCloned = true;
		
		recObj.ReuseReset(data);
		
		return recObj;
	}
	
	public override void Recycle()
	{
		Vault.Recycle(this);
	}

	public override void ReuseReset (object data) {
		Original = (ScoreModifyControl)data;

		score = 0;

		bMoving = false;

		barScoreBelong = Original.barScoreBelong;

		ArriveBarCallback = Original.ArriveBarCallback;

		bAFROMode = Original.bAFROMode;
		
		SetMaterial(Original.material);
		// The clone becomes the group's Waiter if the original has none or its Waiter has stopped
		// accepting. Otherwise it joins the existing Waiter and adds to that Waiter's refCount.
		if ((Original.Waiter == null) || (!Original.Waiter.bCanWait))
		{
			Original.Waiter = Waiter = this;
			bCanWait = true;
		}
		else
		{
			Waiter = Original.Waiter;
			Waiter.Ref();
			bCanWait = false;
		}
	}
	
	void Start()
	{
		if (!bCloned)
		{
			Original = this;

			if (bAFROMode)
				Scale(new Vector3(0.4f, 0.4f));
			else
				Scale(new Vector3(0.4f, 0.4f));

			Active(false);
		}
	}

	public override void TPObjectAwake()
	{
		base.TPObjectAwake();

		bUseFixedPixelInset = true;
		PixelInset = TPScreenBase.PixelInset(CashCrazy.NumberTexturePixelInset);
	}
	
	IEnumerator Thread_PlusToBar(TPCode t)
	{
		newPos = new Vector3(0.44f, 0.83f, -1.0f);
		
		yield return t.MoveToDec(newPos, 1.0f);
		
		// Lands 0.13 right of and 0.13 below the bar's real position.
		newPos = barScoreBelong.GetRealPos() + new Vector3(0.13f, -0.13f);
		
		yield return t.MoveToDec(newPos, 1.0f);
		
		Callback();
		
		yield return t.Idle(0.2f);
		
		SetText(null);
		
		Active(false);
	}
	
	IEnumerator Thread_MinusToBar(TPCode t)
	{
		// The minus path stages further right, at x 0.62 instead of 0.44.
		newPos = new Vector3(0.62f, 0.83f, -1.0f);
		
		yield return t.MoveToDec(newPos, 1.0f);
		
		newPos = barScoreBelong.GetRealPos() + new Vector3(0.13f, -0.13f);
		
		yield return t.MoveToDec(newPos, 1.0f);
		
		Callback();
		
		yield return t.Idle(0.2f);
		
		SetText(null);
		
		Active(false);
	}

	IEnumerator Thread_ColorAlpha(TPCode t)
	{
		// After 0.25 s the follower adds its score to the Waiter, which updates its text and
		// flashes, and then fades out over 0.75 s.
		yield return t.Idle(0.25f * CashCrazy.GetTimeScale());
		if (Waiter != null)
			Waiter.UpdateScore(score);

		yield return t.SetAlpha(0.0f, 0.75f * CashCrazy.GetTimeScale());
	}

	IEnumerator Thread_ColorAlphaFlash(TPCode t)
	{
		Color c = material.color;
		
		// Brightens each channel by 0.5 over 0.1 s, then returns to the saved colour over 0.5 s.
		yield return t.SetColor(new Color(c.r + 0.5f, c.g + 0.5f, c.b + 0.5f), 0.1f * CashCrazy.GetTimeScale());
		yield return t.SetColor(c, 0.5f * CashCrazy.GetTimeScale());
	}

	IEnumerator Thread_ToBarAFROWho(TPCode t)
	{
		if (Waiter != null && Waiter != this)
		{
			NewThread(Thread_ColorAlpha);

		}

		switch (toWho)
		{
		case 0:
			newPos = new Vector3(0.26f, 0.83f, 2.0f);
			break;
		case 1:
			newPos = new Vector3(0.48f, 0.83f, 2.0f);
			break;
		case 2:
			newPos = new Vector3(0.7f, 0.83f, 2.0f);
			break;
		}
		
		yield return t.MoveToDec(newPos, 1.0f * CashCrazy.GetTimeScale());

		// A follower ends at the staging point. It releases the Waiter and is recycled or hidden
		// without calling ArriveBarCallback.
		if (Waiter != null && Waiter != this)
		{
			Waiter.Release();
			
			SetText(null);
			
			bCanWait = bMoving = false;
			
			if (bCloned)
			{
				Vault.Recycle(this);
			}
			else
			{
				Active(false);
			}
			
			yield break;
		}

		// The Waiter checks every 1.3 s (scaled) and stops once refCount is zero or less. For
		// example, two followers raise it to 2, each Releases on arrival, and the next check after
		// both arrive ends the wait.
		while (bCanWait)
		{
			yield return t.Idle(1.3f * CashCrazy.GetTimeScale());

			if (refCount <= 0)
			{
				bCanWait = false;
				yield return t.Idle(0.2f * CashCrazy.GetTimeScale());
			}
		}

		if (Waiter == this)
		{
			// Clears the shared slot on Original, so the next _AFRO number starts a new group.
			Original.Waiter = Waiter = null;
		}

		newPos = barScoreBelong.GetRealPos() + new Vector3(0.13f, -0.13f);
		
		yield return t.MoveToDec(newPos, 0.85f * CashCrazy.GetTimeScale());
		
		Callback();
		
		yield return t.Idle(0.2f);
		
		SetText(null);
		
		bMoving = false;
		
		if (bCloned)
		{
			Vault.Recycle(this);
		}
		else
		{
			Active(false);
		}
	}

	IEnumerator Thread_ToBarAFRO(TPCode t)
	{
		if (Waiter != null && Waiter != this)
		{
			NewThread(Thread_ColorAlpha);
		}

        newPos = new Vector3(0.48f, 0.83f, 2.0f);

        yield return t.MoveToDec(newPos, 1.0f * CashCrazy.GetTimeScale());

		if (Waiter != null && Waiter != this)
		{
			Waiter.Release();
			
			SetText(null);
			
			bCanWait = bMoving = false;
			
			if (bCloned)
			{
				Vault.Recycle(this);
			}
			else
			{
				Active(false);
			}
			
			yield break;
		}

		while (bCanWait)
		{
			yield return t.Idle(1.3f * CashCrazy.GetTimeScale());

			if (refCount <= 0)
			{
				bCanWait = false;
				yield return t.Idle(0.2f * CashCrazy.GetTimeScale());
			}
		}

		if (Waiter == this)
		{
			Original.Waiter = Waiter = null;
		}

		newPos = barScoreBelong.GetRealPos() + new Vector3(0.13f, -0.13f);
		
		yield return t.MoveToDec(newPos, 0.85f * CashCrazy.GetTimeScale());
		
		Callback();
		
		yield return t.Idle(0.2f);
		
		SetText(null);
		
		bMoving = false;
		
		if (bCloned)
		{
			Vault.Recycle(this);
		}
		else
		{
			Active(false);
		}
	}

	/// <summary>
	/// The original joins its Waiter as a clone does in ReuseReset: as a follower only while that
	/// Waiter still accepts scores. A clone has joined it there already.
	/// </summary>
	private void JoinWaiter()
	{
		if ((Waiter == null) || (!bCloned && !Waiter.bCanWait))
		{
			Waiter = this;
		}
		else if (!bCloned && Waiter != this)
		{
			Waiter.Ref();
		}
	}

	/// <summary>
	/// The sign follows the running total. For example, +4 plus -10 gives -6 and the text "-6".
	/// </summary>
	protected void UpdateScore(int addScore)
	{
		score += addScore;
		
		ChangeScoreText(score < 0);

		NewThread(Thread_ColorAlphaFlash);
	}
	
	/// <summary>
	/// Writes the magnitude with an explicit sign and makes score's sign match bMinus. For example,
	/// 7 with bMinus gives "-7" and score -7; -3 without bMinus gives "+3" and score 3.
	/// </summary>
	private void ChangeScoreText(bool bMinus)
	{
		if (bMinus)
		{
			score = Mathf.Abs(score);
			
			SetText("-" + score.ToString());
			
			score = -score;
		}
		else
		{
			score = Mathf.Abs(score);
			
			SetText("+" + score.ToString());
		}
	}
	
	private void Prepare(Vector2 scrPos, int mscore, bool bMinus)
	{
		EndThreadAll();
		
		bMoving = true;
		
		score = mscore;
		
		ChangeScoreText(bMinus);
		
		MoveTo(new Vector3(scrPos.x, scrPos.y, 2.0f));
		
		SetAlpha(0.5f);
		
		Active(true);
	}
	
	public void Callback()
	{
		if (ArriveBarCallback != null)
		{
			// barScoreBelong must be set before any arrival, because its Who is read here.
			ArriveBarCallback(barScoreBelong.Who);
		}
	}
	
	public void SetArriveCallback(ArriveBar callback)
	{
		ArriveBarCallback = callback;
	}
	
	public void MovePlusToBar(int mscore, Vector2 scrPos)
	{
		Prepare(scrPos, mscore, false);
		
		NewThread(Thread_PlusToBar);
	}
	
	public void MoveMinusToBar(int mscore, Vector2 scrPos)
	{
		Prepare(scrPos, mscore, true);
		
		NewThread(Thread_MinusToBar);
	}

	public void MovePlusToBar_AFRO(int mscore, Vector2 scrPos, int who)
	{
		// A busy instance passes the score to a pooled clone, so overlapping scores each get their
		// own number.
		if (bMoving)
		{
			ScoreModifyControl Clone = (ScoreModifyControl)Vault.Reuse(GetNewClone, this);
			Clone.MovePlusToBar_AFRO(mscore, scrPos, who);
			return;
		}

		JoinWaiter();
		
		toWho = who;

		// Only the Waiter keeps bCanWait; every other instance flies as a follower.
		if (Waiter == this)
		{
			bCanWait = true;
			Scale(new Vector3(0.4f, 0.4f));
		}
		else
		{
			bCanWait = false;
			Scale(new Vector3(0.4f, 0.4f));
		}
		
		Prepare(scrPos, mscore, false);
		
		NewThread(Thread_ToBarAFROWho);
	}

	public void MovePlusToBar_AFRO(int mscore, Vector2 scrPos)
	{
		if (bMoving)
		{
			ScoreModifyControl Clone = (ScoreModifyControl)Vault.Reuse(GetNewClone, this);
			Clone.MovePlusToBar_AFRO(mscore, scrPos);
			return;
		}

		JoinWaiter();

		if (Waiter == this)
		{
			bCanWait = true;
			Scale(new Vector3(0.4f, 0.4f));
		}
		else
		{
			bCanWait = false;
			Scale(new Vector3(0.4f, 0.4f));
		}
		
		Prepare(scrPos, mscore, false);
		
		NewThread(Thread_ToBarAFRO);
	}

	/// <summary>
	/// The minus version uses the same centre staging point as the plus version. Only the sign of
	/// the text differs.
	/// </summary>
	public void MoveMinusToBar_AFRO(int mscore, Vector2 scrPos)
	{
		if (bMoving)
		{
			ScoreModifyControl Clone = (ScoreModifyControl)Vault.Reuse(GetNewClone, this);
			Clone.MoveMinusToBar_AFRO(mscore, scrPos);
			return;
		}

		JoinWaiter();

		if (Waiter == this)
		{
			bCanWait = true;
			Scale(new Vector3(0.4f, 0.4f));
		}
		else
		{
			bCanWait = false;
			Scale(new Vector3(0.4f, 0.4f));
		}
		
		Prepare(scrPos, mscore, true);
		
		NewThread(Thread_ToBarAFRO);
	}
}

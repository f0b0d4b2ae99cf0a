/*
 * Floats a score number over a map slot, drawn in one of five materials. It follows the slot's
 * viewport point each frame through the caller's callback. ShowUp shows the number 0.07 lower and
 * hides it after 1.7 s times CashCrazy.GetTimeScale(). ShowUpStay uses the given offset and stays
 * until CancelStay. Prepare ends earlier threads, sets text and material, and places the number
 * once before it is shown.
 */
using UnityEngine;
using System.Collections;

public class ScoreBuildControl : TextureNumber {
	
	public enum TYPE{
		MINE = 0,
		OTHER,
		DEDUCT,
		EFFECTUP,
		PLAYER
	}
	
	public Material Mine;
	public Material Other;
	public Material Deduct;
	public Material EffectUp;
	public Material Player;
	
	public delegate Vector2 GetBuildViewportPoint(MapSlot slot);
	
	private GetBuildViewportPoint mapCallback;

	private MapSlot traceSlot;
	private Vector3 newPos;
	private Vector3 adjustPos;
	private bool bShow = false;

    public override void TPObjectAwake()
    {
        base.TPObjectAwake();

        bUseFixedPixelInset = true;
        // Uses a fixed pixel inset from CashCrazy.NumberTexturePixelInset instead of one computed
        // per texture.
        PixelInset = TPScreenBase.PixelInset(CashCrazy.NumberTexturePixelInset);
    }

	void Start()
	{
		// Only GetNewPos writes x and y, so this z holds for every move.
		newPos.z = -1.0f;

		bCenterX = true;

		Scale(new Vector3(0.378f, 0.378f));
		
		Active(false);
	}
	
	IEnumerator Thread_Time(TPCode t)
	{	
		yield return t.Idle(1.7f * CashCrazy.GetTimeScale());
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
		
		// The text is cleared before deactivating, so the label comes back empty until the next
		// Prepare.
		SetText(null);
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
			// With no callback the number sits at the screen centre, 0.5 by 0.5.
			newPos.x = newPos.y = 0.5f;
		}
	}
	
	void Prepare(int score, TYPE MaterialType, bool bPlusSign)
	{
		EndThreadAll();
		
		adjustPos = Vector3.zero;
		
		// A sign is added only for positive scores when asked. For example, 5 gives "+5", while 0
		// and -3 print as "0" and "-3".
		if (bPlusSign && score > 0)
			SetText("+" + score.ToString());
		else
			SetText(score.ToString());

		switch (MaterialType)
		{
		case TYPE.MINE:
			SetMaterial(Mine);
			break;
		case TYPE.OTHER:
			SetMaterial(Other);
			break;
		case TYPE.DEDUCT:
			SetMaterial(Deduct);
			break;
		case TYPE.EFFECTUP:
			SetMaterial(EffectUp);
			break;
		case TYPE.PLAYER:
			SetMaterial(Player);
			break;
		}

		GetNewPos();
		
		MoveTo(newPos);
		
		bShow = true;
		
		Active(true);
	}
	
	public void ShowUp(int score, TYPE MaterialType, MapSlot slot, GetBuildViewportPoint callback)
	{
		mapCallback = callback;
		traceSlot = slot;
		
		Prepare(score, MaterialType, false);
		
		// Prepare has just zeroed adjustPos, so this makes the offset exactly 0.07 down in
		// viewport y.
		adjustPos.y -= 0.07f;
		
		NewThread(Thread_Time);
		NewThread(Thread_ShowUp);
	}
	
	public void ShowUpStay(int score, TYPE MaterialType, MapSlot slot, GetBuildViewportPoint callback)
	{
		ShowUpStay(score, MaterialType, slot, callback, Vector3.zero, false);
	}
	
	public void ShowUpStay(int score, TYPE MaterialType, MapSlot slot, GetBuildViewportPoint callback, Vector3 adjust, bool bForceSign)
	{
		mapCallback = callback;
		traceSlot = slot;
		
		Prepare(score, MaterialType, bForceSign);
		
		adjustPos = adjust;

		NewThread(Thread_ShowUp);
	}
	
	public void CancelStay()
	{
		bShow = false;
	}
	
}

/*
 * Moves a score bar between a left and a right column and up or down the ranking. Awake picks the
 * starting x from bShort; MoveLeft and MoveRight set a new x, and all three Move methods take y
 * from CashCrazy.ScoreY at index Rank. Each move ends running threads, then starts one coroutine
 * that eases the bar to the new spot over one second.
 */
using UnityEngine;
using System.Collections;

public class ScoreBarControl : TPObject
{
	public int Who = 0;
    public bool bShort = false;
	public int Rank = 0;
	private Vector3 newPos = Vector3.zero;
	
	public override void TPObjectAwake()
	{
		TPScreenBase.PixelInset(guiTexture);
        if (bShort)
        {
            newPos.x = -0.037f;
        }
        else
        {
            newPos.x = 0.005f;
        }
    }

	IEnumerator Thread_MoveRank(TPCode t)
	{
		yield return t.MoveToDec(newPos, 1.0f);
	}
	
	public void MoveLeft()
	{
		EndThreadAll();

        if (bShort)
        {
            newPos.x = -0.037f;
        }
        else
        {
            newPos.x = 0.005f;
        }

        // Rank must be a valid index into CashCrazy.ScoreY.
        newPos.y = CashCrazy.ScoreY[Rank];
		
		NewThread(Thread_MoveRank);
	}
	
	public void MoveRight()
	{
		EndThreadAll();

        if (bShort)
        {
            newPos.x = 0.000f;
        }
        else
        {
            newPos.x = 0.045f;
        }

        newPos.y = CashCrazy.ScoreY[Rank];
		
		NewThread(Thread_MoveRank);
	}
	
	/// <summary>
	/// Keeps the current x, so the bar changes rank without leaving its column.
	/// </summary>
	public void MoveRank()
	{
		EndThreadAll();

		newPos.y = CashCrazy.ScoreY[Rank];
		
		NewThread(Thread_MoveRank);
	}
}

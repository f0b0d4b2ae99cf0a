/*
 * Counts a guiText score up or down toward a target, one step every 0.01 s. Change starts the
 * coroutine only when none is running. Later calls just store backSetNum, which the coroutine
 * adopts after reaching its current target. It loops until the two agree, then clears bChanging.
 */
using UnityEngine;
using System.Collections;

public class ScoreControl : TPObject
{
	private int setNum;
	private int backSetNum;
	private int curNum;
	
	private bool bChanging;

    /// <summary>
    /// Static, so CompleteAction fires at most once for all ScoreControl instances together.
    /// </summary>
    private static bool above10000 = false;
	
	void Start()
	{
		TPScreenBase.PixelOffset(guiText);
	}
	
	IEnumerator Thread_ChangeNum(TPCode t)
	{
		while(true)
		{
			while (setNum != curNum)
			{
				yield return t.Idle(0.01f);
				
				int deltaNum = setNum - curNum;
				
				if (deltaNum > 0)
				{
					// The step shrinks as the gap shrinks and is always smaller than the gap, so
					// curNum never overshoots. For example, a gap of 6000 steps 999 to 5001, then
					// 999 to 4002, then uses 99s, 9s and 1s.
					if (deltaNum > 5000)
					{
						curNum += 999;
					}
					else if (deltaNum > 500)
					{
						curNum += 99;
					}
					else if (deltaNum > 50)
					{
						curNum += 9;
					}
					else
					{
						curNum += 1;
					}
				}
				else
				{
					if (deltaNum < -5000)
					{
						curNum -= 999;
					}
					else if (deltaNum < -500)
					{
						curNum -= 99;
					}
					else if (deltaNum < -50)
					{
						curNum -= 9;
					}
					else
					{
						curNum -= 1;
					}
				}
	
				guiText.text = curNum.ToString();

                if (curNum > 10000 && !above10000)
                {
                    above10000 = true;
                    Muneris.CompleteAction("Make10000inNormalMode");                
                }
			}
			
			// Picks up a target that Change stored while counting, and runs the inner loop again.
			if (backSetNum != setNum)
			{
				setNum = backSetNum;
			}
			else
			{
				break;
			}
		}
		
		bChanging = false;
	}
	
	public void InitNum(int newNum)
	{
		backSetNum = setNum = curNum = newNum;

		guiText.text = setNum.ToString();
	}
	
	public void Change(int newNum)
	{
		if (bChanging)
		{
			backSetNum = newNum;
		}
		else
		{
			backSetNum = setNum = newNum;
			
			bChanging = true;
			
			NewThread(Thread_ChangeNum);
		}
	}
}

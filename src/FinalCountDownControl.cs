/*
 * Slides a countdown panel with a number text between a hidden spot at y 1.0 and a shown spot at y
 * 0.871. Each public call ends the running threads before starting a new one, since every move
 * coroutine writes the shared newPos.
 */
using UnityEngine;
using System.Collections;

public class FinalCountDownControl : TPObject
{
	public GUIText textFinalCountDown;

	void Start ()
	{
		TPScreenBase.PixelInset(guiTexture);
		TPScreenBase.PixelOffset(textFinalCountDown);
		
		newPos=new Vector3(0.4f,1.0f,0f);
		MoveTo(newPos);
		
		Active(false);
	}
	
	Vector3 newPos;
	
	int newNum;
	/// <summary>
	/// Read by Thread_Move after its slide: MoveUp sets it so the panel hides on arrival, and
	/// MoveDown clears it.
	/// </summary>
	bool bDeactive;

	IEnumerator Thread_Move(TPCode t)
	{
		yield return t.MoveToDec(newPos,1f);
		if(bDeactive)
			Active(false);
	}
	
	/// <summary>
	/// Slides up, swaps in the new number while at y 1.0, then slides back down, so the digit
	/// changes away from the shown spot.
	/// </summary>
	IEnumerator Thread_MoveUpAndDown(TPCode t)
	{
		newPos.y=1.0f;
		yield return t.MoveToDec(newPos,1f);
		textFinalCountDown.text=newNum.ToString();
		newPos.y=0.871f;
		yield return t.MoveToDec(newPos,1f);
	}
	
	public void MoveUp()
	{
		EndThreadAll();
		newPos.y=1.0f;
		bDeactive=true;
		NewThread(new TPThread(Thread_Move));
	}
	
	public void MoveUpAndDown(int newNo)
	{
		newNum=newNo;
		
		Active(true);
		EndThreadAll();
		NewThread(new TPThread(Thread_MoveUpAndDown));
	}
	
	public void MoveDown()
	{
		Active(true);
		EndThreadAll();
		
		newPos.y=0.871f;
		bDeactive=false;
		NewThread(new TPThread(Thread_Move));
		TPBase.SoundObject.PlayOne((int)ClickedSound.ElectionEffect2);
	}
}

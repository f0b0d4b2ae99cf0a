/*
 * Drops a reminder banner into view and repeats an effect sound while it is shown. Start parks it
 * hidden at y 1.3, and MoveDown slides it to y 0.88 and starts the sound loop.
 */
using UnityEngine;
using System.Collections;

public class FinRemind : TPObject
{
	void Start ()
	{
		TPScreenBase.PixelInset(guiTexture);
		newPos=new Vector3(0.5f,1.3f,-10f);
		MoveTo(newPos);	
		Active(false);
	}

	Vector3 newPos;

	IEnumerator Thread_Move(TPCode t)
	{
		yield return t.MoveToDec(newPos,1f);
	}

	/// <summary>
	/// Plays the effect three times at half volume every ten seconds, until EndThreadAll stops the
	/// loop.
	/// </summary>
	IEnumerator Thread_Sound(TPCode t)
	{
		while(true){
			TPBase.SoundObject.PlayOne((int)ClickedSound.ElectionEffect1,0.5f);
			TPBase.SoundObject.PlayOne((int)ClickedSound.ElectionEffect1,0.5f);
			TPBase.SoundObject.PlayOne((int)ClickedSound.ElectionEffect1,0.5f);
			yield return t.Idle(10f);
		}
	}

	
	public void MoveDown()
	{
		Active(true);
		EndThreadAll();
		
		newPos.y=0.88f;
		NewThread(new TPThread(Thread_Move));
		
		NewThread(new TPThread(Thread_Sound));
	}
}

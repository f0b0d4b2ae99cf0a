/*
 * Drives one board token. MoveToNewSlot sets a target from the dial result, and Thread_MoveToSlot
 * hops slot by slot, calling PlayerIntoSlot on each slot entered and then stepping aside to a spot
 * chosen by Who. Score and Head are live values; ConfirmData copies them into the old fields that
 * the map saves. Head changes play a hair effect and a sound chosen by comparison with the
 * confirmed head.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : TPObject {
	public Material[] BodyMaterial;
	
	public int Who;
	public int Head;
	public int CurrentSlotNumber;
	public int Score;
	public int Rank;

	public bool bMoving;
	/// <summary>
	/// While this is set, the hop loop idles instead of advancing.
	/// </summary>
	public bool bHoldOn;
	
	public MapControl.IntoSlotCallback PlayerIntoSlot;
	public int TargetSlotNumber;
	/// <summary>
	/// Confirmed snapshots, written by ConfirmData and read when the map saves.
	/// </summary>
	public int oldScore;
	public int oldCurrentSlotNumber;
	public int oldHead;

	GameObject[] Heads;
	GameObject Body;
	/// <summary>
	/// Set for each slot hop so that Thread_Move fires PlayerIntoSlot once on landing; Thread_Move
	/// clears it.
	/// </summary>
	bool bMapCallback;
	
	MapSlot.Location location;
	float moveTime;

	IEnumerator Thread_SetHead (TPCode t)
	{
		HairExplode ();
		yield return t.Idle (0.3f);
		// Compared with the last confirmed head: sound 20 plays for a rise or no change, and sound
		// 21 for a drop.
		if (Head >= oldHead)
			TPBase.SoundObject.PlayOne (20);
		else
			TPBase.SoundObject.PlayOne (21);
		
		for (int i=0; i<Heads.Length; ++i) {
			if (i == Head)
				Heads [i].renderer.enabled = true;
			else 
				Heads [i].renderer.enabled = true;
		}
	}

	public override void TPObjectAwake ()
	{		
		GameObject target_body = thisTransform.Find ("target_body").gameObject;
		
		Heads = new GameObject[5];
		Heads [0] = target_body;
		Heads [1] = target_body;
		Heads [2] = target_body;
		Heads [3] = target_body;
		Heads [4] = target_body;
		
		AnimIdle ();
		
		// face to target slot
		Rotate (Vector3.up, 90.0f);
	}

	/// <summary>
	/// Offsets the final standing spot from the slot by Who, so tokens sharing a slot do not
	/// overlap. Who 0 goes 10 back and 10 left, Who 1 goes 10 forward and 10 left, and the others
	/// go 5 right. The result is also stored in location.
	/// </summary>
	public Vector3 GetYieldPos ()
	{
		Vector3 playerToBuildVec = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation * Vector3.forward;
		Vector3 leftOrRightVec = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation * Vector3.right;
		if (Who == 0)
			return location.Position = (CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position -
				playerToBuildVec * 10.0f - leftOrRightVec * 10.0f);
		else if (Who == 1)
			return location.Position = (CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position + 
				playerToBuildVec * 10.0f - leftOrRightVec * 10.0f);
		else 
			return location.Position = (CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position + leftOrRightVec * 5.0f);
	}
	
	public void MoveToYieldPos ()
	{
		MoveTo (GetYieldPos());
	}

	public GameObject GetCurrentHead ()
	{
		return Heads [Head];
	}

	public void HairExplode ()
	{
		TPObjectSuper  tpo = New (CashCrazy.SpriteEmitter.HairExplodeEmitter, Vector3.zero);
		tpo.SetParent (Heads [Head]);
	}

	public void SetHead (int newIndex)
	{
		// Wraps the index into the five heads, e.g. 6 becomes 1.
		Head = newIndex % Heads.Length;
		NewThread (Thread_SetHead);
	}

	public int ConfirmChangeHead (int newHead)
	{
		if (newHead != Head)
			SetHead(newHead);
		
		// Returns the requested head even when it is unchanged, so callers always get the current
		// value.
		return newHead;
	}

	public void SetWho (int w)
	{
		Who = w % CashCrazy.PLAYER_LENGTH;
	}
	
	public void AnimIdle ()
	{
		animation.CrossFade (CashCrazy.PLAYER.ANIM_IDLE);
	}

	public void AnimStop ()
	{
		if (animation.isPlaying)
			animation.Stop ();
	}

	public void AnimJump ()
	{
		animation.CrossFade (CashCrazy.PLAYER.ANIM_JUMP);
	}

	/// <summary>
	/// Splits moveTime 20/40/40 into wait, move, wait; the landing sound and the slot callback fire
	/// between the move and the last wait.
	/// </summary>
	IEnumerator Thread_Move (TPCode t)
	{
		yield return t.Idle (moveTime * 0.2f);
		
		yield return t.MoveTo (location.Position, moveTime * 0.4f);
		TPBase.SoundObject3D.PlayOne (0);
		if (bMapCallback) {
			bMapCallback = false;
			if (PlayerIntoSlot != null)
				PlayerIntoSlot (CurrentSlotNumber);
		}
		
		yield return t.Idle (moveTime * 0.4f);
	}
	
	IEnumerator Thread_MoveDec(TPCode t)
	{
		yield return t.MoveToDec (location.Position, moveTime);
	}

	IEnumerator Thread_Rotate (TPCode t)
	{
		yield return t.RotateTo (location.Rotation, moveTime);
	}

	/// <summary>
	/// Turns 90 degrees away from the facing set in TPObjectAwake, moves back onto the slot spot,
	/// then hops until it reaches TargetSlotNumber; rotation runs alongside each awaited move.
	/// </summary>
	IEnumerator Thread_MoveToSlot (TPCode t)
	{
		yield return t.Rotate (Vector3.up, -90.0f, 0.2f);

		// E.g. a PlaySpeed of 2 gives 0.5 seconds per hop.
		moveTime = 1.0f / CashCrazy.PlaySpeed [CashCrazy.PlaySpeedSelected];

		AnimJump ();
		
		if (Who == 0) {
			location.Position = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position;
			location.Rotation = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation;
		} else if (Who == 1) {
			location.Position = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position;
			location.Rotation = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation;
		} else {
			location.Position = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position;
			location.Rotation = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation;
		}

		NewThread (Thread_Rotate);
		yield return NewThread (Thread_Move);
		
		while (CurrentSlotNumber != TargetSlotNumber) {
			if (bHoldOn) {
				AnimStop ();
				yield return null;
			} else {
				CurrentSlotNumber = MapControl.GetSlotNumber (CurrentSlotNumber + 1);
				AnimJump ();
				
				bMapCallback = true;
				
				if (Who == 0) {
					location.Position = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position;
					location.Rotation = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation;
				} else if (Who == 1) {
					location.Position = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position;
					location.Rotation = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation;
				} else {
					location.Position = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Position;
					location.Rotation = CashCrazy.Map [CurrentSlotNumber].locationPlayer.Rotation;
				}
				
				NewThread (Thread_Rotate);
				yield return NewThread (Thread_Move);
			}
		}
		
		// final slot, player isn't face to slot building
		location.Position = GetYieldPos ();
		// With location now set to the Who-based side spot, the token turns back 90 degrees and
		// steps there; bMoving, which the round loop waits on, clears only after that.
		yield return t.Rotate (Vector3.up, 90.0f, 0.2f);
		yield return NewThread (Thread_Move, ref t);
	
		AnimIdle ();
		bMoving = false;
	}
	
	public void MoveToNewSlot ()
	{
		// oldCurrentSlotNumber keeps the starting slot while the live slot number advances during
		// the hops.
		TargetSlotNumber = MapControl.GetSlotNumber (CurrentSlotNumber + CashCrazy.DiceNextNumber);
		oldCurrentSlotNumber = CurrentSlotNumber;
		bMoving = true;
		NewThread (Thread_MoveToSlot);
	}

	public void AddScore (int scoreStep)
	{
		// Clamped at zero: 20 minus 30 leaves 0.
		Score += scoreStep;
		if (Score < 0)
			Score = 0;
	}

	public void ConfirmData ()
	{
		oldScore = Score;
		oldCurrentSlotNumber = CurrentSlotNumber;
		oldHead = Head;
	}
}

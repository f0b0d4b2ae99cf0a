/*
 * Moves a board piece one slot per hop until it reaches the slot a dice count ahead. MoveToNewSlot
 * raises bMoving and starts Thread_MoveToSlot, which lowers it again only after the last hop and
 * the closing quarter turn. Every hop runs Thread_Rotate and Thread_Move together on the shared
 * location field. bHoldOn pauses the walk between hops, and DinoIntoSlot receives each newly
 * entered slot.
 */
using UnityEngine;
using System.Collections;

public class DinoEggBrokenControl : TPObject {
	
	public int		CurrentSlotNumber;
	public bool		bMoving;
	
	public bool bHoldOn;
	
	public MapControl.IntoSlotCallback	DinoIntoSlot;
	
	public int		TargetSlotNumber;
	bool			bMapCallback = false;
	
	public override void TPObjectAwake() {
		// Initialize
		AnimStop();
		
		Rotate(Vector3.up, 90);
	}
	public void AnimStop() {
		if (animation.isPlaying) animation.Stop();
	}
	public void AnimMove() {
		// The clip restarts through a one-second cross-fade, and its playback speed follows the
		// play speed selected at the moment of the call.
		AnimationState s = animation.CrossFadeQueued("Take 001", 1, QueueMode.PlayNow);
		s.speed = CashCrazy.PlaySpeed[CashCrazy.PlaySpeedSelected];
	}
	MapSlot.Location	location;
	float				moveTime;
	IEnumerator Thread_Move(TPCode t) {
		yield return t.Idle(moveTime * 0.2f);
		yield return t.MoveTo(location.Position, moveTime * 0.4f);
		
		TPBase.SoundObject3D.PlayOne(0);
		
		if (bMapCallback) {
			bMapCallback = false;
			if (DinoIntoSlot != null) DinoIntoSlot(CurrentSlotNumber);
		}
		
		yield return t.Idle(moveTime * 0.4f);
	}
	IEnumerator Thread_MoveDec(TPCode t) {
		yield return t.MoveToDec(location.Position, moveTime);
	}

	IEnumerator Thread_Rotate(TPCode t) {
		yield return t.RotateTo(location.Rotation, moveTime);
	}
	IEnumerator Thread_MoveToSlot(TPCode t) {
		yield return t.Rotate(Vector3.up, -90, 0.2f);
		
		moveTime = 1.0f / CashCrazy.PlaySpeed[CashCrazy.PlaySpeedSelected];
		
		AnimMove();
		
		location.Position = CashCrazy.Map[CurrentSlotNumber].locationPlayer.Position;
		location.Rotation = CashCrazy.Map[CurrentSlotNumber].locationPlayer.Rotation;
		NewThread(Thread_Rotate);
		yield return NewThread(Thread_Move);
		
		while (CurrentSlotNumber != TargetSlotNumber) {
			if (bHoldOn) {
				AnimStop();
				yield return null;
			} else {
				CurrentSlotNumber = MapControl.GetSlotNumber(CurrentSlotNumber + 1);
				AnimMove();
				// The flag is raised before Thread_Move starts. After the travel part of the hop,
				// Thread_Move passes the new slot number to DinoIntoSlot and clears the flag, so
				// the callback fires once per entered slot.
				bMapCallback = true;
				
				location.Position = CashCrazy.Map[CurrentSlotNumber].locationPlayer.Position;
				location.Rotation = CashCrazy.Map[CurrentSlotNumber].locationPlayer.Rotation;
				
				NewThread(Thread_Rotate);
				yield return NewThread(Thread_Move);
			}
		}
		
		yield return t.Rotate(Vector3.up, 90, 0.2f);
		
		bMoving = false;
	}
	public void MoveToNewSlot() {
		TargetSlotNumber = MapControl.GetSlotNumber(CurrentSlotNumber + CashCrazy.DiceNextNumber);
		bMoving = true;
		
		NewThread(Thread_MoveToSlot);
	}
}

/*
 * Drives the board camera through coroutines that share the location and moveTime fields.
 * MoveToDice glides to the dice viewpoint. MoveToNewSlot follows the player slot by slot to the
 * slot the dice points at. TourMoveForever circles the map backwards. Each public starter sets
 * bMoving; the dice and slot routines clear it when they finish, and the tour never clears it.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : TPObject
{
	public	bool						bMoving ;
	public 	bool						bHoldOn ;
	public	bool						bFastTour ;
	
	public	MapControl.IntoSlotCallback	CameraIntoSlot ;
	
	/// <summary>
	/// location and moveTime must be written before each move or rotate thread is started, since
	/// those threads read them.
	/// </summary>
	private MapSlot.Location			location ;
	private float						moveTime ;
	private int							cameraSlot ;
	private int							playerSlot ;
	void Start()
	{
		TPScreenBase.CameraAdjust( camera ) ;
	}
	
	IEnumerator Thread_Move( TPCode t )
	{
		yield return t.MoveTo( location.Position, moveTime ) ;
	}
	
	IEnumerator Thread_MoveDec( TPCode t )
	{
		yield return t.MoveToDec( location.Position, moveTime ) ;
	}

	IEnumerator Thread_Rotate( TPCode t )
	{
		yield return t.RotateTo( location.Rotation, moveTime ) ;
	}
	
	
	IEnumerator Thread_MoveToDice( TPCode t )
	{
		location.Position = CashCrazy.Map.DicePos.position ;
		location.Rotation = CashCrazy.Map.DicePos.rotation ;
		moveTime = 1 ;
		NewThread( Thread_Rotate ) ;
		yield return NewThread( Thread_MoveDec ) ;
		
		bMoving = false ;
	}
	IEnumerator Thread_MoveToSlot( TPCode t )
	{
		TPCode	code = null ;
		TPCode	rcode = null ;
		// Example: playerSlot 5 with a dice result of 3 targets slot 8, wrapped around the board
		// by GetSlotNumber.
		int 	targetSlot = MapControl.GetSlotNumber( playerSlot + CashCrazy.DiceNextNumber ) ;
		
		moveTime 			= 0.6f ;
		
		location.Position 	= CashCrazy.Map[cameraSlot].locationCamera.Position ;
		// The first view is from the camera point one slot ahead, looking back at the player's
		// current slot.
		location.Rotation 	= Quaternion.LookRotation( Vector3.Normalize(CashCrazy.Map[playerSlot].locationPlayer.Position - CashCrazy.Map[cameraSlot].locationCamera.Position )) ;
		NewThread( Thread_Rotate, ref rcode ) ;
		yield return NewThread( Thread_Move, ref code ) ;
		
		yield return t.Idle( 0.2f ) ;
		// Each step takes the inverse of the selected play speed, so a speed of 2 gives 0.5 s per
		// slot.
		moveTime = 1.0f / CashCrazy.PlaySpeed[CashCrazy.PlaySpeedSelected] ;
		
		
		// Each pass moves the camera forward one slot and aims it back at the player position of
		// the slot just left. This keeps the camera one slot ahead of the player.
		while( cameraSlot != targetSlot )
		{
			// While bHoldOn is set, the loop waits one frame per pass without advancing.
			if( bHoldOn )
			{
				yield return null ;
				continue ;
			}
			playerSlot				= cameraSlot ;
			cameraSlot 				= MapControl.GetSlotNumber( cameraSlot + 1 ) ;
			location.Position 		= CashCrazy.Map[cameraSlot].locationCamera.Position ;
			location.Rotation 		= Quaternion.LookRotation( CashCrazy.Map[playerSlot].locationPlayer.Position - CashCrazy.Map[cameraSlot].locationCamera.Position ) ;
			NewThread( Thread_Rotate, ref rcode ) ;
			yield return NewThread( Thread_Move, ref code ) ;
		}
		
		playerSlot = cameraSlot ;
		// At the destination the camera turns to that slot's own camera rotation.
		location.Rotation 		 = CashCrazy.Map[cameraSlot].locationCamera.Rotation ;
		yield return NewThread( Thread_Rotate, ref rcode ) ;
		
		yield return t.Idle( 0.2f ) ;

		bMoving = false ;
	}
	
	IEnumerator Thread_TourMoveForever( TPCode t )
	{
		TPCode	code = null ;
		
		while( true )
		{
			// bFastTour is checked on every slot, so a change takes effect on the next hop.
			if( bFastTour )
			{
				moveTime = 0.25f ;
			}
			else
			{
				moveTime = 0.8f ;
			}
			
			location.Position 		= CashCrazy.Map[cameraSlot].locationCamera.Position ;
			location.Rotation 		= CashCrazy.Map[cameraSlot].locationCamera.Rotation ;
			
			// The callback is told which slot the camera is entering before the move starts.
			if( CameraIntoSlot != null )
				CameraIntoSlot( cameraSlot ) ;

			NewThread( Thread_Rotate, ref code ) ;
			yield return NewThread( Thread_Move, ref t ) ;
			
			// The tour runs backwards, one slot lower each hop, and wraps through GetSlotNumber.
			cameraSlot 				= MapControl.GetSlotNumber( cameraSlot - 1 ) ;
		}
	}
	
	public void MoveToDice()
	{
		bMoving = true ;
		NewThread( Thread_MoveToDice ) ;
	}

	public void MoveToNewSlot( int lastSlotNum )
	{
		// The camera starts one slot ahead of lastSlotNum, with the player treated as sitting on
		// lastSlotNum.
		cameraSlot 				= MapControl.GetSlotNumber( lastSlotNum + 1 ) ;
		playerSlot				= lastSlotNum ;
		
		bMoving = true ;
		NewThread( Thread_MoveToSlot ) ;
	}
	
	public void TourMoveForever( MapControl.IntoSlotCallback callback )
	{
		CameraIntoSlot = callback ;
		bMoving				= true ;
		NewThread( Thread_TourMoveForever ) ;
	}
}

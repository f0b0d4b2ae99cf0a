/*
 * Animates one building on a map slot. Construction moves it to the slot's build position with
 * smoke and sounds. Destruction spawns an explosion, sinks the building 100 units, then calls
 * DieAll. Ownership changes recolour it through CashCrazy.BuildMaterial. SetTypeWho must set Type
 * before recolouring, because SetBuild picks the child meshes by type.
 */
using UnityEngine;
using System.Collections;

public class BuildControl : TPObject
{
	public MapSlot	OwnerSlot ;

	private	int		Owner ;
	private	int		Type ;

	IEnumerator Thread_MoveAppear( TPCode t )
	{
		yield return null ;
		
		yield return t.MoveTo( OwnerSlot.locationBuild.Position, 0.5f ) ;

		TPBase.SoundObject.PlayOne( 11 ) ;
		yield return t.Idle( 0.8f ) ;
		// The clip index is offset by Type, so each building type plays its own sound after
		// landing.
		TPBase.SoundObject.PlayOne( Type + 12 ) ;

	}
	
	IEnumerator Thread_SmokeEmitter( TPCode t )
	{
		yield return t.Idle( 0.4f ) ;
		New( CashCrazy.SpriteEmitter.BuildSmokeEmitter, OwnerSlot.locationBuild.Position ) ;
		TPBase.SoundObject.PlayOne( 11, 0.5f ) ;
	}

	IEnumerator Thread_MoveDisappear( TPCode t )
	{
		yield return t.Idle( 0.2f ) ;
		TPBase.SoundObject.PlayOne( 10 ) ;
		// Move is relative, unlike MoveTo. The building sinks 100 units down before DieAll removes
		// it.
		yield return t.Move( new Vector3( 0, -100, 0 ), 0.5f ) ;
		DieAll() ;
	}
	
	/// <summary>
	/// Runs the same construct sequence as MoveConstruct after an extra 0.4 s, so the smoke appears
	/// at 0.8 s instead of 0.4 s.
	/// </summary>
	IEnumerator Thread_WaitDisappearConstruct( TPCode t )
	{
		yield return t.Idle( 0.4f ) ;
		NewThread( Thread_SmokeEmitter ) ;
		NewThread( Thread_MoveAppear ) ;
	}
	
	/// <summary>
	/// The recolour happens one second after Acquire. Owner is stored at once, so SetWho uses the
	/// latest owner even if Acquire runs again during the wait.
	/// </summary>
	IEnumerator Thread_ChangeOwner( TPCode t )
	{
		yield return t.Idle( 1 ) ;
		SetWho( Owner ) ;
	}
	
	public void SetWho( int who )
	{
		CashCrazy.BuildMaterial.SetBuild( transform, Type, who ) ;
		Owner = who ;
	}
	
	public void SetTypeWho( int newType, int who )
	{
		Type = newType ;
		SetWho( who ) ;
	}
	
	public void MoveDestruct()
	{
		New( CashCrazy.SpriteEmitter.BuildExplodeEmitter, OwnerSlot.locationBuild.Position ) ;
		NewThread( Thread_MoveDisappear ) ;
		TPBase.SoundObject.PlayOne( 9, 0.5f ) ;
	}
	
	public void MoveConstruct()
	{
		NewThread( Thread_SmokeEmitter ) ;
		NewThread( Thread_MoveAppear ) ;
	}
	
	public void WaitAndMoveConstruct()
	{
		NewThread( Thread_WaitDisappearConstruct ) ;
	}
	
	public void Acquire( int newOwner )
	{
		Owner = newOwner ;
		NewThread( Thread_ChangeOwner ) ;
	}
}

/*
 * Animates one character on the award screen. On awake it shows one of three head meshes for the
 * player index Who. It then reads that player's head and rank from CashCrazy.ScoreVault. Finally
 * it starts a coroutine that hops the character through rankPos points chosen by rank. The hop
 * coroutines take their target from the shared newPos field, which the rank routine rewrites
 * before each hop.
 */
using UnityEngine;
using System.Collections;

public class AwardPlayerControl : TPObject
{
	public	Material[]		BodyMaterial ;
	public	int				Who ;
	public	int				Head ;
	public	int				rank ;
	public	Vector3[]		rankPos ;
	public	bool			bMoving ;

	private	Vector3			newPos ;

	private	GameObject[]	Heads ;
	private	GameObject		Body ;

	public override void TPObjectAwake()
	{
		// Heads must be filled before SetWho indexes it. Index 1 is the "character_02" child and
		// index 2 is "character_01", so the order does not follow the child names.
		Heads    = new GameObject[CashCrazy.PLAYER_LENGTH] ;
		Heads[0] = thisTransform.FindChild("character_00/target_body").gameObject ;
		Heads[1] = thisTransform.FindChild("character_02/target_body").gameObject ;
		Heads[2] = thisTransform.FindChild("character_01/target_body").gameObject ;
		
		AnimIdle() ;
		
		Rotate( Vector3.up, 0 ) ;

		SetWho( Who ) ;
		SetHead( CashCrazy.ScoreVault.Head[Who] ) ;
		
		rank = CashCrazy.ScoreVault.Rank[Who] ;
		
		NewThread( Thread_MoveToRank ) ;
	}
	
	public void SetHead( int newIndex )
	{
		Head = newIndex ;
	}
	
	public void SetWho( int w )
	{
		Debug.Log( "SetWho: "+w ) ;
		// Who wraps modulo PLAYER_LENGTH. The switch handles only 0 to 2, so any other result
		// leaves every head renderer as it was.
		Who = w % CashCrazy.PLAYER_LENGTH ;
		switch( Who )
		{
		case 0 :
			Heads[0].renderer.enabled = true ;
			Heads[1].renderer.enabled = false ;
			Heads[2].renderer.enabled = false ;
			break ;
		case 1 :
			Heads[1].renderer.enabled = true ;
			Heads[0].renderer.enabled = false ;
			Heads[2].renderer.enabled = false ;
			break ;
		case 2 :
			Heads[2].renderer.enabled = true ;
			Heads[0].renderer.enabled = false ;
			Heads[1].renderer.enabled = false ;
			break ;
		}
	}
	
	public void AnimIdle()
	{
		animation.CrossFade( CashCrazy.PLAYER.ANIM_IDLE ) ;
	}
	
	public void AnimJump()
	{
		animation.CrossFade( CashCrazy.PLAYER.ANIM_JUMP ) ;
	}
	
	/// <summary>
	/// One hop: it starts the jump animation, waits 0.2 s, moves to newPos over 0.4 s, then idles
	/// 0.4 s. newPos must be set before this starts.
	/// </summary>
	IEnumerator Thread_Move( TPCode t )
	{
		AnimJump() ;
		yield return t.Idle( 0.2f ) ;

		yield return t.MoveTo( newPos, 0.4f ) ;
		yield return t.Idle( 0.4f ) ;
	}
	
	IEnumerator Thread_MoveDec( TPCode t )
	{
		yield return t.MoveToDec( newPos, 1 ) ;
	}
	
	IEnumerator Thread_MoveToRank( TPCode t )
	{
		TPCode	mt = null ;

		// Every rank starts its path with a hop to this fixed point.
		newPos = new Vector3(40,1.535591f,-2.341749f);

		
		// The wait time and path depend on rank. Rank 0 waits 5 s and ends at rankPos[0]. Rank 1
		// waits 8 s and ends at rankPos[1]. Rank 2 waits 1 s and passes rankPos[1] and rankPos[0]
		// before ending at rankPos[2]. Any other rank does not move.
		switch( rank )
		{
		case 0:
			yield return t.Idle( 5 ) ;
			yield return NewThread( Thread_Move, ref mt ) ;
			newPos = rankPos[1] ;
			yield return NewThread( Thread_Move, ref mt ) ;
			newPos = rankPos[0] ;
			yield return NewThread( Thread_Move, ref mt ) ;
			break ;
		case 1:
			yield return t.Idle( 8 ) ;
			yield return NewThread( Thread_Move, ref mt ) ;
			newPos = rankPos[1] ;
			yield return NewThread( Thread_Move, ref mt ) ;
			break ;
		case 2:
			yield return t.Idle( 1 ) ;
			yield return NewThread( Thread_Move, ref mt ) ;
			newPos = rankPos[1] ;
			yield return NewThread( Thread_Move, ref mt ) ;
			newPos = rankPos[0] ;
			yield return NewThread( Thread_Move, ref mt ) ;
			newPos = rankPos[2] ;
			yield return NewThread( Thread_Move, ref mt ) ;
			break ;
		}
		AnimIdle() ;
		yield return t.Rotate( Vector3.up, -90, 0.5f ) ;
		
		// Only the top-ranked player whose Head value is above 1 jumps once more, 2 s after
		// turning.
		if( rank == 0 && Head > 1 )
		{
			yield return t.Idle( 2 ) ;
			AnimJump() ;
		}
	}
}

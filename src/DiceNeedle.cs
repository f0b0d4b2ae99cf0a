/*
 * Spins the dice needle. For a human, Dice() arms touch checking, and the swipe length over time
 * sets a strength from 1 to 5. For the computer, DiceComputer() picks a random strength after one
 * second. Both paths end in Thread_RotateNeedle. That routine draws a result of 1 to 12 into
 * CashCrazy.DiceNextNumber, turns the needle from the last result to the new one, then adds
 * slowing full turns. GUIChanged makes the next press count only after a release.
 */
using UnityEngine;
using System.Collections;

public class DiceNeedle : TPObject
{
	public bool			bDicing ;
	public bool			bTouchStarted ;

	public GameObject 	DiceBelt ;
	public GameObject 	FingerTrail ;
	private int 		touchSpeed = 5;
	private int 		LastNumber = 1 ;
	// touch only
	private	bool		bMustWaitReleaseTouch ;
	private	bool		bCheckingTouch ;
	private	float		touchLength ;
	private Vector2		touchLastPos ;
	private	float		touchStartTime ;

	
	void Start()
	{
		RotateTo( Vector3.up, 15 ) ;
	}
	
	
	IEnumerator Thread_Pitch( TPCode t )
	{
		float	i ;
		// The pitch drops by 0.03 every 0.05 s, from 1.0 to about 0.52 over 17 steps.
		for( i = 1.0f ; i >= 0.5f ; i -= 0.03f )
		{
			yield return t.Idle( 0.05f ) ;
			TPBase.SoundObject.Pitch( i ) ;
		}
	}
	
	IEnumerator Thread_RotateNeedle( TPCode t )
	{
		float 	ts = 0.02f ;
		float	add = 0 ;
		int		i ;
		int		delta ;
		
		TPBase.SoundObject.Play( 0 ) ;
		NewThread( Thread_Pitch ) ;
		
		DiceBelt.active = true ;
		// The upper bound of Next is exclusive, so results run from 1 to 12.
		CashCrazy.DiceNextNumber = CashCrazy.random.Next(1,13) ;
		delta 				= CashCrazy.DiceNextNumber - LastNumber ;
		LastNumber			= CashCrazy.DiceNextNumber ;

		// Weaker spins start with longer steps. For touchSpeed 1, ts becomes
		// 0.02+0.01+0.02+0.03+0.04 = 0.12, while touchSpeed 5 keeps 0.02.
		for( i = 0 ; i < (5-touchSpeed) ; i ++ )
		{
			add += 0.01f ;
			ts += add ;
		}
		
		if( delta != 0 )
		{
			// The 12 numbers sit 30 degrees apart on a circle. From 10 to 3, delta is -7+12=5, a
			// forward turn of 150 degrees at half step time.
			if( delta < 0 )
				delta += 12 ;
			
			for( i = 0 ; i < (delta) ; i ++ )
			{
				yield return t.Rotate( Vector3.up, 30, ts*0.5f ) ;
			}
		}
		
		// Each of the touchSpeed full turns is six 60-degree steps, slowing as add grows. Full
		// turns leave the shown number on the result.
		for( i = 0 ; i < touchSpeed ; i ++ )
		{
			int	j ;
			for( j = 0 ; j < 6 ; j ++ )
			{
				yield return t.Rotate( Vector3.up, 60, ts ) ;
			}
			
			add += 0.01f ;
			ts += add ;
		}
		
		// bDicing clears before the belt and trail fade out.
		bDicing = false ;
		
		TPBase.SoundObject.Stop() ;
		yield return t.Idle( 0.5f ) ;
		DiceBelt.active = false ;
		yield return t.Idle( 1 ) ;
		FingerTrail.active = false ;
	}
	
	IEnumerator Thread_ComputerDice( TPCode t )
	{
		yield return t.Idle( 1 ) ;
		
		touchSpeed = CashCrazy.random.Next(1,6) ;
		NewThread( Thread_RotateNeedle ) ;
	}

	void Update()
	{
		if( bCheckingTouch )
		{
			CheckTouch() ;
		}

	}
	
	void GetTouchLength( Vector2 curPos )
	{
		touchLength += Vector2.Distance( curPos, touchLastPos ) / TPScreenBase.XAdjustRatio ;
		touchLastPos = curPos ;
	}
	
	void GetTouchSpeed()
	{
		float	t = Time.time - touchStartTime ;
		float	speed = 0 ;
		
		// A swipe measured over zero time is judged by length alone: 40 or more counts as the
		// strongest.
		if( t < float.Epsilon )
		{
			if( touchLength >= 40 )
				touchSpeed = 5 ;
			else
				touchSpeed = 1 ;
		}
		else
		{
			// Example: 500 units in 0.3 s is about 1667 per second, which gives strength 4.
			speed = touchLength / t ;
			
			if( speed > 2000 )
				touchSpeed = 5 ;
			else
			if( speed > 1600 )
				touchSpeed = 4 ;
			else
			if( speed > 1200 )
				touchSpeed = 3 ;
			else
			if( speed > 800 )
				touchSpeed = 2 ;
			else
				touchSpeed = 1 ;
		}
	}
	
	void MoveFingerTouch( Vector2 finger )
	{
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (finger.x, finger.y, 0));

		// The trail is placed 80 units along the camera ray through the touch point.
		FingerTrail.transform.position = ray.direction * 80 + ray.origin;
	}
	
	void CheckTouch()
	{
		if( CashCrazy.HelpControl.bShowTutorial )
			return ;
		
		if( ! bCheckingTouch )
		{
			bMustWaitReleaseTouch = false ;
			return ;
		}
		
		if( ! bTouchStarted )
		{
			if( Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1) )
			{
				// A press made while waiting for a release is ignored. The first frame without a
				// new press clears the wait.
				if( bMustWaitReleaseTouch )
					return ;

				bTouchStarted = true ;
				touchStartTime = Time.time ;
                touchLength = 0;                 
				touchLastPos = Input.mousePosition ;
                MoveFingerTouch(Input.mousePosition);
               
			}
			else
			if( bMustWaitReleaseTouch )
			{
				bMustWaitReleaseTouch = false ;
				return ;
			}
		}
		else
		{
			// A GUI change during a swipe drops the swipe without spinning.
			if( bMustWaitReleaseTouch )
			{
				bTouchStarted = bMustWaitReleaseTouch = false ;
				return ;
			}
			
			if( Input.GetKey(KeyCode.Mouse0) || Input.GetKey(KeyCode.Mouse1) )
			{
				// Holding extends the swipe for up to 5 s. Releasing, or reaching 5 s, measures it
				// and spins.
				if( Time.time - touchStartTime < 5 )
				{
					MoveFingerTouch( Input.mousePosition );
					GetTouchLength( Input.mousePosition ) ;
					return ;
				}
			}
			
			GetTouchLength( Input.mousePosition ) ;
			GetTouchSpeed() ;
				
			NewThread( Thread_RotateNeedle ) ;
			
			// Polling stops until the next Dice().
			bCheckingTouch = false ;
			bTouchStarted = false ;
		}
	}
	
	public void Dice()
	{
		bDicing				= true ;
		bCheckingTouch		= true ;
		FingerTrail.active = true;
		
		bTouchStarted		= false ;
	}
	
	public void DiceComputer()
	{
		bDicing				= true ;
		bCheckingTouch		= false ;
		FingerTrail.active 	= false;
		NewThread( Thread_ComputerDice ) ;
	}
	
	public void CancelGUIChanged()
	{
		bMustWaitReleaseTouch = false ;
	}
	
	public void GUIChanged()
	{
		bMustWaitReleaseTouch = true ;
	}

}

/*
 * Makes a balloon drift and sway without end. Start launches two independent coroutines. One moves
 * to random points around the starting local position. The other yaws by a random angle of about
 * -90 to 90 degrees, each step lasting RandomFloat(duration)+1 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 氣球
/// </summary>
public class BallonMove : TPObject
{
	private const float			duration = 3 ;

	private	Vector3				start ;
	private Vector3				end ;

	IEnumerator Thread_Move( TPCode t )
	{
		// The start position is read one frame late, after the spawner has reparented the balloon.
		yield return null ;
		start      = thisTransform.localPosition ;
		while( true )
		{
			// Subtracting 2.5 times the scale centres the random 5-times-scale range on start.
			// Every target is measured from the original start, so the drift stays bounded.
			end = start + TPMath.RandomVector3( thisTransform.localScale * 5 ) - thisTransform.localScale * 2.5f ;
			yield return t.MoveTo( end, TPMath.RandomFloat( duration )+1 ) ;
		}
		
	}

	IEnumerator Thread_Rotate( TPCode t )
	{
		yield return null ;
		while( true )
		{
			yield return t.Rotate( Vector3.up, TPMath.RandomFloat(180)-90, TPMath.RandomFloat( duration )+1 ) ;
		}
	}
	void Start()
	{
		NewThread( Thread_Move ) ;
		NewThread( Thread_Rotate ) ;
	}
}

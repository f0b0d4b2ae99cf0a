/*
 * Flies the title camera in: it starts far back with a 120-degree view, then after 0.6 seconds two
 * coroutines move it to a fixed spot and take field[0] to 90, which Update copies to the camera.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TitleCamera : TPObject
{
	private float[]			field  = new float[1];

	private IEnumerator	Thread_Field(TPCode t)
	{
		yield return t.Idle(0.6f);
		yield return t.FloatLerp(field, 120, 90, 1f);
	}

	private IEnumerator	Thread_Move(TPCode t)
	{
		yield return t.Idle(0.6f);
		yield return t.MoveToDec( new Vector3( -93.23619f, 28.35288f, 157.5511f ), 1f );
	}

	void	Start()
	{
		TPScreenBase.CameraAdjust( camera );

		NewThread( Thread_Field );
		MoveTo(new Vector3( -93.23619f, 28.35288f, -1000f));
		
		field[0] = 120;
		NewThread( Thread_Move );
	}
	void	Update()
	{
		camera.fieldOfView = field[0];
	}
}

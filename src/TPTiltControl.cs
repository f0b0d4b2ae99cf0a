/*
 * Each frame, turns the accelerometer events into time-weighted tilt angles about the X, Y and Z
 * axes. It then derives calibrateXAngle, which is the X angle shifted by a calibration offset and
 * optionally sign-flipped. The component replaces any earlier TPBase.TiltControl.
 */
using UnityEngine;

public class TPTiltControl : MonoBehaviour
{
	public Vector3 accurateVector;
	public float accurateXAngle;
	public float accurateYAngle;
	public float accurateZAngle;
	public float accurateDeltaTime;

	public float accurateXAngleAmount;
	public float accurateYAngleAmount;
	public float accurateZAngleAmount;

	public float calibrateXAngle;

	public bool bXCalibrate = false;
	float XAngleCalibrateDelta;

	/// <summary>Unity3D Component Message Methods</summary>
	void Awake()
	{
		if ( TPBase.TiltControl != null )
		{
			Destroy( TPBase.TiltControl.gameObject );
		}

		TPBase.TiltControl = this;

		if ( bXCalibrate )
		{
			XAngleCalibrateDelta = TPBase.AngleCalibrate;
		}
		else
		{
			XAngleCalibrateDelta = 0;
		}
	}

	void ReadAcceleration()
	{
		int count = Input.accelerationEventCount;
		accurateVector = Vector3.zero;
		accurateDeltaTime = 0;
		// With no events this frame, the sums are zeroed but the angles keep their previous
		// values.
		if ( count <= 0 )
		{
			return;
		}

		AccelerationEvent[] events = Input.accelerationEvents;
		for ( int i = 0; i < count; i++ )
		{
			// Each sample is weighted by its time step and later divided by the total. For
			// example, (0,0,-1) over 0.01 s and (0,-1,0) over 0.03 s average to (0,-0.75,-0.25).
			accurateVector += ( events[ i ].acceleration * events[ i ].deltaTime );
			accurateDeltaTime += events[ i ].deltaTime;
		}

		Vector3 v = Input.acceleration;

		// If the time steps sum to zero, no weighted mean can be formed, so the current
		// Input.acceleration sample is used instead.
		if ( TPMath.FloatIsZero( accurateDeltaTime ) )
		{
			v.Normalize();
			// Each angle is 90 minus the angle between the unit vector and an axis, giving -90 to
			// 90. A vector along +X gives 90 for X and 0 for Y and Z.
			accurateXAngle = ( 90 - Mathf.Acos( Vector3.Dot( v, Vector3.right ) ) * Mathf.Rad2Deg );
			accurateYAngle = ( 90 - Mathf.Acos( Vector3.Dot( v, Vector3.up ) ) * Mathf.Rad2Deg );
			accurateZAngle = ( 90 - Mathf.Acos( Vector3.Dot( v, Vector3.forward ) ) * Mathf.Rad2Deg );

			if ( bXCalibrate )
			{
				calibrateXAngle = accurateXAngle - XAngleCalibrateDelta;
			}
			else
			{
                calibrateXAngle = accurateXAngle;
			}

		}
		else
		{
			accurateXAngleAmount = accurateVector.x;
			accurateYAngleAmount = accurateVector.y;
			accurateZAngleAmount = accurateVector.z;

			accurateVector /= accurateDeltaTime;
			accurateVector.Normalize();
			accurateXAngle = ( 90 - Mathf.Acos( Vector3.Dot( accurateVector, Vector3.right ) ) * Mathf.Rad2Deg );
			accurateYAngle = ( 90 - Mathf.Acos( Vector3.Dot( accurateVector, Vector3.up ) ) * Mathf.Rad2Deg );
			accurateZAngle = ( 90 - Mathf.Acos( Vector3.Dot( accurateVector, Vector3.forward ) ) * Mathf.Rad2Deg );

			if ( bXCalibrate )
			{
				if ( TPBase.bInvertTilt )
				{
					calibrateXAngle = ( XAngleCalibrateDelta - accurateXAngle );
				}
				else
				{
					calibrateXAngle = ( accurateXAngle - XAngleCalibrateDelta );
				}
			}
			else
			{
				if ( TPBase.bInvertTilt )
				{
					calibrateXAngle = ( -accurateXAngle );
				}
				else
				{
					calibrateXAngle = accurateXAngle;
				}
			}
		}
	}

	public void Calibrate( float xCal )
	{
		XAngleCalibrateDelta = xCal;
	}

	/// <summary>
	/// Takes the current raw X angle as the new offset and stores it globally, so a tilt control
	/// created later with bXCalibrate starts from it.
	/// </summary>
	public void Calibrate()
	{
		TPBase.AngleCalibrate = accurateXAngle;
		XAngleCalibrateDelta = accurateXAngle;
	}

	void Update()
	{
		ReadAcceleration();
	}
}

/*
 * Gathers numeric helpers: colors from 0–255 channels, random numbers, points and directions drawn
 * from TPUnity.random, a linear 2D angle approximation, near-zero tests and cleanup,
 * constant-acceleration distance formulas with their inverses, and quaternion updates on
 * TPObjectVar. Random helpers turn an integer drawn below randombase into a fraction of the range,
 * and direction helpers rotate the input about a random perpendicular axis.
 */
using UnityEngine;

public static class TPMath
{
	const int randombase = 8388607;

	/// <summary>
	/// Divides each channel by 255, so (255, 128, 0, 255) becomes roughly (1, 0.502, 0, 1).
	/// </summary>
	public static Color Color255 (float r, float g, float b, float a)
	{
		return new Color (r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static Color Color255 (float r, float g, float b)
	{
		return new Color (r / 255f, g / 255f, b / 255f);
	}

	public static int RandomInt (int range)
	{
		return TPUnity.random.Next (range);
	}

	/// <summary>
	/// Adds rangeMin to a draw over the width rangeMax - rangeMin, so (3, 7) draws over a width of
	/// 4 starting at 3.
	/// </summary>
	public static int RandomInt (int rangeMin, int rangeMax)
	{
		int ranged = rangeMax - rangeMin;
		return TPUnity.random.Next (ranged) + rangeMin;
	}

	/// <summary>
	/// Each axis uses its own draw divided by randombase as the fraction between fromPoint and
	/// toPoint; a draw of half of randombase lands near the midpoint.
	/// </summary>
	public static Vector3 RandomPoint3 (Vector3 fromPoint, Vector3 toPoint)
	{
		return new Vector3 (
            TPUnity.random.Next (randombase) * (toPoint.x - fromPoint.x) / randombase + fromPoint.x,
            TPUnity.random.Next (randombase) * (toPoint.y - fromPoint.y) / randombase + fromPoint.y,
            TPUnity.random.Next (randombase) * (toPoint.z - fromPoint.z) / randombase + fromPoint.z
        );
	}

	public static Vector2 RandomPoint2 (Vector2 fromPoint, Vector2 toPoint)
	{
		return new Vector2 (TPUnity.random.Next (randombase) * (toPoint.x - fromPoint.x) / randombase + fromPoint.x, TPUnity.random.Next (randombase) * (toPoint.y - fromPoint.y) / randombase + fromPoint.y);
	}

	public static Vector3 RandomVector3 (Vector3 range)
	{
		return new Vector3 (TPUnity.random.Next (randombase) * range.x / randombase, TPUnity.random.Next (randombase) * range.y / randombase, TPUnity.random.Next (randombase) * range.z / randombase);
	}

	public static Vector3 RandomVector3 (Vector3 fromVec3, Vector3 toVec3)
	{
		// The 1f makes the product a float before dividing; without it the division would be
		// integer division and truncate the fraction.
		return Vector3.Lerp (fromVec3, toVec3, TPUnity.random.Next (randombase) * 1f / randombase);
	}

	public static float RandomFloat (float range)
	{
		return TPUnity.random.Next (0, randombase) * range / randombase;
	}

	public static float RandomFloat (float rangeMin, float rangeMax)
	{
		return TPUnity.random.Next (0, randombase) * (rangeMax - rangeMin) / randombase + rangeMin;
	}

	public static Quaternion RandomDirQuat(Vector3 dir, float AngleRange)
	{//include [0,360]
		// qdir * Vector3.up is perpendicular to dir; spinning it a random 0–360 degrees about dir
		// gives a random tilt axis, and rotating dir about it by up to AngleRange keeps the result
		// in a cone, e.g. within 30 degrees for AngleRange 30.
		Quaternion qdir = Quaternion.LookRotation(dir);
		Vector3 vAxis = Quaternion.AngleAxis(RandomFloat(360), dir) * (qdir * Vector3.up);
		dir = Quaternion.AngleAxis(RandomFloat(AngleRange), vAxis) * dir;
		return Quaternion.LookRotation(dir);
	}

	public static Quaternion RandomDirRangeQuat (Vector3 dir, float AngleMin, float AngleMax)
	{//include [AngleMin, AngleMax]
		Quaternion qdir = Quaternion.LookRotation(dir);
		Vector3 vAxis = Quaternion.AngleAxis(RandomFloat(360), dir) * (qdir * Vector3.up);
		// Tilt is AngleMin plus a draw up to the width, so 10 and 20 give angles from 10 to 20.
		dir = Quaternion.AngleAxis(RandomFloat(AngleMax - AngleMin ) + AngleMin, vAxis) * dir;
		return Quaternion.LookRotation(dir);
	}

	public static Vector3 RandomDir(Vector3 dir, float AngleRange)
	{
		Quaternion qdir = Quaternion.LookRotation(dir);
		Vector3 vAxis = Quaternion.AngleAxis(RandomFloat(360), dir) * (qdir * Vector3.up);
		return Quaternion.AngleAxis(RandomFloat(AngleRange), vAxis) * dir;
	}

	public static Vector3 RandomDirRange (Vector3 dir, float AngleMin, float AngleMax)
	{
		Quaternion qdir = Quaternion.LookRotation(dir);
		Vector3 vAxis = Quaternion.AngleAxis(RandomFloat(360), dir) * (qdir * Vector3.up);
		return Quaternion.AngleAxis(RandomFloat(AngleMax - AngleMin) + AngleMin, vAxis) * dir;
	}

	public static Vector3 RandomDirAngle (Vector3 dir, float AtAngle)
	{
		Quaternion qdir = Quaternion.LookRotation(dir);
		Vector3 vAxis = Quaternion.AngleAxis(RandomFloat(360), dir) * (qdir * Vector3.up);
		// Uses the fixed AtAngle, so only the side of the tilt is random.
		return Quaternion.AngleAxis(AtAngle, vAxis) * dir;
	}

	public static Quaternion RandomDirAngleQuat (Vector3 dir, float AtAngle)
	{
		Quaternion qdir = Quaternion.LookRotation(dir);
		Vector3 vAxis = Quaternion.AngleAxis(RandomFloat(360), dir) * (qdir * Vector3.up);
		dir = Quaternion.AngleAxis(AtAngle, vAxis) * dir;
		return Quaternion.LookRotation(dir);
	}

	public static Vector3 RandomDirRangeInCircle(Vector3 Normal, float AngleMin, float AngleMax)
	{//include [AngleMin, AngleMax]
		Quaternion qdir = Quaternion.LookRotation(Normal);
		// Rotates up about forward, then into Normal's frame, so the result lies in the plane
		// perpendicular to Normal at the chosen angle from that frame's up.
		return qdir * (Quaternion.AngleAxis(RandomFloat(AngleMax - AngleMin) + AngleMin, Vector3.forward) * Vector3.up);
	}

	/// <summary>
	/// Because -0.0 equals 0.0 both zeros return 0, while NaN fails both tests and returns -1.
	/// </summary>
	public static int Sign0 (float f)
	{
		if (f == 0.0f)
			return 0;
		else if (f >= 0)
			return 1;
		else
			return -1;
	}

	public static void Normalize (ref Vector2 vec2)
	{
		// A zero-length vector is left unchanged to avoid dividing by zero.
		float vlen = vec2.magnitude;
		if (vlen == 0.0f)
			return;
		
		vec2.x /= vlen;
		vec2.y /= vlen;
	}

	/// <summary>
	/// Approximates degrees counterclockwise from +x in [0, 360) by mapping the smaller-to-larger
	/// component ratio linearly onto 45 degrees instead of using an arctangent. Example: (1, 1)
	/// gives 45, (1, 0.5) gives 22.5 where the true angle is about 26.6, (-1, 0) gives 180 and (1,
	/// -1) gives 315. A zero vector returns 0.
	/// </summary>
	public static float GetAngle2D (Vector2 delta)
	{
		float Angle = 0.0f;
		float fabsX, fabsY;
		bool bZeroX;
		bool bZeroY;

		bZeroX = FloatIsZero (delta.x);
		bZeroY = FloatIsZero (delta.y);

		if (bZeroX && bZeroY)
			return Angle;
		
		fabsX = Mathf.Abs (delta.x);
		fabsY = Mathf.Abs (delta.y);
		if (fabsX >= fabsY) {
			Angle = 45.0f * fabsY;
			if (!bZeroX)
				Angle /= fabsX;	
		} else {
			Angle = 45.0f * fabsX;
			if (!bZeroY)
				Angle /= fabsY;
			
			//>45
			Angle = 90.0f - Angle;
		}
		
		if (delta.x < 0)
			//2,3 quarter
			Angle = 180.0f - Angle;
		
		if (delta.y < 0)
			//3,4 quarter
			Angle = 360.0f - Angle;

		return Angle;
	}

	public static float GetAngle2D (float deltax, float deltay)
	{
		float Angle = 0.0f;
		float fabsX, fabsY;
		bool bZeroX;
		bool bZeroY;

		bZeroX = FloatIsZero (deltax);
		bZeroY = FloatIsZero (deltay);

		if (bZeroX && bZeroY)
			return Angle;
		
		fabsX = Mathf.Abs (deltax);
		fabsY = Mathf.Abs (deltay);
		if (fabsX >= fabsY) {
			Angle = 45.0f * fabsY;
			if (!bZeroX)
				Angle /= fabsX;
		} else {
			Angle = 45.0f * fabsX;
			if (!bZeroY)
				Angle /= fabsY;
			
			//>45
			Angle = 90.0f - Angle;
		}
		
		if (deltax < 0)
			//2,3 quarter
			Angle = 180.0f - Angle;
		
		if (deltay < 0)
			//3,4 quarter
			Angle = 360.0f - Angle;

		return Angle;
	}

	public static bool FloatIsZero (float x)
	{
		// Counts NaN and only values from the smallest negative subnormal through float.Epsilon as
		// zero, so 1e-10 is not zero here.
		if ((float.IsNaN (x)) || ((-1.401298E-045f <= x) && (x <= float.Epsilon)))
			return true;
		return false;
	}

	public static bool Vec2IsZero (Vector2 vec)
	{
		if (!FloatIsZero (vec.x))
			return false;
		if (!FloatIsZero (vec.y))
			return false;
		return true;
	}

	public static bool Vec3IsZero (Vector3 vec)
	{
		if (!FloatIsZero (vec.x))
			return false;
		if (!FloatIsZero (vec.y))
			return false;
		if (!FloatIsZero (vec.z))
			return false;
		return true;
	}

	public static bool Vec3IsEqual (Vector3 vec1, Vector3 vec2)
	{
		return Vec3IsZero (vec1 - vec2);
	}

	public static float AccLenSec (float v0, float a, float t)
	{//length = (V0 + 0.5 * A * t) * t
		return v0 * t + 0.5f * a * t * t;
	}

	public static float AccAccLenSec (float a, float t)
	{
		return 0.5f * a * t * t * t;
	}

	/// <summary>
	/// Returns 2s/t, or 0 when FloatIsZero accepts t.
	/// </summary>
	public static float AccRevertV0 (float s, float t)
	{
		return (FloatIsZero (t)) ? 0 : 2.0f * s / t;
	}

	public static float AccAccRevertV0 (float s, float t)
	{
		return (FloatIsZero (t)) ? 0 : 2.0f * s / t;
	}

	/// <summary>
	/// Inverts AccLenSec: s 24, v0 2 and t 3 give 2 * (24 - 6) / 9 = 4, and AccLenSec(2, 4, 3)
	/// returns 24.
	/// </summary>
	public static float AccRevertAcc (float s, float v0, float t)
	{
		return (FloatIsZero (t)) ? 0 : 2.0f * (s - v0 * t) / (t * t);
	}

	public static float AccRevertAccAcc (float s, float t)
	{
		// Inverts AccAccLenSec: s = 0.5 a t³ gives a = 2s / t³.
		return (FloatIsZero (t)) ? 0 : 2.0f * s / (t * t * t);
	}

	/// <summary>
	/// Assigning all four fields satisfies definite assignment for the out parameter.
	/// </summary>
	public static void Vec4ToQuat (out Quaternion q, ref Vector4 v4)
	{
		q.x = v4.x;
		q.y = v4.y;
		q.z = v4.z;
		q.w = v4.w;
	}

	public static void QuatToVec4 (out Vector4 v4, ref Quaternion q)
	{
		v4.x = q.x;
		v4.y = q.y;
		v4.z = q.z;
		v4.w = q.w;
	}

	/// <summary>
	/// Round-trips through Vector4 to reuse Vector4.Normalize on the four components.
	/// </summary>
	public static void QuatNormalize (ref Quaternion q)
	{
		Vector4 v;
		QuatToVec4 (out v, ref q);
		v.Normalize ();
		Vec4ToQuat (out q, ref v);
	}

	/// <summary>
	/// Snaps each component FloatIsZero accepts, NaN included, to exactly 0.
	/// </summary>
	public static void CheckQuatEpsilon (ref Quaternion quat)
	{
		if (FloatIsZero (quat.x))
			quat.x = 0;
		if (FloatIsZero (quat.y))
			quat.y = 0;
		if (FloatIsZero (quat.z))
			quat.z = 0;
		if (FloatIsZero (quat.w))
			quat.w = 0;
	}

	public static void CheckVec3Epsilon (ref Vector3 vec)
	{
		if (FloatIsZero (vec.x))
			vec.x = 0;
		if (FloatIsZero (vec.y))
			vec.y = 0;
		if (FloatIsZero (vec.z))
			vec.z = 0;
	}

	public static void CheckMatrixEpsilon (ref Matrix4x4 xMat)
	{
		if (FloatIsZero (xMat.m00))
			xMat.m00 = 0;
		if (FloatIsZero (xMat.m01))
			xMat.m01 = 0;
		if (FloatIsZero (xMat.m02))
			xMat.m02 = 0;
		if (FloatIsZero (xMat.m03))
			xMat.m03 = 0;
		if (FloatIsZero (xMat.m10))
			xMat.m10 = 0;
		if (FloatIsZero (xMat.m11))
			xMat.m11 = 0;
		if (FloatIsZero (xMat.m12))
			xMat.m12 = 0;
		if (FloatIsZero (xMat.m13))
			xMat.m13 = 0;
		if (FloatIsZero (xMat.m20))
			xMat.m20 = 0;
		if (FloatIsZero (xMat.m21))
			xMat.m21 = 0;
		if (FloatIsZero (xMat.m22))
			xMat.m22 = 0;
		if (FloatIsZero (xMat.m23))
			xMat.m23 = 0;
		if (FloatIsZero (xMat.m30))
			xMat.m30 = 0;
		if (FloatIsZero (xMat.m31))
			xMat.m31 = 0;
		if (FloatIsZero (xMat.m32))
			xMat.m32 = 0;
		if (FloatIsZero (xMat.m33))
			xMat.m33 = 0;
	}

	public static void SetDirRotateQuat (Quaternion q, ref TPObjectVar Var)
	{
		Var.DirQuat = q;
		QuatNormalize (ref Var.DirQuat);
	}

	/// <summary>
	/// Pre-multiplies, so q is applied after the current DirQuat, then renormalizes to keep a unit
	/// quaternion.
	/// </summary>
	public static void DirRotateQuat (Quaternion q, ref TPObjectVar Var)
	{
		Var.DirQuat = q * Var.DirQuat;
		QuatNormalize (ref Var.DirQuat);
	}

	public static void SetRotateQuat (Quaternion q, ref TPObjectVar tvar)
	{
		tvar.SelfQuat = q;
		QuatNormalize (ref tvar.SelfQuat);
	}

	public static void RotateQuat (Quaternion q, ref TPObjectVar tvar)
	{
		tvar.SelfQuat = q * tvar.SelfQuat;
		QuatNormalize (ref tvar.SelfQuat);
	}
}

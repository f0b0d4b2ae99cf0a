using UnityEngine;

/// <summary>
/// Value type: copies are independent, so the Old, Cur and Tgt sets in TPObjectAccessory never
/// alias each other.
/// </summary>
public struct TPObjectVar
{
	public Color Color;
	public Quaternion SelfQuat, DirQuat; // 표시되는 모습을 조작하기 위해 사용한다. 최초에 생성시 뒤집어 지게 되면 그 상태로 조작한다. ex) SelfQuat
	public Vector3 Pos, Scale;
	
	/// <summary>
	/// Init leaves Color untouched.
	/// </summary>
	public void Init ()
		{
			SelfQuat = DirQuat = Quaternion.identity;
			Pos = Vector3.zero;
			Scale = Vector3.one;
		}
	
	/// <summary>
	/// Alpha is kept, for example (1,0,0,0.5) stays half transparent.
	/// </summary>
	public void CopyColorNoAlpha(Color newColor)
		{
			Color.r = newColor.r;
			Color.g = newColor.g;
			Color.b = newColor.b;
		}
	
	public void SetTransform ( Transform t )
		{
			// A null transform resets to identity, origin and unit scale.
			if ( t == null ) { Init(); return; }
			
			SelfQuat = DirQuat = t.localRotation;
			Pos = t.localPosition;
			Scale = t.localScale;
		}
}

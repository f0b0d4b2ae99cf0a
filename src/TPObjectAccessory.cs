/*
 * Keeps an owner's color, rotation, position and scale in three TPObjectVar snapshots (OldVar,
 * CurVar, TgtVar) and moves values between them and the scene. Edits go to CurVar, the _Update
 * methods push CurVar out, and the _Sync methods read the output back into CurVar and copy it to
 * OldVar. When ownerCode is set, output goes through the four callbacks with ownerCode as the
 * first argument. Otherwise it is written to the owner's Transform, to parentRigidbody when one is
 * set, or to a renderer, sprite or GUITexture chosen by SpriteMode.
 */
using System;
using UnityEngine;

public class TPObjectAccessory
{
	//// 만약 ownerCode 가 null 이 아니면 owner를 구동하는 GameObject 에 맞게 Variable과 function이 치환된다.
	//// 이러한 조작은 기본적으로 Callback 으로 한다.
	public TPCode ownerCode;
	/// <summary>
	/// Callbacks are used only when ownerCode is non-null, and a null callback turns the matching
	/// _Update method into a no-op.
	/// </summary>
	public TPCode.ColorCallback _ColorCallback;
	public TPCode.PosCallback _PosCallback;
	public TPCode.RotateCallback _RotateCallback;
	public TPCode.ScaleCallback _ScaleCallback;
	
	private TPObjectSuper owner;
	private Transform ownerTransform;
	/// <summary>
	/// These are mutable structs held as fields, so calls such as CurVar.SetTransform change the
	/// stored value in place; within this class TgtVar only moves through _ResetPos and
	/// _ResetPosTo.
	/// </summary>
	public TPObjectVar OldVar, CurVar, TgtVar;
	
	public bool bFaceToDir = false;
	public bool bRefLife = false, bDieOutCamera = false, bRecycleOutCamera = false;
	public bool bDead = false, bDestruct = false;
	
	/// <summary>
	/// When set and ownerCode is null, position and rotation go through MovePosition and
	/// MoveRotation instead of the Transform; scale still goes to the Transform.
	/// </summary>
	public Rigidbody parentRigidbody = null;

	public TPSpriteMode SpriteMode;
	
	///////////////////////////////////////////////////////////
	/////////// Construct
	///////////////////////////////////////////////////////////
	
	public TPObjectAccessory ( TPObjectSuper p )
		{
			// All three snapshots start from the owner's local rotation, position and scale. The
			// callbacks stay null here, so setting ownerCode alone makes the _Update methods do
			// nothing until they are assigned.
			owner = p;
			ownerTransform = p.transform;
			
			OldVar.SetTransform(ownerTransform);
			CurVar.SetTransform(ownerTransform);
			TgtVar.SetTransform(ownerTransform);
			OldVar.Pos = CurVar.Pos = ownerTransform.localPosition;
		}
	
	public TPObjectAccessory ( TPObjectSuper p, TPCode.ColorCallback _CC, TPCode.PosCallback _PC, TPCode.RotateCallback _RC, TPCode.ScaleCallback _SC )
		{
			owner = p;
			ownerTransform = p.transform;
			// Unlike the one-argument constructor, the snapshots start at identity rotation, zero
			// position and unit scale instead of being read from the Transform.
			InitAllVar();
			
			//// Link Code's Callback
			_ColorCallback = _CC; _PosCallback = _PC; _RotateCallback = _RC; _ScaleCallback = _SC;
		}
	
	///////////////////////////////////////////////////////////
	/////////// Function
	///////////////////////////////////////////////////////////
	
	public void InitAllVar ()
		{
			OldVar.Init();
			CurVar.Init();
			TgtVar.Init();
		}
	
	public TPObjectSuper GetOwner() { return owner; }
	
	//// Positioning
	public void _ResetPosTo ( Vector3 pos )
		{
			// OldVar and TgtVar shift by the same offset, so they keep their positions relative to
			// CurVar. For example, CurVar (1,0,0) and pos (4,0,0) give vec (3,0,0), which moves a
			// TgtVar at (2,0,0) to (5,0,0); the result is pushed out at once.
			Vector3 vec = pos - CurVar.Pos;
			
			CurVar.Pos = pos;	
			OldVar.Pos += vec; TgtVar.Pos += vec;
			
			_UpdatePosition();
		}
	public void _ResetPos ( Vector3 vec )
		{
			CurVar.Pos += vec;	
			OldVar.Pos += vec; TgtVar.Pos += vec;
			
			_UpdatePosition();
		}
		
	//// Impl Translate
		public void _Go ( float dist ) { CurVar.Pos += dist * _GetDir(); }
		/// <summary>
		/// Like _Go above, which steps along the normalized forward of DirQuat, these only change
		/// CurVar.Pos; nothing reaches the output until _UpdatePosition runs.
		/// </summary>
		public void _MoveTo ( Vector3 pos ) {CurVar.Pos = pos;}
		public void _Move ( Vector3 vec ) {CurVar.Pos += vec;}
			
	//// 투명도와 색상
	public void _Color ( Color c ) { CurVar.Color = c; }
	/// <summary>
	/// Only RGB is replaced, so the current alpha is kept.
	/// </summary>
	public void _ColorNoAlpha ( Color c )
		{
			CurVar.Color.r = c.r;
			CurVar.Color.g = c.g;
			CurVar.Color.b = c.b;
		}
		
	//// Non-Getter
		public void _GetRealQuat() { if ( ownerCode == null ) CurVar.DirQuat = ownerTransform.rotation; TPMath.QuatNormalize(ref CurVar.DirQuat); }
		
	//// Vector
		public Vector3 _GetDir() {return Vector3.Normalize(CurVar.DirQuat * Vector3.forward);}
	
		/// <summary>
		/// Returns the working local position, whereas _GetRealPos reads the Transform's world
		/// position when ownerCode is null.
		/// </summary>
		public Vector3 _GetPos() {return CurVar.Pos;}
		public Vector3 _GetRealPos() {
			if ( ownerCode == null ) return ownerTransform.position; 
			return CurVar.Pos;}
		public Vector3 _GetScale() {return CurVar.Scale;}
		public Vector3 _GetRealScale() {if ( ownerCode == null ) return ownerTransform.localScale; return CurVar.Scale;}
	
		
		
		/// <summary>
		/// Reads the renderer even in callback mode and overwrites CurVar.Color; without a renderer
		/// or material nothing changes.
		/// </summary>
		public void _GetColorFromMaterial ()
		{
			if ( owner.renderer != null 
			&& owner.renderer.material != null ) CurVar.Color = owner.renderer.material.color;
		}
		
		public void _SetMaterial ( Material newMaterial, bool bSetColor )
		{
			// In callback mode no material is assigned. With bSetColor the new material's color is
			// copied into CurVar, and a null material leaves the color as it was.
			if ( ownerCode != null ) // GameObject 가 대신 Rendering 한다.
			{
				if ( !bSetColor ) return;
				if ( newMaterial != null ) CurVar.Color = newMaterial.color;
			}
			else
			{
				if ( owner.renderer != null ) 
				{
					// The material is assigned even when it is null; the color is then read back
					// from the renderer rather than from newMaterial.
					owner.renderer.material = newMaterial; 
					if ( !bSetColor ) return;
					if ( newMaterial != null ) CurVar.Color = owner.renderer.material.color;
				}
			}
		}
		
		public void _SetRigidbody ( Rigidbody body ) { parentRigidbody = body; }
		public Rigidbody _GetRigidbody() { return parentRigidbody; }
		
	//// Rendering Delegation
		
		public void _UpdateColor ()
			{
				if ( ownerCode != null ) { if ( _ColorCallback != null ) _ColorCallback ( ownerCode, CurVar.Color ); } // GameObject 가 대신 Rendering 한다.
				else
				{
					// SPRITE, PLANE and LASER all pass the color to the owner's SetSpriteColor.
					// NOT_SPRITE and GUI_TEXTURE write it only when the renderer material or the
					// GUITexture is present.
					switch ( SpriteMode )
					{
					case TPSpriteMode.NOT_SPRITE:
						if ( owner.renderer != null && owner.renderer.material != null ) owner.renderer.material.color = CurVar.Color;
						break;
					case TPSpriteMode.SPRITE: 		owner.SetSpriteColor(CurVar.Color); break;
					case TPSpriteMode.PLANE: 		owner.SetSpriteColor(CurVar.Color); break;
					case TPSpriteMode.LASER: 		owner.SetSpriteColor(CurVar.Color); break;
					case TPSpriteMode.GUI_TEXTURE: 
						if ( owner.guiTexture != null ) owner.guiTexture.color = CurVar.Color;
						break;
					}
				}
			}
			
		public Color _SyncColor ()
			{ 
				// In callback mode there is nothing to read back, so CurVar is copied to OldVar
				// unchanged.
				if ( ownerCode != null ) OldVar.Color = CurVar.Color; // GameObject 가 대신 Rendering 한다.
				else
				{
					switch ( SpriteMode )
					{
					case TPSpriteMode.NOT_SPRITE:
						if ( owner.renderer != null && owner.renderer.material != null ) OldVar.Color = CurVar.Color = owner.renderer.material.color;
						break;
					// The sprite modes read nothing back, so both snapshot colors stay as they
					// were.
					case TPSpriteMode.SPRITE: 		break;
					case TPSpriteMode.PLANE: 		break;
					case TPSpriteMode.LASER: 		break;
					case TPSpriteMode.GUI_TEXTURE: 
						if ( owner.guiTexture != null ) OldVar.Color = CurVar.Color = owner.guiTexture.color;
						break;
					}
				}
				
				return CurVar.Color;
			}
				
		public void _UpdatePosition ()
			{
				// Output is chosen in this order: the callback when ownerCode is set, else the
				// Rigidbody when one is attached, else the Transform's localPosition.
				if ( ownerCode != null ) { if ( _PosCallback != null ) _PosCallback ( ownerCode, CurVar.Pos ); }
				else
					if ( parentRigidbody == null ) ownerTransform.localPosition = CurVar.Pos;
					else parentRigidbody.MovePosition ( CurVar.Pos );
			}
		
		public Vector3 _SyncPosition ()
			{
				// Without ownerCode the Transform wins and overwrites CurVar before it is copied
				// to OldVar.
				if ( ownerCode != null ) return OldVar.Pos = CurVar.Pos;
				return OldVar.Pos = CurVar.Pos = ownerTransform.localPosition;
			}
		
		public void _UpdateScale ()
			{
				if ( ownerCode != null ) { if ( _ScaleCallback != null ) _ScaleCallback ( ownerCode, CurVar.Scale ); }
				else ownerTransform.localScale = CurVar.Scale;
			}
		
		public Vector3 _SyncScale ()
			{
				if ( ownerCode != null ) return OldVar.Scale = CurVar.Scale;
				return OldVar.Scale = CurVar.Scale = ownerTransform.localScale;
			}
		
		// Quad Sprite
		public void _UpdateSpriteRotation ( TPSpriteCamera camData )
			{
				// SelfQuat is applied inside the camera-facing billboard frame, so it turns the
				// sprite within that facing.
				if ( ownerCode != null ) { if ( _RotateCallback != null ) _RotateCallback ( ownerCode, camData.BillBoardQuat * CurVar.SelfQuat ); }
				else
					if ( parentRigidbody == null ) ownerTransform.rotation = camData.BillBoardQuat * CurVar.SelfQuat;
					else parentRigidbody.MoveRotation ( camData.BillBoardQuat * CurVar.SelfQuat );
			}
		
		// Laser Sprite
		public void _UpdateLaserRotationVertices( TPSpriteCamera camData, ref Vector3[] Vertices, float laserWidth, float laserLength )
			{
				Vector3 side, up, fwrd;
				// The beam axis is DirQuat's forward when bFaceToDir is set, otherwise SelfQuat's
				// forward.
				if ( bFaceToDir ) side = fwrd = CurVar.DirQuat * Vector3.forward;
				else side = fwrd = CurVar.SelfQuat * Vector3.forward;
				
				// side is perpendicular to both the view direction and the beam, so the quad's
				// width faces the camera. A beam parallel to the view gives a zero cross product,
				// and the camera's right axis is used instead.
				side = Vector3.Cross ( camData.forward, side ); 
				if ( TPMath.Vec3IsZero(side) ) side = camData.right;
				else side = Vector3.Normalize(side);
				
				up = Vector3.Normalize(Vector3.Cross ( side, camData.forward ));
				fwrd *= laserLength;
				side *= laserWidth; up *= laserWidth;
				
				// Vertices needs at least four entries. Entries 0 and 1 form the base, offset by
				// -up; entries 2 and 3 form the tip at laserLength along the beam, offset by +up.
				// Each corner sits laserWidth from the axis along side.
				Vertices [0] = -up-side;
				Vertices[1] = -up+side;
				Vertices[2] = fwrd+up-side;
				Vertices[3] = fwrd+up+side;
				
				// The orientation is already built into the vertices, so the object rotation is
				// reset to identity.
				if ( ownerCode != null ) { if ( _RotateCallback != null ) _RotateCallback ( ownerCode, Quaternion.identity ); }
				else
					if ( parentRigidbody == null ) ownerTransform.rotation = Quaternion.identity;
					else parentRigidbody.MoveRotation ( Quaternion.identity );
			}
		
		// All Sprite
		public Quaternion _SyncRotation () 
			{
				// bFaceToDir picks the same quaternion that _UpdateRotation writes; without
				// ownerCode it is overwritten from localRotation.
				if ( ownerCode != null ) { if ( bFaceToDir ) return OldVar.DirQuat = CurVar.DirQuat; return OldVar.SelfQuat = CurVar.SelfQuat; }
				else if ( bFaceToDir ) return OldVar.DirQuat = CurVar.DirQuat = ownerTransform.localRotation;
				return OldVar.SelfQuat = CurVar.SelfQuat = ownerTransform.localRotation;
			}
		
		// Non-Sprite only
		public void _UpdateRotation ()
			{
				// Only NOT_SPRITE and PLANE are rotated here; every other mode returns at once.
				if ( SpriteMode != TPSpriteMode.NOT_SPRITE && SpriteMode != TPSpriteMode.PLANE ) return;
				if ( ownerCode != null )
				{
					if ( _RotateCallback != null )
					{
						if ( bFaceToDir ) _RotateCallback ( ownerCode, CurVar.DirQuat );
						else _RotateCallback ( ownerCode, CurVar.SelfQuat );
					}
				}
				else
					if ( parentRigidbody == null ) { if ( bFaceToDir ) ownerTransform.localRotation = CurVar.DirQuat; else ownerTransform.localRotation = CurVar.SelfQuat; }
					else if ( bFaceToDir ) parentRigidbody.MoveRotation ( CurVar.DirQuat ); else parentRigidbody.MoveRotation ( CurVar.SelfQuat );
			}
		
		/// <summary>
		/// In callback mode each step only copies CurVar into OldVar, with no read from the scene.
		/// </summary>
		public void _SyncAll ()
			{
				_SyncColor();
				_SyncPosition();
				_SyncRotation();
				_SyncScale();
			}
		
	//// Variable Switch
		public void _UpdateVariableColor () { OldVar.Color = CurVar.Color; }
		/// <summary>
		/// These copy one CurVar value into OldVar; the From variants below set both to the given
		/// value.
		/// </summary>
		public void _UpdateVariablePos () { OldVar.Pos = CurVar.Pos; }
		public void _UpdateVariableScale () { OldVar.Scale = CurVar.Scale; }
		public void _UpdateVariableDirQuat () { OldVar.DirQuat = CurVar.DirQuat; }
		public void _UpdateVariableSelfQuat () { OldVar.SelfQuat = CurVar.SelfQuat; }
		
		/// <summary>
		/// Only alpha is set, in both snapshots, and RGB is left untouched.
		/// </summary>
		public void _UpdateVariableAlphaFrom ( float a ) { OldVar.Color.a = CurVar.Color.a = a; }
		public void _UpdateVariableColorFrom ( Color col ) { OldVar.Color = CurVar.Color = col; }
		public void _UpdateVariablePosFrom ( Vector3 pos ) { OldVar.Pos = CurVar.Pos = pos; }
		public void _UpdateVariableScaleFrom ( Vector3 scale ) { OldVar.Scale = CurVar.Scale = scale; }
		public void _UpdateVariableDirQuatFrom ( Quaternion q ) { OldVar.DirQuat = CurVar.DirQuat = q; }
		public void _UpdateVariableSelfQuatFrom ( Quaternion q ) { OldVar.SelfQuat = CurVar.SelfQuat = q; }
}

/*
 * Caches a camera's forward and right axes and a billboard rotation for sprites, and lets one
 * GameObject at a time act as the updater. Update recomputes these only for the current updater
 * and gives the role to the caller when none is active. When the camera changes it returns a new
 * instance, so callers must keep the returned reference.
 */
using UnityEngine;

public class TPSpriteCamera
{
	private Camera ViewCamera;
	private GameObject ViewCameraObject;
	private Transform ViewCameraTransform;
	private GameObject Updater;
	
	public Quaternion BillBoardQuat;
	public Vector3 forward;
	public Vector3 right;
	
	public TPSpriteCamera () {BillBoardQuat = Quaternion.identity;}
	
	public static TPSpriteCamera NewData ( Camera newCamera, GameObject UpdateObject )
	{
		if ( newCamera == null ) return null;
		
		TPSpriteCamera retVal = TPObjectSuper.InitCameraData(newCamera);
		
		return retVal.Update ( newCamera, UpdateObject );
	}
	
	private void RefreshData ()
	{
		// With the camera object inactive, the previous values are kept.
		if ( !ViewCameraObject.active ) return;
			
		Vector3 up = ViewCameraTransform.TransformDirection(Vector3.up);
		forward = ViewCameraTransform.TransformDirection(Vector3.forward);
		right = ViewCameraTransform.TransformDirection(Vector3.right);
		
		// Looking toward -forward points an object's forward axis back at the camera, with its up
		// matching the camera's up.
		BillBoardQuat = Quaternion.LookRotation(-forward, up);
	}
	
	public void SetUpdater ( GameObject UpdateObject )
	{
		if ( UpdateObject != Updater ) RefreshData();
		Updater = UpdateObject;
	}
	
	public void SetCamera ( Camera newCamera )
	{
		if ( newCamera == null ) return;
			
		ViewCamera = newCamera;
		ViewCameraObject = newCamera.gameObject;
		ViewCameraTransform = newCamera.transform;
	}
	
	public TPSpriteCamera Update ( Camera newCamera, GameObject UpdateObject )
	{
		if ( newCamera != null )
		{
			// A different camera yields a fresh instance, and this one is left unchanged.
			if ( ViewCamera != newCamera ) return NewData ( newCamera, UpdateObject );
			else if ( Updater == null || !Updater.active ) SetUpdater(UpdateObject);
			else if ( Updater == UpdateObject ) RefreshData();
		}
		
		return this;
	}
	
	public void AbortUpdate ( GameObject UpdateObject )
	{
		// Releases the role so that the next Update caller takes it over.
		if ( Updater == UpdateObject ) Updater = null;
	}
};

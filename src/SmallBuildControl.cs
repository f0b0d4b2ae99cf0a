/*
 * Shows a small building preview pinned near the lower right of a camera view, turning while it is
 * visible.
 */
using UnityEngine;
using System.Collections;

public class SmallBuildControl : TPObject
{
	IEnumerator Thread_Rotate (TPCode t)
	{
		Vector3 up = thisTransform.up;
		while (true) 
			yield return t.DirRotate (up, -6.0f, 0.1f);
	}
	
	public void Show (bool bshow)
	{
		if (bshow) {
			Active (true);
			NewThread (Thread_Rotate);
		} else 
			Active (false);
	}

	public void SetWho (int who, int type)
	{
		CashCrazy.BuildMaterial.SetBuild (transform, type, who);
	}

	void Start ()
	{
		// Needs SetCamera before Start. The preview is placed at 88% of the width, 10% of the
		// height and 70 units from the camera, scaled to 0.8, tilted, then hidden until
		// Show(true).
		Vector3 pos = viewCamera.ScreenToWorldPoint (new Vector3 (viewCamera.pixelWidth * 0.88f,
		viewCamera.pixelHeight * 0.1f, 70.0f));
		MoveTo (pos);
		Scale (new Vector3 (0.8f, 0.8f ,0.8f));
		Dir (Quaternion.AngleAxis (330.0f, Vector3.right));
		FaceToDir (true);
		
		Active (false);
	}

	Camera viewCamera;
	public void SetCamera (Camera c)
	{
		viewCamera = c;
	}
}

/*
 * Loading screen: a circle texture spins around the screen centre, and beside a "loading" texture
 * one, two or three dots are drawn in a three-second cycle, timed by frame time added at each
 * repaint.
 */
using UnityEngine;
public class GameLogo : MonoBehaviour {
	public  Texture circleTexture;
	public  Texture loadingTexture;
	public  Texture dotTexture;
	private float rotate;
	private float timeElapsed;
	#region Start - MonoBehaviour
	void  Awake() {
		TPScreenBase.CameraAdjust(Camera.main);
	}
	#endregion
	#region Update
	void  Update() {}
	#endregion
	#region OnGUI
	void  OnGUI() {
		Matrix4x4 matrixBackup=GUI.matrix;
		// The rotation is applied to the GUI matrix only for the circle, and the saved matrix is
		// restored right after.
		GUIUtility.RotateAroundPivot(rotate, new Vector2(Screen.width/2, Screen.height/2));
			GUI.DrawTexture(new Rect(Screen.width/2-75.0f*TPScreenBase.XAdjustRatio, Screen.height/2-75.0f*TPScreenBase.XAdjustRatio, 150.0f*TPScreenBase.XAdjustRatio, 150.0f*TPScreenBase.XAdjustRatio), circleTexture, ScaleMode.StretchToFill, true, 0);
		GUI.matrix = matrixBackup;
		GUI.DrawTexture(TPScreenBase.Rect(155, 130, 175, 60), loadingTexture, ScaleMode.StretchToFill, true, 0);
		// The cycle shows three dots for the first second, one dot up to two seconds, two dots up
		// to three, then resets to zero with no dots drawn for that pass.
		if (timeElapsed>3.0f) {
			timeElapsed=0;
		} else if (timeElapsed>2.0f) {
			GUI.DrawTexture(TPScreenBase.Rect(290, 170, 5, 5), dotTexture, ScaleMode.StretchToFill, true, 0);
			GUI.DrawTexture(TPScreenBase.Rect(300, 170, 5, 5), dotTexture, ScaleMode.StretchToFill, true, 0);
		} else if (timeElapsed>1.0f) {
			GUI.DrawTexture(TPScreenBase.Rect(290, 170, 5, 5), dotTexture, ScaleMode.StretchToFill, true, 0);
		} else {
			GUI.DrawTexture(TPScreenBase.Rect(290, 170, 5, 5), dotTexture, ScaleMode.StretchToFill, true, 0);
			GUI.DrawTexture(TPScreenBase.Rect(300, 170, 5, 5), dotTexture, ScaleMode.StretchToFill, true, 0);
			GUI.DrawTexture(TPScreenBase.Rect(310, 170, 5, 5), dotTexture, ScaleMode.StretchToFill, true, 0);
		}
		// The angle grows by 0.1 degree on every OnGUI call, so the spin speed depends on how many
		// GUI events and frames occur.
		rotate+=0.1f;
		// OnGUI runs for several events a frame; the frame time counts once, at the repaint.
		if (Event.current.type==EventType.Repaint) timeElapsed+=Time.deltaTime;
	}
	#endregion
}

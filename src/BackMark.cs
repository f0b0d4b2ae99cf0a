/*
 * Shows a coloured GUI-texture mark that flashes and can reveal an attached texture button.
 * ShowPressed, ShowUp and ShowUpNoButton each read the game time scale, end running threads,
 * activate the object and start coroutines that fade the alpha and scale the mark, then deactivate
 * it. bShowButton opens a window in which IsButtonPressed passes touches to the button; outside
 * that window presses are ignored. Every duration is multiplied by timeScale, so the effects
 * stretch or shrink with game speed.
 */
using System.Collections;
using UnityEngine;
#region BackMark
public class BackMark : TPObject {
	public bool bShowButton=false;
	public TextureButton Button;
	Color newColor;
	float	   timeScale;
	IEnumerator Thread_FadeOutColor(TPCode t) {
		bShowButton=false;
		SetColor(newColor);
		// Fades from the 0.7 alpha set in ShowPressed down to zero over 0.3 seconds, scaled by
		// timeScale.
		yield return t.SetAlpha(0.0f, 0.3f*timeScale);
		Active(false);
	}
	IEnumerator Thread_ShowUpColor(TPCode t) {
		SetColor(newColor);
		// Starts from the zero alpha set by the caller, flashes up to 0.47 and then fades back to
		// zero.
		yield return t.SetAlpha(0.47f, 0.2f*timeScale);
		yield return t.SetAlpha(0.0f, 0.5f*timeScale);
	}
	IEnumerator Thread_ShowButton(TPCode t) {
		bShowButton=true;
		Button.ShowInTime(0.5f*timeScale);
		yield return t.Idle(0.6f*timeScale);
		bShowButton=false;
		Active(false);
	}
	IEnumerator Thread_ShowNoButton(TPCode t) {
		yield return t.Idle(0.6f*timeScale);
		Active(false);
	}
	IEnumerator Thread_ShowUpScale(TPCode t) {
		// Jumps to a smaller scale and then animates to (0.1, 0.15), the same scale ShowPressed
		// sets directly.
		Scale(new Vector3(-0.27f,-0.4f));
		yield return t.Scale(new Vector3(0.1f, 0.15f), 0.2f*timeScale);
	}
	#region TimeScale
	void RefreshTimeScale() {
		timeScale=CashCrazy.GetTimeScale();
	}
	#endregion
	#region Button
	public bool IsButtonPressed(Vector2 touch) {
		// Presses do not count while the game is paused (timeScale 0) or outside the window opened
		// by Thread_ShowButton.
		if (!bShowButton || Time.timeScale==0) return false;
		return Button.IsButtonDown(touch);
	}
	#endregion
	#region Show
	public void ShowPressed(Color nc) {
		RefreshTimeScale();
		EndThreadAll();
		Active(true);
		Scale(new Vector3(0.1f, 0.15f));
		newColor=nc;
		newColor.a=0.7f;
		NewThread(Thread_FadeOutColor);
	}
	public void ShowUp(Color nc) {
		RefreshTimeScale();
		newColor=nc; newColor.a=0.0f;
		bShowButton=false;
		Button.HideAndUp();
		EndThreadAll();
		Active(true);
		NewThread(Thread_ShowUpColor);
		NewThread(Thread_ShowButton);
		NewThread(Thread_ShowUpScale);
	}
	public void ShowUpNoButton(Color nc) {
		RefreshTimeScale();
		newColor=nc; newColor.a=0.0f;
		bShowButton=false;
		Button.HideAndUp();
		EndThreadAll();
		Active(true);
		NewThread(Thread_ShowUpColor);
		NewThread(Thread_ShowNoButton);
		NewThread(Thread_ShowUpScale);
	}
	#endregion
	#region Callback
	public void SetButtonCallback(TPTextureButton.ButtonActive callback) {
		Button.SetActiveCallback(callback);
	}
	#endregion
	void Start () {
		TPScreenBase.PixelInset(guiTexture);
		Active(false);
		SetSpriteMode(TPSpriteMode.GUI_TEXTURE);
	}
}
#endregion

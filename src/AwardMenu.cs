/*
 * Award screen: on start it fits the camera and skin and plays sound 18 twice, four idle units
 * apart. The menu button or the Escape key plays sound 3 and loads the title level.
 */
using System.Collections;
using UnityEngine;
#region Menu
public class AwardMenu : TPObject {
	public GUISkin skin;
	IEnumerator Thread_PlaySound(TPCode t) {
		TPBase.SoundObject.PlayOne(18, true);
		yield return t.Idle(4);
		TPBase.SoundObject.PlayOne(18, true);
	}
	void Start () {
		TPScreenBase.CameraAdjust(Camera.mainCamera);
		TPScreenBase.GUISkin(skin);
		NewThread(Thread_PlaySound);
	}
	void OnGUI() {
		GUI.skin=skin;
		if (GUI.Button(TPScreenBase.Rect(370,10, 100,100), string.Empty, "mainmenu100")) {
			TPBase.SoundObject.Play(3);
			CashCrazy.LoadNextLevel("title");
		}
	}
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) AndroidBack();
	}
	void AndroidBack() {
		TPBase.SoundObject.Play(3);
		CashCrazy.LoadNextLevel("title");
	}
}
#endregion

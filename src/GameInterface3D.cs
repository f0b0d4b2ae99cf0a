/*
 * In-game 3D overlay. On awake it registers itself as CashCrazy.GameInterface, spawns a
 * GameInterface3DPlayer and parents it here, and exposes methods to switch the shown player, show
 * building previews and show text messages. Messages fade out through coroutines that write the
 * shared GUIColor array and then clear strMsg, while bFadeOut marks a running fade. While
 * CashCrazy.bReport is set, OnGUI draws either a fee report or an owner report from the public
 * fields, and holding a press on the report pauses the game through Time.timeScale.
 * GameInterface3DPlayer enables one of three head objects and plays move coroutines when the
 * player changes or leaves.
 */
using System.Collections;
using UnityEngine;
public class GameInterface3D : TPObject {
	public GameInterface3DPlayer Player=null;
	public SmallBuildControl[] Build;
	public GUISkin skin;
	public Camera viewCamera;
	//info
	public bool bShowReport=false;
	public bool bSlotOwner=false,bPassFee=false,bStayFee=false;
	public int LandVal=0,BuildingVal=0;
	public int SideEffect=0, Income=0, Cost=0, AfterSideEffect=0;
	public int Invest=0, Bonus=0, Sum=0;
	/// <summary>
	/// This one-element array is what gets passed to t.ColorLerp, and OnGUI applies element 0 to
	/// the message text.
	/// </summary>
	Color[] GUIColor=new Color[1];
	bool bFadeOut=false;
	bool bAwardButton=false;
	SmallBuildControl buildShowing=null;
	/// <summary>
	/// A null or empty value means no message; both fade coroutines set it to empty once they
	/// finish.
	/// </summary>
	string strMsg=null;
	void Start (){
		TPScreenBase.CameraAdjust(viewCamera);
		TPScreenBase.GUISkin(skin);
	}
	#region Start - TPObject
	public override void TPObjectAwake() {
		CashCrazy.GameInterface=this;
		// The player is spawned at a fixed position, turned 180 degrees about the vertical axis,
		// then parented so it follows this interface.
		Player=(GameInterface3DPlayer)TPUnity.New(CashCrazy.INTERFACE.PLAYER,new Vector3(-225,-95,70),Quaternion.AngleAxis(180, Vector3.up),"GameInterface3DPlayer");
		Player.SetCamera(viewCamera);
		Player.SetHeadNoEffect(0);
		Player.SetWho(0);
		Player.thisTransform.parent=thisTransform;
		// Build must hold at least six entries; each one gets the same view camera.
		for (int i=0; i<6; i++)
			Build[i].SetCamera(viewCamera);
	}
	#endregion
	#region MessageTo
	IEnumerator Thread_Color(TPCode t) {
		bFadeOut=true;
		// The message stays fully visible for two seconds and then fades over half a second, both
		// scaled by the game time scale.
		yield return t.Idle(2f*CashCrazy.GetTimeScale());
		yield return t.ColorLerp(GUIColor, Color.white, Color.clear, 0.5f*CashCrazy.GetTimeScale());
		strMsg="";
		bFadeOut=false;
	}
	IEnumerator Thread_FadeOutNow(TPCode t) {
		bFadeOut=true;
		yield return t.ColorLerp(GUIColor, Color.white, Color.clear, 0.5f*CashCrazy.GetTimeScale());
		strMsg="";
		bFadeOut=false;
	}
	public void PlayerHideAndDie() {
		Player.HideAndDie();
	}
	public void SetWho(int who, int head) {
		Player.ChangeWho(who, head);
	}
	public void SetWho(int who) {
		Player.SetWho(who);
	}
	#endregion
	#region message actions
	public void ShowBuild(int who, int index) {
		HideBuild();
		// HideBuild runs first, so an invalid who or index still clears the preview that was
		// showing.
		if (who==CashCrazy.PLAYER.NOBODY || index<0 || index>=Build.Length) return;
		buildShowing=Build[index];
		buildShowing.SetWho(who, index);
		buildShowing.Show(true);
	}
	public void HideBuild() {
		if (buildShowing!=null) {
			buildShowing.Show(false);
			buildShowing=null;
		}
	}
	public void ConfirmChangeHead(int newHead) {
		Player.ConfirmChangeHead(newHead);
	}
	public void CancelMessage() {
		// A running fade already clears the message on its own, and an empty message has nothing
		// to fade.
		if (bFadeOut) return;
		if (strMsg==null || strMsg.Length<=0) return;
		NewThread(Thread_FadeOutNow);
	}
	public void ClearMessage() {
		strMsg=null;
		// Ending the threads stops a pending fade from blanking a later message; a fade ended
		// this way no longer blocks CancelMessage.
		EndThreadAll();
		bFadeOut=false;
	}
	public void ShowMessage(string msg, bool bKeepShow) {
		strMsg=msg;
		// Resets the colour to opaque white, because an earlier fade may have left it clear.
		GUIColor[0]=Color.white;
		// Ends any running fade so it cannot blank this new message. With bKeepShow set, the
		// message stays until ClearMessage, CancelMessage or another ShowMessage.
		EndThreadAll();
		bFadeOut=false;
		if (!bKeepShow)
			NewThread(Thread_Color);
	}
	#endregion
	#region AwardButton
	public void ShowAwardButton() {
		bAwardButton=true;
	}
	#endregion
	/// <summary>
	/// Zeroes the report flags and amounts, but leaves LandVal and BuildingVal unchanged.
	/// </summary>
	public void ResetInfo_AFRO() {
		bSlotOwner=bPassFee=bStayFee=false;
		SideEffect=Income=Cost=AfterSideEffect=0;
		Invest=Bonus=Sum=0;
	}
	void OnGUI () {
		GUI.skin=skin;
		if (CashCrazy.bReport) {
			// Recomputed on every GUI pass: it becomes true only when one of the two panels below
			// is drawn.
			bShowReport=false;
			// In the fee panel, Cost indexes PlayerName as the player who was paid. Income is
			// shown negated, so a stored -120 appears as 120.
			if (bPassFee) {
			GUI.BeginGroup(TPScreenBase.Rect( 90,210,370,110), string.Empty, "label");
				GUI.Label(TPScreenBase.InRect(32,14, 290,20), "Paid To: "+CashCrazy.PlayerName[Cost], "button");
				GUI.Label(TPScreenBase.InRect( 32,40, 200,20), "Asset:", "button");
				GUI.Label(TPScreenBase.InRect(160,40, 200,20), "= B:", "button");
				GUI.Label(TPScreenBase.InRect(260,40, 40,20), "+ L:", "button");
				GUI.Label(TPScreenBase.InRect( 70,40, 80,20), (LandVal+BuildingVal).ToString(), "window");
				GUI.Label(TPScreenBase.InRect(160,40, 80,20), BuildingVal.ToString(), "window");
				GUI.Label(TPScreenBase.InRect(250,40, 80,20), LandVal.ToString(), "window");
				GUI.Label(TPScreenBase.InRect( 32,60, 80,20), (bStayFee? "Stay" : "Pass")+" Fee:", "button");
				GUI.Label(TPScreenBase.InRect( 90,62, 74,20), (-Income).ToString(), "window");
			GUI.EndGroup();
				bShowReport=true;
			} else if (bSlotOwner) {
			GUI.BeginGroup(TPScreenBase.Rect( 80,190,390,130), string.Empty, "label");
				GUI.Label(TPScreenBase.InRect( 32,14, 200,20), "Asset:", "button");
				GUI.Label(TPScreenBase.InRect(160,14, 200,20), "= B:", "button");
				GUI.Label(TPScreenBase.InRect(260,14, 40,20), "+ L:", "button");
				GUI.Label(TPScreenBase.InRect( 70,14, 80,20), (LandVal+BuildingVal).ToString(), "window");
				GUI.Label(TPScreenBase.InRect(170,14, 80,20), BuildingVal.ToString(), "window");
				GUI.Label(TPScreenBase.InRect(270,14, 80,20), LandVal.ToString(), "window");
				// Labels change with the sign: Invest >= 0 reads "Invest:", otherwise "Deduct:",
				// and Bonus < 0 reads "Lost:". The values column shows Invest and Cost negated.
				GUI.Label(TPScreenBase.InRect( 32,32, 70, 80), (Invest>=0? "Invest:" : "Deduct:")+"\nIncome:\nCost:\n"+(Bonus>=0? "Bonus:" : "Lost:"), "button");
				GUI.Label( TPScreenBase.InRect(74,32, 74, 80), (-Invest)+"\n"+Income+"\n"+(-Cost)+"\n"+Bonus, "window");
				// A positive side effect sits on row 52 and a negative one on row 72; in the
				// negative case AfterSideEffect is shown negated.
				if (SideEffect>0) {
					GUI.Label(TPScreenBase.InRect(154,52,140,20), "with N.S.E.", "button");
					GUI.Label(TPScreenBase.InRect(270,52,140,20), "=", "button");
					GUI.Label(TPScreenBase.InRect(234,52, 28,20), "+"+SideEffect, "window");
					GUI.Label(TPScreenBase.InRect(276,52, 74,20), AfterSideEffect.ToString(), "window");
				} else if (SideEffect<0) {
					GUI.Label(TPScreenBase.InRect(154,72,140,20), "with N.S.E.", "button");
					GUI.Label(TPScreenBase.InRect(270,72,140,20), "=", "button");
					GUI.Label(TPScreenBase.InRect(234,72, 28,20), SideEffect.ToString(), "window");
					GUI.Label(TPScreenBase.InRect(276,72, 74,20), (-AfterSideEffect).ToString(), "window");
				}
				GUI.Label(TPScreenBase.InRect(200,90, 40,20), "Sum:", "button");
				GUI.Label(TPScreenBase.InRect(260,90, 90,20), Sum.ToString(), "window");
			GUI.EndGroup();
				bShowReport=true;
			}
		}
		if (bShowReport) {
			if (!CashCrazy.HelpControl.bShowTutorial) {
			// RepeatButton returns true on each GUI pass while it is held, so holding it sets
			// timeScale to 0 and releasing sets it back to 1. bReportPause makes each change
			// happen once, and in tutorial mode none of this runs.
			if (GUI.RepeatButton(TPScreenBase.Rect(10,210,450,110), string.Empty)) {
				GUI.Label(TPScreenBase.Rect(10,160,180,40), "PAUSED for REPORT");
				if (!CashCrazy.bReportPause) {
					CashCrazy.bReportPause=true;
					Time.timeScale=0;
				}
			} else if (CashCrazy.bReportPause) {
				CashCrazy.bReportPause=false;
				Time.timeScale=1;
			}
			}
		} else if (strMsg!=null && strMsg.Length>0) {
			// GUI.color is not reset afterwards, so it also applies to the award button drawn
			// later in this pass.
			GUI.color=GUIColor[0];
			GUI.Label(TPScreenBase.Rect(90,250,380,60), strMsg);
		}
		// Shown only after ShowAwardButton has been called, and only while the game is not paused.
		if (bAwardButton && Time.timeScale>0 && GUI.Button(TPScreenBase.Rect(390,230,85,85), string.Empty, "award")) {
			TPBase.SoundObject.Play(3);
			CashCrazy.LoadNextLevel("award");
		}
	}
}
/// <summary>
/// Character shown in the overlay. It has three child head objects, and only the one matching the
/// current player index is rendered.
/// </summary>
public class GameInterface3DPlayer : TPObject {
	public Material[] BodyMaterial;
	public int Who=0;
	GameObject[] Heads;
	GameObject Body;
	Camera viewCamera;
	int Head=0,newWho,newHead;
	#region Start - TPObject
	public override void TPObjectAwake() {
		// The array is sized by PLAYER_LENGTH, but only indices 0 to 2 are filled. Index 1 takes
		// character_02 and index 2 takes character_01.
		Heads=new GameObject[CashCrazy.PLAYER_LENGTH];
		Heads[0]=thisTransform.FindChild("character_00/target_body").gameObject;
		Heads[1]=thisTransform.FindChild("character_02/target_body").gameObject;
		Heads[2]=thisTransform.FindChild("character_01/target_body").gameObject;
		AnimIdle();
	}
	#endregion
	#region Thread
	#region Change Head
	IEnumerator Thread_SetHead(TPCode t) {
		Debug.Log("Thread_SetHead");
		HairExplode();
		yield return t.Idle(0.3f);
	}
	#endregion
	#region Change Who
	IEnumerator Thread_ChangeWho(TPCode t) {
		Debug.Log("Thread_ChangeWho");
		AnimJump();
		// Moves by -200 on x over 0.8 seconds and swaps player and head at that point. It then
		// eases to a point 12% across and 10% up the camera view, 70 units in front of the camera.
		yield return t.MoveAcc(new Vector3(-200,0,0), 0.8f);
		SetWho(newWho);
		SetHeadNoEffect(newHead);
		AnimJump();
		Vector3 vv=viewCamera.ScreenToWorldPoint(new Vector3(viewCamera.pixelWidth*0.12f, viewCamera.pixelHeight*0.1f, 70));
		yield return t.MoveToDec(vv, 0.8f);
		AnimIdle();
	}
	#endregion
	#region Hide and die
	IEnumerator Thread_HideAndDie(TPCode t) {
		Debug.Log("Thread_HideAndDie");
		AnimJump();
		yield return t.MoveAcc(new Vector3(-200,0,0), 0.8f);
		// The object dies after the same 0.8-second move used by Thread_ChangeWho.
		Die();
	}
	#endregion
	#endregion
	#region Head
	public GameObject GetCurrentHead() {return Heads[Head];}
	#region Effect
	public void HairExplode() {
		HairExplodeEmitter effect=(HairExplodeEmitter)New(CashCrazy.SpriteEmitter.HairExplodeEmitter, Vector3.zero, typeof(HairExplodeEmitter));
		effect.SetParent(Heads[Head]);
		effect.layer=CashCrazy.LAYER.INTERFACE3D;
	}
	#endregion
	public void SetCamera(Camera c) {viewCamera=c;}
	/// <summary>
	/// The index wraps by Heads.Length; with three heads, an index of 4 gives 1. Only this variant
	/// plays the hair effect.
	/// </summary>
	public void SetHead		(int	  newIndex) {Head=newIndex%Heads.Length; NewThread(Thread_SetHead);}
	public void SetHeadNoEffect(int	  newIndex) {Head=newIndex%Heads.Length;}
	/// <summary>
	/// Returns true only when the head actually changes, and only then is the effect played.
	/// </summary>
	public bool ConfirmChangeHead(int newHead) {
		if (newHead!=Head) {
			SetHead(newHead);
			return true;
		} return false;
	}
	#endregion
	#region Who
	public void SetWho(int w) {
		// Who wraps by PLAYER_LENGTH, and values 0, 1 and 2 each enable exactly one head renderer.
		// Any other result leaves the renderers unchanged.
		switch (Who=w%CashCrazy.PLAYER_LENGTH) {
			case 0:Heads[0].renderer.enabled=true; Heads[1].renderer.enabled=false; Heads[2].renderer.enabled=false; break;
			case 1:Heads[1].renderer.enabled=true; Heads[0].renderer.enabled=false; Heads[2].renderer.enabled=false; break;
			case 2:Heads[2].renderer.enabled=true; Heads[0].renderer.enabled=false; Heads[1].renderer.enabled=false; break;
		}
	}
	public void ChangeWho(int who, int head) {
		newWho=who; newHead=head;
		NewThread(Thread_ChangeWho);
	}
	public void HideAndDie() {
		NewThread(Thread_HideAndDie);
	}
	#endregion
	#region Animation
	public void AnimIdle () {
		animation.CrossFade(CashCrazy.PLAYER.ANIM_IDLE);
	}
	public void AnimJump () {
		animation.CrossFade(CashCrazy.PLAYER.ANIM_JUMP);
	}
	#endregion
}

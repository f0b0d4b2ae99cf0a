/*
 * Carousel for choosing a building type. BuildMenu3DBoard turns a board about the vertical axis,
 * either at once (NowToAngle, which is ignored while animating) or through a 0.3-second coroutine
 * (ReturnToAngle) that holds bRotating. BuildMenu3D spaces the Items evenly around the board; a
 * human player drags horizontally to spin it, and on release it snaps to the nearest item. The OK
 * button, or a random coroutine for a computer player, stores the choice in
 * CashCrazy.PlayerIndustry, spawns a preview model and sets Decision to OK. Enable switches the
 * menu and the level objects into opposite states.
 */
using System.Collections;
using UnityEngine;
public class BuildMenu3DBoard : TPObject {
	public bool bRotating=false;
	public float nextAngle=0;
	IEnumerator Thread_RotateTo(TPCode t) {
		yield return t.RotateTo(Vector3.up, nextAngle, 0.3f);
		bRotating=false;
	}
	public void CancelRotate() {
		// Ending the coroutine by name leaves the board at whatever angle it had reached.
		EndThread("Thread_RotateTo");
		bRotating=false;
	}
	public void ReturnToAngle(float newAngle) {
		bRotating=true;
		nextAngle=newAngle;
		NewThread(Thread_RotateTo);
	}
	public void NowToAngle(float newAngle) {
		// Skipped while a ReturnToAngle animation is running, so drag updates cannot override it.
		if (bRotating) return;
		nextAngle=newAngle;
		RotateTo(Vector3.up, nextAngle);
	}
}
public class BuildMenu3D : TPObject {
	public BuildMenu3DBoard Board;
	public GameObject[] Items;
	public GUISkin skin;
	/// <summary>
	/// currectIndex is the confirmed choice, with -1 meaning none; selectIndex is the item
	/// currently facing front.
	/// </summary>
	public int selectIndex=0, currectIndex=-1;
	LevelControl Level=null;
	public bool bIndustryMode=false;
	public PLAYER_SELECT Decision=PLAYER_SELECT.NONE;
	#region All
	public override void TPObjectAwake() {
		TPScreenBase.CameraAdjust(Camera.main);
		TPScreenBase.GUISkin(skin);
		currectIndex=-1;
	}
	#endregion
	#region Start
	void Start () {
		Vector3 itemup=new Vector3(0,-20,120);
		// For example, six items give a 60-degree step, and item i is rotated by -i*60+180
		// degrees, both in position around the offset (0,-20,120) and in its own rotation.
		angleStep=(Items.Length>0? 360.0f/Items.Length : 0);
		for (int i=0;i<Items.Length; i++) {
			Quaternion rot=Quaternion.AngleAxis(-i*angleStep+180, Vector3.up);
			Items[i].transform.localPosition=rot*itemup;
			Items[i].transform.localRotation*=rot;
		}
		Enable(false);
	}
	#endregion
	#region ChangeWho/Build
	int CurrentPlayer=0;
	public void ChangeItemWho(int Who) {
		CurrentPlayer=Who;
		for (int i=0; i<Items.Length; i++)
			CashCrazy.BuildMaterial.SetBuild(Items[i].transform, i, Who);
	}
	#endregion
	#region Computer Select
	string[] ComputerThinkSay=new string[] {
		"Let me think...",
		"mmm.....",
		"It's hard to choose, isn't it?",
		"Wish me good luck...",
		"Well, well, well...",
	};
	string[] ComputerWantSay=new string[] {
		"I want this!",
		"This one would be good!",
		"Maybe this is the lucky one!",
		"Whatever...",
		"This is the best!",
	};
	IEnumerator Thread_ComputerSelect(TPCode t) {
		// The board spins to three random picks, and only the third becomes the choice. Picks
		// range over BUILD_TYPE._ARRAY while angles use the Items step, so the two must have the
		// same count.
		CashCrazy.GameInterface.ShowMessage(CashCrazy.PlayerName[CurrentPlayer]+": "+ComputerThinkSay[CashCrazy.random.Next(ComputerThinkSay.Length)], false);
		yield return t.Idle(0.5f);
		selectIndex=CashCrazy.random.Next(CashCrazy.BUILD_TYPE._ARRAY.Length);
		Board.ReturnToAngle(selectIndex*angleStep);
		yield return t.Idle(1.0f);
		CashCrazy.GameInterface.ClearMessage();
		selectIndex=CashCrazy.random.Next(CashCrazy.BUILD_TYPE._ARRAY.Length);
		Board.ReturnToAngle(selectIndex*angleStep);
		yield return t.Idle(1.0f);
		// Stops the second spin before the final one so the last ReturnToAngle starts from a
		// stopped board.
		Board.CancelRotate();
		selectIndex=CashCrazy.random.Next(CashCrazy.BUILD_TYPE._ARRAY.Length);
		currentAngle=selectIndex*angleStep;
		CashCrazy.GameInterface.ShowMessage(CashCrazy.PlayerName[CurrentPlayer]+": "+ComputerWantSay[CashCrazy.random.Next(ComputerWantSay.Length)], true);
		Board.ReturnToAngle(currentAngle);
		while (Board.bRotating) yield return t.Idle(0.1f);
		yield return t.Idle(0.5f);
		CashCrazy.PlayerIndustry[CurrentPlayer]=currectIndex=selectIndex;
		PrepareCurrentObject();
		Decision=PLAYER_SELECT.OK;
	}
	public void StartComputerSelect() {
		NewThread(Thread_ComputerSelect);
	}
	#endregion
	#region Current Object
	GameObject Current;
	void PrepareCurrentObject() {
		DestroyCurrent();
		if (currectIndex<0) return;
		TPBase.SoundObject.PlayOne(7);
		// The preview is spawned at a fixed spot in the menu layer, coloured for CurrentPlayer and
		// parented under the menu; it replaces any earlier preview.
		Current=NewGameObject(CashCrazy.BUILD._MENU_ARRAY[currectIndex], new Vector3(0,-50,55), Quaternion.AngleAxis(180, Vector3.up));
		TPUnity.SetObjectLayer(Current, CashCrazy.LAYER.MENU3D);
		CashCrazy.BuildMaterial.SetBuild(Current.transform, currectIndex, CurrentPlayer);
		Current.transform.parent=thisTransform;
	}
	#endregion
	#region Level
	void FindLevel() {
		GameObject obj=GameObject.Find("_LEVEL");
		if (obj==null) return;
		Level=(LevelControl)obj.GetComponent(typeof(LevelControl));
	}
	void DestroyCurrent() {
		if (Current!=null) Object.DestroyObject(Current);
	}
	void EnableLevel(bool bact) {
		if (Level==null) return;
		Level.ActiveAll(bact);
	}
	#endregion
	#region Update
	float selectAngle=0, currentAngle=0;
	float angleStep=0;
	bool bCheckingTouch=false;
	bool bTouchStarted=false;
	bool bInButtonArea=false;
	Vector2 touchStartPos, touchLastPos;
	void Update() {
		// Only human players drive the wheel here; a computer turn is handled by
		// Thread_ComputerSelect.
		if (CashCrazy.PlayerIsHuman[CurrentPlayer]) {
			if (bCheckingTouch) CheckTouch();
			// A pointer at x > 360 and y < 70 in screen pixels (measured from the bottom) counts
			// as the button area, and being there ends a drag.
			if (touchLastPos.x>360 && touchLastPos.y<70) bInButtonArea=true; else bInButtonArea=false;
			if (Board.bRotating) return;
			// The drag offset is added to the last snapped angle: a 90-pixel drag to the left adds
			// 30 degrees.
			currentAngle=GetAngle(selectAngle+GetTouchAngle());
			// After a drag, releasing or moving into the button area snaps to the nearest item
			// with an animation; while the press is held, the board follows the pointer at once.
			if (!(TPUnity.CheckMouseKey(KeyCode.Mouse0) || TPUnity.CheckMouseKey(KeyCode.Mouse1)) || bInButtonArea) {
				if (bTouchStarted) {
					float angle;
					selectIndex=GetNearIndex(out angle);
					selectAngle=currentAngle=angle;
					Board.ReturnToAngle(angle);
					bTouchStarted=false;
				}
			} else {
				Board.NowToAngle(currentAngle);
			}
		} else {
		}
	}
	#endregion
	#region Angles
	float GetAngle(float ang) {
		// Wraps into 0 up to 360, which becomes 0; for example -30 becomes 330 and 400 becomes 40.
		if (ang<0) ang=ang%360+360;
		if (ang>=360) ang%=360;
		return ang;
	}
	float GetDeltaAngle(float ang) {
		if (ang<0)	  return Mathf.Abs(ang);
		// Gives the distance on the circle from zero; for example -30 gives 30 and 300 gives 60.
		if (ang>180) return 360-ang;
		return ang;
	}
	int GetNearIndex(out float indexAngle) {
		currentAngle=GetAngle(currentAngle);
		// With six items (60-degree step) at 100 degrees, a is 1 (60) and b is 2 (120), with
		// distances 40 and 20, so b wins. At 350, b wraps to 0, and the distance 10 beats 50, so
		// index 0 at angle 0 wins.
		int a=(int)(currentAngle/angleStep);
		int b=GetSelectIndex(a+1);
		float aa=a*angleStep, ba=b*angleStep;
		if (GetDeltaAngle(currentAngle-aa) < GetDeltaAngle(currentAngle-ba)) {indexAngle=aa; return  a;}
		else																 {indexAngle=ba; return  b;}
	}
	int GetSelectIndex(int idx) {
		return Items.Length>0? idx%Items.Length : 0;
	}
	#endregion
	#region Touch
	float GetTouchAngle() {
		// Every 3 pixels of drag is one degree, and dragging left increases the angle.
		return (touchStartPos.x-touchLastPos.x)/3.0f;
	}
	void CheckTouch() {
		if (!bCheckingTouch) return;
		if (TPUnity.CheckMouseKey(KeyCode.Mouse0) || TPUnity.CheckMouseKey(KeyCode.Mouse1)) {
			// While held in the button area, the start point follows the last point so the drag
			// offset stays zero; anywhere else the press counts as a drag.
			if (bInButtonArea)
				touchStartPos=touchLastPos;
			else bTouchStarted=true;
			// A new press resets both points and stops any snap animation that is still running.
			if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1)) {
				touchStartPos=touchLastPos=Input.mousePosition;
				if (Board.bRotating) {
					Board.CancelRotate();
				}
			}
			else touchLastPos=Input.mousePosition;
		}
	}
	#endregion
	#region Enable/Active
	public void Enable(bool bact) {
		bCheckingTouch=bact;
		Decision=PLAYER_SELECT.NONE;
		FindLevel();
		if (bact) {
			selectIndex=0;
			selectAngle=0;
			Board.NowToAngle(0);
			// In industry mode, reopening clears the confirmed choice, so no preview shows until a
			// new choice is made.
			if (bIndustryMode) currectIndex=-1;
			PrepareCurrentObject();
		} else {
			DestroyCurrent();
		}
		// Level objects are off while the menu is on and back on when it closes.
		EnableLevel(!bact);
		Active(bact);
	}
	#endregion
	#region GUI
	void OnGUI() {
		GUI.skin=skin;
		GUI.Label(TPScreenBase.Rect(15,142,200,40), CashCrazy.BUILD_NAME._ARRAY[selectIndex]);
		GUI.color=Color.yellow;
		// The button is hidden once a decision is made and for computer players.
		if (Decision!=PLAYER_SELECT.OK && CashCrazy.PlayerIsHuman[CurrentPlayer] && GUI.Button(TPScreenBase.Rect(377,260,103,47), "", "OK")) {
			// During the tutorial, the press returns before anything is confirmed.
			if (CashCrazy.HelpControl.bShowTutorial) return;
			bCheckingTouch=false;
			CashCrazy.PlayerIndustry[CurrentPlayer]=currectIndex=selectIndex;
			PrepareCurrentObject();
			Decision=PLAYER_SELECT.OK;
		}
	}
	#endregion
}

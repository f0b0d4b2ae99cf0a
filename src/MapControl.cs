/*
 * Runs the board scene: it registers itself as the single CashCrazy.Map, reads a ring of
 * SLOT_LENGTH slots held in Slots and places the player pieces on them, ranks players by score,
 * and draws the speed, pause and paused-window GUI. Players are created fresh with NewPlayer or
 * rebuilt from CashCrazy.ScoreVault with loadPlayer. RecordAward writes score, rank and head back
 * to that vault. Slot indices wrap through GetSlotNumber. Mouse input is read through CheckTouch
 * or CheckTouchClick, and both honour the block that SetNeedNewTouch sets.
 */
using UnityEngine;
using System.Collections;

public class MapControl : TPObject
{
	public const int SLOT_LENGTH = 27;
	
	public delegate void IntoSlotCallback(int slotNumber);
	
	public GUISkin skin;
	
	public DiceNeedle Dice;
	
	public Transform DicePos;
	public Transform[] CirclePos;
	public Transform[] RefPos;
	public CameraControl MapCameraControl;
	
	public ScoreBarControl[] barPlayerScore;
	
	public ScoreModifyControl[] textScoreModify;
	public ScoreControl[] textPlayerScore;
	public GUIText textFinalCountDown;
	public FinalCountDownControl barFinalCountDown;
	public SplashRemind FinalRemind;
	public FinRemind FinRemind;
	
	public int whoNow;
	
	public PlayerControl[] Players = new PlayerControl[CashCrazy.PLAYER_LENGTH];
			
	protected MapSlot[] Slots;
	
	protected int saveWhoNow;
	/// <summary>
	/// Speed chosen with the GUI button, cycling 0 to 2. It reaches CashCrazy.PlaySpeedSelected
	/// only when ApplyNewGameSpeed is called.
	/// </summary>
	protected int newGameSpeed;
	
	protected bool bGameStill;
		
	protected int FinalCount;
	protected bool bFinalCountDown;
	
	protected Vector2 TouchPos;
	
	/// <summary>
	/// When true, mouse presses are ignored until every mouse button has been released.
	/// </summary>
	protected bool bNeedNewTouch;
	
	protected int ComputerButtonGoodRate;
	
	public virtual void ConfirmScore(int who)
	{
	}
	public virtual void RecordScore()
	{
	}
	/// <summary>
	/// Unregisters only if this instance is still the registered map, so a newer map that has
	/// already replaced it stays registered.
	/// </summary>
	public override void Destructor()
	{
		if(CashCrazy.Map == this)
		{
			CashCrazy.Map = null;
		}
	}
	public override void TPObjectAwake()
	{
		TPScreenBase.Initialize(true);
		
		newGameSpeed = CashCrazy.PlaySpeedSelected;
		// Only one map stays registered: an earlier map is told to Die before this one takes its
		// place.
		if(CashCrazy.Map != null)
		{
			CashCrazy.Map.Die();
		}
		CashCrazy.Map = this;
		// Each score-change text reports its arrival to ScoreModifyArriveBar, which then refreshes
		// every score display.
		for(int index = 0; index < CashCrazy.PLAYER_LENGTH; index++)
		{
			textScoreModify[index].SetArriveCallback(ScoreModifyArriveBar);
		}
	}
	/// <summary>
	/// Indexes slots with wraparound, so map[-1] is the last slot and map[27] is the first.
	/// </summary>
	public MapSlot this [int i]
    {
        get {return Slots[GetSlotNumber(i)];}
	}
	public static int GetSlotNumber(int newNum)
	{
		// C# % keeps the sign of the dividend, so negatives need the extra + SLOT_LENGTH. For -1
		// that gives (-1 + 27) % 27 = 26, and for 28 the else branch gives 1.
		if(newNum < 0)
		{
			return (newNum % SLOT_LENGTH + SLOT_LENGTH) % SLOT_LENGTH;
		}
		else
		{
			return newNum % SLOT_LENGTH;
		}
	}
	public static int GetPlayerNumber(int newNum)
	{
		// There is no negative handling here, unlike GetSlotNumber, so a negative input yields a
		// negative result.
		return newNum % CashCrazy.PLAYER_LENGTH;
	}
	/// <summary>
	/// Coroutine that never ends: after each t.Idle(300.0f) it destroys every object in every
	/// vault.
	/// </summary>
	protected IEnumerator Thread_ClearAllVault(TPCode t)
	{
		while(true)
		{
			yield return t.Idle(300.0f);
			TPObjectVault.DestroyAllObjectInAllVault();
		}
	}
	
	/// <summary>
	/// Stops the press currently held from counting as a touch until all buttons are released, and
	/// tells the dice needle that the GUI changed.
	/// </summary>
	public void SetNeedNewTouch()
	{
		bNeedNewTouch = true;
		Dice.GUIChanged();
	}
	public void SetSideSlot(int index)
	{
		// Links a slot to its wrapped neighbours, so slot 0 gets slot 26 as previous and slot 1 as
		// next. Both neighbouring slots must already exist.
		Slots[index].SetSideSlots(Slots[GetSlotNumber(index - 1)],Slots[GetSlotNumber(index + 1)]);
	}
	/// <summary>
	/// Returns the existing piece if this seat is already filled, ignoring the other arguments. The
	/// prefab depends on who: seat 1 uses iCharacter02 and seat 2 uses iCharacter01.
	/// </summary>
	public PlayerControl NewPlayer(int who,int head,string name,int slotidx)
	{
		if(Players[who] != null)
		{
			return Players[who];
		}
		
		slotidx = GetSlotNumber(slotidx);
		switch(who)
		{
		case 0:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter00",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		case 1:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter02",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		case 2:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter01",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		default:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter00",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		}
		
		if(Players[who] != null)
		{
			// Current and old slot numbers start equal, so no move is pending. The piece is then
			// placed and parented beside the map.
			Players[who].oldCurrentSlotNumber = Players[who].CurrentSlotNumber = slotidx;
			Players[who].name = name;
			Players[who].SetHead(head);
			Players[who].SetWho(who);
			Players[who].MoveToYieldPos();
			
			Players[who].transform.parent = thisTransform.parent;
		}
		
		return Players[who];
	}
	/// <summary>
	/// Rebuilds a seat from CashCrazy.ScoreVault: slot, head, score and rank come from the vault,
	/// and the old values are set equal to the current ones.
	/// </summary>
	public PlayerControl loadPlayer(int who,string name)
	{
		if(Players[who] != null)
		{
			return Players[who];
		}
		int slotidx = GetSlotNumber(CashCrazy.ScoreVault.SlotNumber[who]);
		switch(who)
		{
		case 0:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter00",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		case 1:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter02",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		case 2:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter01",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		default:
			Players[who] = (PlayerControl) New("Prefabs/_Characters/iCharacter00",Slots[slotidx].locationPlayer.Position,Slots[slotidx].locationPlayer.Rotation,"PlayerControl");
			break;
		}
		
		if(Players[who] != null)
		{
			Players[who].oldCurrentSlotNumber = Players[who].CurrentSlotNumber = slotidx;
			Players[who].name = name;
			
			Players[who].SetHead(CashCrazy.ScoreVault.Head[who]);
			Players[who].oldHead = Players[who].Head;
			
			Players[who].SetWho(who);
			Players[who].MoveToYieldPos();
			
			Players[who].transform.parent = thisTransform.parent;
			
			Players[who].oldScore = Players[who].Score = slotidx = CashCrazy.ScoreVault.Score[who];
			Players[who].Rank = CashCrazy.ScoreVault.Rank[who];
		
			// The score text shows the restored score at once.
			textPlayerScore[who].Change(Players[who].Score);
		}
		
		return Players[who];
	}
	public Vector2 GetBuildViewportPoint(int slotNumber)
	{
		return MapCameraControl.camera.WorldToViewportPoint(Slots[slotNumber].locationBuild.Position);
	}
	public Vector2 GetBuildViewportPoint(MapSlot slot)
	{
		return MapCameraControl.camera.WorldToViewportPoint(slot.locationBuild.Position);
	}
	public Vector2 GetPlayerViewportPoint(MapSlot slot)
	{
		return MapCameraControl.camera.WorldToViewportPoint(slot.locationPlayer.Position);
	}
	/// <summary>
	/// Ranks players by score, with 0 for the highest. Only the first two positions are settled by
	/// the swap passes: pass i leaves the highest remaining score at position i, so with three
	/// players all of them end up ordered.
	/// </summary>
	public void CompareScore()
	{
		int[] iarray = new int[CashCrazy.PLAYER_LENGTH];
		
		for(int i = 0; i< CashCrazy.PLAYER_LENGTH; i++)
		{
			iarray[i] = i;
		}
		
		for(int i = 0; i < 2; i++)
		{
			for(int j = i; j < CashCrazy.PLAYER_LENGTH; j++)
			{
				if(Players[iarray[i]].Score < Players[iarray[j]].Score)
				{
					int temp = iarray[i];
					iarray[i] = iarray[j];
					iarray[j] = temp;
				}
			}
		}
		for(int i = 0; i < CashCrazy.PLAYER_LENGTH; i++)
		{
			// A bar animates only when its rank actually changes.
			if(barPlayerScore[iarray[i]].Rank != i)
			{
				barPlayerScore[iarray[i]].Rank = i;
				barPlayerScore[iarray[i]].MoveRank();
			}
			Players[iarray[i]].Rank = i;
		}
	}
	public void RecordAward()
	{
		// Ranks are recomputed first so the vault receives current ranks.
		CompareScore();
		for(int i = 0;i < CashCrazy.PLAYER_LENGTH; i++)
		{
			CashCrazy.ScoreVault.Score[i] = Players[i].Score;
			CashCrazy.ScoreVault.Rank[i] = Players[i].Rank;
			CashCrazy.ScoreVault.Head[i] = Players[i].Head;
		}
	}
	public void ApplyNewGameSpeed()
	{
		if(CashCrazy.PlaySpeedSelected != newGameSpeed)
		{
			CashCrazy.PlaySpeedSelected = newGameSpeed;
		}
	}
	public void ShowFinal()
	{
		textFinalCountDown.text = FinalCount.ToString();
		barFinalCountDown.MoveDown();
		FinalRemind.Show();
	}
	/// <summary>
	/// Returns true on every frame a mouse button is held, storing the pointer in TouchPos, unless
	/// the press is blocked. The block clears on the first frame with no button held.
	/// </summary>
	public bool CheckTouch()
	{
		if(TPUnity.CheckMouseKey(KeyCode.Mouse0) || TPUnity.CheckMouseKey(KeyCode.Mouse1))
		{
			if(bNeedNewTouch)
			{
				return false;
			}
			TouchPos = Input.mousePosition;
			return true;
		}
		bNeedNewTouch = false;
		return false;	
	}
	public bool CheckTouchClick()
	{
		// Fires only on the release frame. A release that ends a blocked hold still returns false,
		// and the block lasts while a button is held.
		if(Input.GetKeyUp(KeyCode.Mouse0) || Input.GetKeyUp(KeyCode.Mouse1))
		{
			if(bNeedNewTouch)
			{
				return false;
			}
			TouchPos = Input.mousePosition;
			return true;
		}
		if(!TPUnity.CheckMouseKey(KeyCode.Mouse0) && !TPUnity.CheckMouseKey(KeyCode.Mouse1))
		{
			bNeedNewTouch = false;
		}
		return false;	
	}
	public virtual void ScoreModifyArriveBar(int who)
	{
		for(int i = 0;i < CashCrazy.PLAYER_LENGTH; i++)
		{
			textPlayerScore[i].Change(Players[i].Score);
		}
	}
	void OnGUI()
	{
		if(CashCrazy.HelpControl.bShowTutorial)
		{
			return ;
		}
		GUI.skin = skin;
				
		// The style name is built from the speed, so the skin needs styles speed0, speed1 and
		// speed2. Each click cycles 0 to 1 to 2 and back to 0.
		if(GUI.Button(TPScreenBase.Rect(0,0,80,40), string.Empty, "speed"+newGameSpeed))
		{
			TPBase.SoundObject.PlayOne(3);
			newGameSpeed = (newGameSpeed+1)%3;
			Dice.GUIChanged();
		}
		// While paused, one window is chosen in priority order: nothing is drawn here for the help
		// window or a report pause, then the yes/no window, otherwise the option window.
		if(Time.timeScale == 0)
		{
			if(CashCrazy.bHelpWindowOpen || CashCrazy.bReportPause)
			{
				Dice.GUIChanged();
			}
			else if(CashCrazy.bYesNoWindowOpen)
			{
				CashCrazy.yesNoWindow = GUI.Window(1,TPScreenBase.Rect(CashCrazy.oYesNoWindow),CashCrazy.YesNoWindowCall,string.Empty,"yesno_back");	
				Dice.GUIChanged();
			}
			else
			{
				CashCrazy.optionWindow = GUI.Window(0,TPScreenBase.Rect(CashCrazy.oOptionWindow),CashCrazy.OptionWindowCall,string.Empty,"option");		
				Dice.GUIChanged();
			}
		}
		else if(GUI.Button(TPScreenBase.Rect(440,0,40,40), string.Empty, "pause"))
		{
			TPBase.SoundObject.Play(3);
			if(Time.timeScale != 0)
			{
				Time.timeScale = 0.0f;
			}
			Dice.GUIChanged();
		}
	}
}

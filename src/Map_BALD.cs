/*
 * Runs one board game mode on a track whose corners come from three reference points. Start builds
 * the slots and players through InitGame, then starts Thread_GameRound, which loops turns of dial
 * spin, movement and scoring until a final countdown reaches zero. While a player hops,
 * PlayerIntoSlot arms either a multiplier or a skull button for each slot entered; the button is
 * pressed by touch in Update or by Thread_ComputerButton. The resulting ScoreMultiple scales the
 * points settled in CalculateScore. Each settled turn copies live values into confirmed fields,
 * which RecordScore writes to CashCrazy.ScoreVault and InitGame reads back when
 * CashCrazy.bContinue is set.
 */
using UnityEngine;
using System.Collections;

public class Map_BALD : MapControl
{
	public BackMark MultipleBackMark, SkullBackMark;
	public ScoreMultipleControl[] textScoreMultiply;
	public GUITexture barPubSlotCount;
	public GUIText textPubSlotCount;
	
	/// <summary>
	/// Count of slots still owned by nobody. It starts at SLOT_LENGTH and drops for each slot whose
	/// RestoreAll returns true and for each first build on a public slot; at zero or below, the
	/// three-turn countdown starts.
	/// </summary>
	int pubSlotCount;
	/// <summary>
	/// Latches once the no-public-slot countdown has been triggered, so HaveToNoSlotFinalCountDown
	/// is not run again.
	/// </summary>
	bool bNoSlotFinalCountDown;
	
	/// <summary>
	/// Multiplier applied to both the gain and the loss of a turn; it is reset to 1 at the start of
	/// each turn and never drops below 1.
	/// </summary>
	int ScoreMultiple;
	
	/// <summary>
	/// Set for each slot entered by PlayerIntoSlot and put back to 0 before scoring, so Update only
	/// reacts to touches while the player is moving.
	/// </summary>
	int ButtonMode;	// 0: normal; 1: multiple; 2: skull;
	/// <summary>
	/// Allows one press per armed button; it is cleared each time PlayerIntoSlot arms a new one.
	/// </summary>
	bool bButtonPressed;
	/// <summary>
	/// Tells CalculateScore whether the multiplier badge should also show on the defeated player's
	/// bar.
	/// </summary>
	bool bMultipleScore;
	
	int computerNo;
	int playerNo;

	/// <summary>
	/// Seconds since a banner was reported loaded; Update closes the banner after 10.
	/// </summary>
	float timeElapsed;

	/// <summary>
	/// Calls the base awake first, then loads a top banner ad, sets the vault's game mode and logs
	/// the start event.
	/// </summary>
	public override void TPObjectAwake ()
	{
		base.TPObjectAwake ();

		Muneris.LoadAds ("ads", new Ad_Delegate(), Muneris.AdAlignment.AlignTop);

		CashCrazy.ScoreVault.GameMode = 1;	// BALD

		Muneris.LogEvent ("Games started");
	}

	/// <summary>
	/// Builds every slot's build, player and camera locations, sets or restores slot ownership,
	/// then creates or reloads each player; Start must allocate Slots before calling it. For corner
	/// i, slot i*9 sits at RefPos[i], and slots i*9+1 to i*9+8 run along the edge toward
	/// RefPos[(i+1)%3].
	/// </summary>
	void InitGame ()
	{
		pubSlotCount = SLOT_LENGTH;
		
		// calculate slot location
		int i, si;
		Vector3 dirPlayerToBuildVec, translateVec;
		for (i=0; i<CashCrazy.PLAYER_LENGTH; ++i) {
			// compute player number
			if (CashCrazy.PlayerIsHuman [i])
				playerNo++;
			else
				computerNo++;
			
			// Corner slot index: with nine slots per side, corner 1 is slot 9 and its side slots
			// are 10 to 17.
			si = i * 9;
		
			// set slot 0 - build and player
			Slots [si] = new MapSlot ();
			// Each corner is turned 120 degrees further than the one before, so the corners face
			// around a triangle; the building stands 50 units behind the reference point and the
			// player 10 units behind it.
			Slots [si].locationBuild.Rotation = Quaternion.AngleAxis (-120.0f * i, RefPos [i].up);
			dirPlayerToBuildVec = Slots [si].locationBuild.Rotation * Vector3.forward; 
			Slots [si].locationBuild.Position = RefPos [i].position - dirPlayerToBuildVec * 50.0f;
			
			Slots [si].locationPlayer.Rotation = Quaternion.AngleAxis (-120.0f * i - 90.0f, RefPos [i].up);
			Slots [si].locationPlayer.Position = RefPos [i].position - dirPlayerToBuildVec * 10.0f;
			
			// set camera view
			translateVec = Slots [si].locationPlayer.Position + (Slots [si].locationPlayer.Position - Slots [si].locationBuild.Position) * 1.3f;
			// The camera point lies beyond the player by 1.3 times the build-to-player offset, is
			// raised 60 units, and is aimed at the midpoint of player and building lifted 25
			// units.
			translateVec.y += 60.0f;
			Slots [si].locationCamera.Position = translateVec;
			dirPlayerToBuildVec = ((Slots [si].locationPlayer.Position + Slots [si].locationBuild.Position) * 0.5f) - translateVec;
			dirPlayerToBuildVec.y += 25.0f;
			Slots [si].locationCamera.Rotation = Quaternion.LookRotation (dirPlayerToBuildVec);
			
			// set index, type and owner, compute public slot
			if (CashCrazy.bContinue) {
				// On continue, slot state comes from the save; otherwise corner slots start public
				// with value 5 and side slots with 2.
				if (Slots [si].RestoreAll (si, thisTransform.parent))
					pubSlotCount--;
			} else 
				Slots [si].SetIndexTypeOwnerScore_BALD (si, CashCrazy.PLAYER.NOBODY, CashCrazy.BUILD_TYPE.PUBLIC, 5);
			
			
			// set slot 1 to 8 - build and player
			for (int k=1; k<9; ++k) {
				Slots [si + k] = new MapSlot ();
				Slots [si + k].locationBuild.Rotation = Quaternion.AngleAxis (-120.0f * i - 60.0f, RefPos [i].up);
				// Side slots cover 76.9% of the edge starting at 20.25%: k=1 lies at 0.2025 and
				// k=8 at 0.2025 + 7/9*0.769 ≈ 0.8006 of the way to the next corner.
				translateVec = Vector3.Lerp (RefPos [i].position, RefPos [(i + 1) % 3].position, 0.2025f + ((k - 1) / 9.0f) * 0.769f);
				dirPlayerToBuildVec = Slots [si + k].locationBuild.Rotation * Vector3.forward;
				// The building stands 20 units to one side of the track point and the player 20
				// units to the other.
				Slots [si + k].locationBuild.Position = translateVec - dirPlayerToBuildVec * 20.0f;
				
				Slots [si + k].locationPlayer.Rotation = Quaternion.AngleAxis (-120.0f * i - 150.0f, RefPos [i].up);
				Slots [si + k].locationPlayer.Position = translateVec + dirPlayerToBuildVec * 20.0f;
				
				// set camera view
				translateVec = Slots [si + k].locationPlayer.Position + (Slots [si + k].locationPlayer.Position - Slots [si + k].locationBuild.Position) * 1.3f;
				translateVec.y += 60.0f;
				Slots [si + k].locationCamera.Position = translateVec;
				dirPlayerToBuildVec = ((Slots [si + k].locationPlayer.Position + Slots [si + k].locationBuild.Position) * 0.5f) - translateVec;
				dirPlayerToBuildVec.y += 25.0f;
				Slots [si + k].locationCamera.Rotation = Quaternion.LookRotation (dirPlayerToBuildVec);
			
				// set index, type and owner, compute public slot
				if (CashCrazy.bContinue) {
					if (Slots [si + k].RestoreAll (si + k, thisTransform.parent))
						pubSlotCount--;
				} else 
					Slots [si + k].SetIndexTypeOwnerScore_BALD (si + k, CashCrazy.PLAYER.NOBODY, CashCrazy.BUILD_TYPE.PUBLIC, 2);
			} // for (int k=1; k<9; ++k)
		} // for (int i=0; i<3; ++i)

		// Reports which players are human and the totals counted above; playerNo and computerNo
		// feed only these events.
		Muneris.LogEventParams ("Is Player", new object[] {"Mad Marcy", CashCrazy.PlayerIsHuman[0], 
			"Sandra Snob", CashCrazy.PlayerIsHuman[1], 
			"Mucho Lucho", CashCrazy.PlayerIsHuman[2]});

		Muneris.LogEventParams ("Player Type", new object[] {"computerNo", computerNo, 
			"playerNo", playerNo});

		// Runs after the loop above, so all SLOT_LENGTH slots exist before SetSideSlot is called
		// on each.
		for (i=0; i<SLOT_LENGTH; ++i) 
			SetSideSlot(i);

		// three player
		for (i=0; i<CashCrazy.PLAYER_LENGTH; ++i) {
			si = i * 9;
			PlayerControl pc;
			// restore player
			if (CashCrazy.bContinue) {
				// On continue, the saved score and player are restored; in a new game each player
				// starts with zero on its own corner slot i*9.
				textPlayerScore [i].InitNum (CashCrazy.ScoreVault.Score [i]);
				pc = loadPlayer (i, "Player " + i);
			} else {
				textPlayerScore [i].InitNum (0);
				pc = NewPlayer (i, 0, "Player " + i, si);
			}
			
			// Hooks each player's per-slot arrival callback to this map, so buttons arm while the
			// player hops.
			pc.PlayerIntoSlot = PlayerIntoSlot;
		}
	}
	
	/// <summary>
	/// Simulates a computer press 0.2 s after a button arms. ComputerButtonGoodRate sets the chance
	/// of a good decision. A good decision presses a multiplier with probability (70+10*speed)%,
	/// and otherwise presses whatever is armed half the time. A bad decision presses a skull 80% of
	/// the time, and otherwise presses whatever is armed.
	/// </summary>
	IEnumerator Thread_ComputerButton (TPCode t)
	{
		bool bGoodDecide = CashCrazy.random.Next (100) <= ComputerButtonGoodRate ? true : false;
		bool bPressButton = false;
		
		yield return t.Idle (0.2f);
		
		if (bGoodDecide) {
			if (CashCrazy.random.Next (100) < 70 + CashCrazy.PlaySpeedSelected * 10) {
				if (ButtonMode == 1)
					bPressButton = true;
			} else if (CashCrazy.random.Next (100) < 50)
				bPressButton = true;
		} else if (CashCrazy.random.Next (100) < 80) {
			if (ButtonMode == 2)
				bPressButton = true;
		} else 
			bPressButton = true;
		
		// The press goes through the same methods as a touch, so the one-press guard applies here
		// too.
		if (bPressButton) {
			if (ButtonMode == 1)
				ShowTempGoodPressed ();
			else if (ButtonMode == 2)
				ShowTempBadPressed ();
		}
	}

	/// <summary>
	/// Main turn loop. Each pass of the outer loop checks the countdown triggers, then gives each
	/// player, in index order, a turn of dial, move, button presses and scoring. After bGameStill
	/// drops, it records awards, tours the camera and shows the end buttons.
	/// </summary>
	IEnumerator Thread_GameRound (TPCode t)
	{
		yield return t.Idle (1.0f);
		NewThread (Thread_ClearAllVault);
		
		while (bGameStill) {
			// Only in the first pass of a continued game: restores a saved countdown and the saved
			// turn holder; bContinue is cleared below once that player is reached.
			if (CashCrazy.bContinue) {
				if (CashCrazy.ScoreVault.FinalCount > 0) {
					bFinalCountDown = true;
					FinalCount = CashCrazy.ScoreVault.FinalCount;
					ShowFinal();
				}
				
				CompareScore();
						
				saveWhoNow = CashCrazy.ScoreVault.WhoNow;
			} else {
				// The no-public-slot check runs first, so a running score countdown above 3 is cut
				// to 3; the score check runs only while no countdown is running.
				if (!bNoSlotFinalCountDown) {
					bNoSlotFinalCountDown = HaveToNoSlotFinalCountDown ();
					if (bNoSlotFinalCountDown)
						bFinalCountDown = true;
				}
				
				if (!bFinalCountDown)
					bFinalCountDown = HaveToFinalCountDown ();
			}

			whoNow = 0;
			while (whoNow < CashCrazy.PLAYER_LENGTH) {
				// enter continue game
				if (CashCrazy.bContinue) {
					// Skips players who had already moved before the save.
					if (whoNow != CashCrazy.ScoreVault.WhoNow) {
						whoNow++;
						continue;
					}
					
					// it's the right one, make it normal
					CashCrazy.bContinue = false;
				}			
				
				// set who head
				CashCrazy.GameInterface.SetWho (whoNow, Players [whoNow].Head);
				
				barPlayerScore [whoNow].MoveRight ();
				// Keeps the multiplier badge off the bar until CalculateScore allows it at the end
				// of a scoring turn.
				textScoreMultiply [whoNow].bCouldMoveToBar = false;

				// Per-turn reset: the multiplier goes back to 1 and no button is armed until the
				// player enters a slot.
				bMultipleScore = false;
				ScoreMultiple = 1;
				ButtonMode = 0;	// set normal mode

				// camera move dice
				MapCameraControl.MoveToDice ();
				// Waits frame by frame for the camera, and below for the dial and the move, so
				// each step starts only after the previous one finishes.
				while (MapCameraControl.bMoving)
					yield return null;

				if (CashCrazy.PlayerIsHuman [whoNow]) {
					if (CashCrazy.HelpControl [3])
						CashCrazy.HelpControl.ShowTutorial (3);
					else 
						Dice.CancelGUIChanged ();
						
					CashCrazy.GameInterface.ShowMessage (CashCrazy.PlayerName [whoNow] + ": Slide your finger to spin the dial", true);
					Dice.Dice ();
				} else 
					Dice.DiceComputer ();
				
				while (Dice.bDicing) {
					if (Dice.bTouchStarted)
						CashCrazy.GameInterface.CancelMessage ();
					yield return null;
				}
				
				ApplyNewGameSpeed ();
				
				// Redrawn each turn for Thread_ComputerButton; a higher speed raises the lower
				// bound, e.g. speed 2 gives 90 to 99.
				ComputerButtonGoodRate = CashCrazy.random.Next (30 + CashCrazy.PlaySpeedSelected * 30, 100);
				CashCrazy.GameInterface.ShowMessage (CashCrazy.PlayerName [whoNow] + ": I got " + CashCrazy.DiceNextNumber + 
				                                     " step" + ((CashCrazy.DiceNextNumber != 1) ? "s." : "."), false);
				
				// camera move back to player
				yield return t.Idle (1.0f);
				MapCameraControl.MoveToNewSlot (Players [whoNow].CurrentSlotNumber);
				
				// player move to slot
				Players [whoNow].MoveToNewSlot ();
				while (Players [whoNow].bMoving)
					yield return null;
				
				// Slot numbers divisible by 9 are the corner slots.
				if (Players [whoNow].CurrentSlotNumber % 9 == 0)
					CashCrazy.HelpControl.ShowTutorial (11);
				
				yield return t.Idle (0.2f);
				
				// Disarms the buttons before scoring, so no touch can change ScoreMultiple after
				// it has been used.
				ButtonMode = 0;	// recover normal mode
				// A turn that took a slot from another player gets a 4-second pause instead of 3.
				if (CalculateScore ())
					yield return t.Idle (4.0f);
				else 
					yield return t.Idle (3.0f);

				barPlayerScore [whoNow].MoveLeft ();
				whoNow++;
			}
		} // while (bGameStill)

		RecordAward ();
		
		// final count down
		MapCameraControl.TourMoveForever (null);
		yield return t.Idle (1.0f);
		
		if (bFinalCountDown)
			barFinalCountDown.MoveUp ();
		CashCrazy.GameInterface.PlayerHideAndDie ();
		yield return t.Idle (0.5f);
		FinRemind.MoveDown ();
		
		yield return t.Idle (2.0f);
		// show options, replay button
		CashCrazy.GameInterface.ShowAwardButton ();
	}

	/// <summary>
	/// Called by the moving player for each slot it steps into. It draws Next(100): 66 of the 100
	/// values arm the multiplier button and 34 arm the skull. A human gets a pressable button and a
	/// tutorial prompt; a computer gets a display without a button and a simulated press thread.
	/// </summary>
	void PlayerIntoSlot (int slotNumber)
	{
		Color buttonColor;
		
		if (CashCrazy.random.Next (100) >= 66) {
			ButtonMode = 2;	// skull button
			buttonColor = new Color (122.0f / 255, 44.0f / 255, 46.0f / 255);
			if (CashCrazy.PlayerIsHuman [whoNow]) {
				SkullBackMark.ShowUp (buttonColor);
				CashCrazy.HelpControl.ShowTutorial (10);
			} else {
				SkullBackMark.ShowUpNoButton (buttonColor);
				NewThread (Thread_ComputerButton);
			}
		} else {
			ButtonMode = 1;	// multiple button: multiple score x 2
			buttonColor = new Color (59.0f / 255, 122.0f / 255, 0.0f / 255);
			if (CashCrazy.PlayerIsHuman[whoNow]) {
				MultipleBackMark.ShowUp (buttonColor);
				CashCrazy.HelpControl.ShowTutorial (9);
			} else {
				MultipleBackMark.ShowUpNoButton (buttonColor);
				NewThread (Thread_ComputerButton);
			}
		}
		
		// Each new slot allows one more press, so presses add up across a move: two multiplier
		// presses give a multiplier of 3.
		bButtonPressed = false;
	}
	
	/// <summary>
	/// Returns true once no public slot is left. It starts a 3-turn countdown, or shortens a
	/// running one to 3 and updates its bar; a running countdown already at 3 or below is left
	/// alone.
	/// </summary>
	bool HaveToNoSlotFinalCountDown ()
	{
		if (pubSlotCount <= 0) {
			if (bFinalCountDown) {
				if (FinalCount > 3) {
					FinalCount = 3;
					barFinalCountDown.MoveUpAndDown (FinalCount);
				}
			} else {
				FinalCount = 3;
				ShowFinal ();
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Starts a 9-turn countdown as soon as any player reaches 300 points; because FinalCount drops
	/// once per settled turn, that allows nine more turns in total.
	/// </summary>
	bool HaveToFinalCountDown ()
	{
		for (int i=0; i<CashCrazy.PLAYER_LENGTH; ++i) {
			if (Players [i].Score >= 300) {
				FinalCount = 9;
				ShowFinal ();

				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Adds m and clamps the result at 1. A multiplier press adds 1; a skull press adds -13, which
	/// from any value up to 14 lands on 1, e.g. 3 - 13 = -10, clamped to 1.
	/// </summary>
	void CalculateMultiple (int m)
	{
		ScoreMultiple += m;
		if (ScoreMultiple < 1)
			ScoreMultiple = 1;
	}

	/// <summary>
	/// Settles the turn at the player's slot. If SetBuilding builds on a public slot, the public
	/// count drops; if the slot was owned, the owner loses defeatScore times ScoreMultiple, e.g. 2
	/// at multiplier 3 costs 6. The mover then gains newScore times ScoreMultiple. Afterwards it
	/// confirms all player data, stores the next player for saving, and ticks the countdown, ending
	/// and saving the game at zero. Returns whether another player lost the slot.
	/// </summary>
	bool CalculateScore ()
	{
		int defeatWho;
		int defeatScore;
		int newScore;
		bool bDefeat = false;
		
		if (SetBuilding (CashCrazy.BUILD_TYPE._ARRAY [CashCrazy.PlayerIndustry [whoNow]], out defeatWho, out defeatScore, out newScore)) {
			if (defeatWho == CashCrazy.PLAYER.NOBODY) {
				pubSlotCount--;
				textPubSlotCount.text = pubSlotCount.ToString ();
			} else {
				bDefeat = true;
				// AddScore clamps at zero, so the loser never goes negative.
				Players [defeatWho].AddScore (-defeatScore * ScoreMultiple);
				Players [defeatWho].ConfirmChangeHead (CalculateHead (defeatWho));
				textScoreModify [defeatWho].MoveMinusToBar (defeatScore, GetBuildViewportPoint (Players [whoNow].CurrentSlotNumber));
				if (bMultipleScore)
					textScoreMultiply [defeatWho].MoveToBarDefeat (ScoreMultiple);
				
				ConfirmScore (defeatWho);
			}
			
			Players [whoNow].AddScore (newScore * ScoreMultiple);
			CashCrazy.GameInterface.ConfirmChangeHead (Players [whoNow].ConfirmChangeHead(CalculateHead (whoNow)));
			textScoreModify [whoNow].MovePlusToBar (newScore, GetBuildViewportPoint (Players [whoNow].CurrentSlotNumber));
			CompareScore ();
			textScoreMultiply [whoNow].bCouldMoveToBar = true;
		} else {
			// Landing on one's own matching building scores nothing.
			textScoreMultiply [whoNow].MoveCancel ();
		}
		
		// Commits the mover's data and slot as the confirmed state that RecordScore saves.
		ConfirmScore (whoNow);
		for (int i=0; i<CashCrazy.PLAYER_LENGTH; ++i)
			Players [i].ConfirmData ();
		
		// The saved turn holder is the next player, so a continued game resumes with whoever comes
		// after this turn.
		saveWhoNow = MapControl.GetPlayerNumber (whoNow + 1);
		
		// FinalCount counts turns: it drops once per settled turn.
		if (bFinalCountDown) {
			FinalCount--;
			textFinalCountDown.text = FinalCount.ToString ();
			if (FinalCount <= 0) {
				bGameStill = false;

				Muneris.LogEvent ("Games finished");

				CashCrazy.SaveGameSetting ();
				CashCrazy.SaveGameData ();
			}
		}
		
		return bDefeat;
	}

	/// <summary>
	/// Maps score to a head stage in steps of 50, clamped to 0..4: 180 gives 3, and 260 gives 5,
	/// clamped to 4.
	/// </summary>
	int CalculateHead (int who)
	{
		int head = Players [who].Score / 50;
		if (head < 0)
			head = 0;
		else if (head > 4)
			head = 4;
		return head;
	}

	/// <summary>
	/// Shared by touch and computer presses; bButtonPressed limits it to one effect per armed
	/// button.
	/// </summary>
	void ShowTempGoodPressed ()
	{
		if (!bButtonPressed) {
			TPBase.SoundObject.Play (1);
		
			bButtonPressed = true;
			MultipleBackMark.ShowPressed (Color.yellow);
			CalculateMultiple (1);
			textScoreMultiply [whoNow].MoveToBar (ScoreMultiple, ScoreMultipleControl.TYPE.GOOD);
			bMultipleScore = true;
		}
	}

	/// <summary>
	/// A skull press has the same guard, but the multiplier usually falls back to 1 through
	/// CalculateMultiple, and the bar shows a bad result.
	/// </summary>
	void ShowTempBadPressed ()
	{
		if (!bButtonPressed) {
			TPBase.SoundObject.Play (2);
		
			bButtonPressed = true;
			SkullBackMark.ShowPressed (Color.red);
			CalculateMultiple (-13);
			textScoreMultiply [whoNow].MoveToBar (ScoreMultiple, ScoreMultipleControl.TYPE.BAD);
			bMultipleScore = true;
		}
	}

	/// <summary>
	/// Callback from both back marks when a button's active state changes; when the button turns
	/// inactive while the current touch lies inside it, bNeedNewTouch is set.
	/// </summary>
	void ButtonActive (TPTextureButton button, bool bActive)
	{
		if (bActive)
			return;
		
		if (CheckTouch ()) {
			if (button.IsPointInButton (TouchPos))
				bNeedNewTouch = true;
		}
	}

	/// <summary>
	/// Returns false, with NOBODY and zero outputs, when the slot already holds this player's same
	/// building. Otherwise it reads the previous owner and score first, because newBuilding_BALD
	/// then replaces them.
	/// </summary>
	public bool SetBuilding (int buildType, out int defeatWho, out int curSlotScore, out int newSlotScore)
	{
		MapSlot slot = Slots [Players [whoNow].CurrentSlotNumber];

		if (slot.IsSameOwnerAndBuilding (whoNow, buildType)) {
			defeatWho = CashCrazy.PLAYER.NOBODY;
			curSlotScore = 0;
			newSlotScore = 0;
			return false;
		}

		slot.GetSlotWhoScore (out defeatWho, out curSlotScore);
		slot.newBuilding_BALD (whoNow, buildType, out newSlotScore, thisTransform.parent);
		return true;
	}

	/// <summary>
	/// Snapshots a player, and the slot the player stands on, into their confirmed fields.
	/// </summary>
	public override void ConfirmScore (int who)
	{
		Players [who].ConfirmData ();
		Slots [Players [who].CurrentSlotNumber].ConfirmAll ();
	}

	/// <summary>
	/// Writes only confirmed values, so a save taken mid-turn stores the last settled turn. A
	/// FinalCount of 0 marks no countdown, which the round loop reads back on continue.
	/// </summary>
	public override void RecordScore ()
	{
		ScoreVault vault = CashCrazy.ScoreVault;

		vault.bGameStill = bGameStill;
		
		if (bFinalCountDown)
			vault.FinalCount = FinalCount;
		else 
			vault.FinalCount = 0;
		
		vault.WhoNow = saveWhoNow;
		
		for (int i=0; i<CashCrazy.PLAYER_LENGTH; ++i) {
			vault.Head [i] = Players[i].oldHead;
			vault.Rank [i] = Players[i].Rank;
			vault.Score [i] = Players[i].oldScore;
			vault.SlotNumber [i] = Players[i].oldCurrentSlotNumber;
		}

		for (int i=0; i<SLOT_LENGTH; ++i) {
			vault.SlotOwner [i] = Slots[i].oldOwner;
			vault.SlotBuild [i] = Slots[i].oldType;
			vault.SlotScore [i] = Slots[i].oldScore;
			vault.LastSlotScore [i] = Slots[i].oldLastScore;
		}
	}
	
	/// <summary>
	/// Order matters: Slots is allocated before InitGame fills it, and the round thread starts only
	/// after the play state and button callbacks are set.
	/// </summary>
	void Start ()
	{
		TPScreenBase.GUISkin (skin);
		TPScreenBase.PixelInset (barPubSlotCount);
		TPScreenBase.PixelOffset (textPubSlotCount);

		Slots = new MapSlot[SLOT_LENGTH];
		InitGame ();
		
		if (CashCrazy.bContinue)
			bGameStill = CashCrazy.ScoreVault.bGameStill;
		else
			bGameStill = true;
		
		textPubSlotCount.text = pubSlotCount.ToString ();
		
		MultipleBackMark.SetButtonCallback (ButtonActive);
		SkullBackMark.SetButtonCallback (ButtonActive);
		
		NewThread (Thread_GameRound);

		TPBase.MusicObject.Play (1, true);

		CashCrazy.helpMode = 1;
	}

	/// <summary>
	/// Closes a loaded banner after 10 seconds. Then, unless a tutorial is showing, it turns a
	/// touch on the armed button into a press; Escape toggles pause.
	/// </summary>
	void Update ()
	{
		if(CashCrazy.Bannerloaded)
		{
			timeElapsed += Time.deltaTime;
			
			if(timeElapsed > 10.0f)
			{
				Debug.Log("Close BANNER");
				
				Muneris.CloseAds();
				
				CashCrazy.Bannerloaded = false;
				
				timeElapsed = 0;
			}	
		}
		
		if (CashCrazy.HelpControl.bShowTutorial)
			return;

		switch (ButtonMode) {
		case 1:
			if (MultipleBackMark.bShowButton && CheckTouch () && MultipleBackMark.IsButtonPressed (TouchPos)) {
				ShowTempGoodPressed ();
			}
			break;
		case 2:
			if (SkullBackMark.bShowButton && CheckTouch () && SkullBackMark.IsButtonPressed (TouchPos)) {
				ShowTempBadPressed ();
			}
			break;
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			AndroidBack();
		}
	}

	/// <summary>
	/// Toggles Time.timeScale between 0 and 1 and tells the dial that the GUI changed.
	/// </summary>
	void AndroidBack()
	{
		TPBase.SoundObject.Play (3);

		if (Time.timeScale != 0.0f) {
			Debug.Log("TimeScale 0.0");

			Time.timeScale = 0.0f;
		} else {
			Debug.Log("TimeScale 1.0");

			Time.timeScale = 1.0f;
		}

		Dice.GUIChanged ();
	}

	/// <summary>
	/// Called once a frame: the time adds up across calls, so the banner closes after five seconds
	/// of game time.
	/// </summary>
	static float disappearTime;
	public static void CloseBannerAd()
	{
		if (disappearTime < 5.0f)
		{
			disappearTime += Time.deltaTime;
			return;
		}
		
		Muneris.CloseAds ();
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// This will pause the game when the home button or the power button is pressed.
		Time.timeScale = 0.0f;
	}
}

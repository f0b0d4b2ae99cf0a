/*
 * Runs one session of a board game in which each player starts out owning a run of nine slots,
 * beginning at a corner. Start either restores state from the shared score vault or sets new
 * defaults, and InitGame then places the slots and players. The Thread_GameRound coroutine drives
 * every turn: spin the dial, move, settle landings, offer an investment or acquisition, confirm
 * scores and show the turn summary, until the final countdown ends the game. Reaching a slot calls
 * PlayerIntoSlot, which goes through SlotPassScore to income, pass-fee, acquisition or investment
 * handling. Humans answer through Update's touch handling on the board selected by BoardMode, and
 * computer players answer in coroutines. bWaitInvest is the hand-off: the round coroutine waits
 * while it is set, and ShowBoard sets or clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 這是地圖控制類別. 
/// 這類別稱為地圖，
/// 主要職責是記錄玩家遊戲時的狀態．
/// 並將一些資訊顯示在投資及收購時的面板上
/// </summary>
public class Map_AFRO : MapControl
{
    /// <summary>
    /// Per-player floating labels, indexed by player number, that show a slot's combined value from
    /// GetSlotScoreLandRise near its building or near the player.
    /// </summary>
    public ScoreBuildControl[] textScoreBuild;
    /// <summary>
    /// Per-player up, down or same markers, chosen by ShowLandRiseChart by comparing a slot's value
    /// before and after a change.
    /// </summary>
    public ScoreBuildChartControl[] chartScoreBuildModify;
    /// <summary>
    /// Preview labels for the build type now selected: cur shows this slot's own side effect, and
    /// prev and next show its two neighbours. ChangeBuildEffect refreshes them and
    /// ShowBuildEffect(false) hides them.
    /// </summary>
    public ScoreBuildControl textBuildEffect_cur;
    public ScoreBuildControl textBuildEffect_prev;
    public ScoreBuildControl textBuildEffect_next;
    /// <summary>
    /// chartReward is shown for the corner bonus. The success and failure charts report investment
    /// results, and the Big variants are used only when the invest meter was used and its result
    /// percent is above 0.5.
    /// </summary>
    public EventResultControl chartReward;
    public EventResultControl chartInvestSuccess;
    public EventResultControl chartInvestSuccessBig;
    public EventResultControl chartInvestFailure;
    public EventResultControl chartInvestFailureBig;
    /// <summary>
    /// Boards picked by BoardMode: 0 is InvestBoard for a human, 1 is AcquireBoard for a human, 2
    /// is InvestBoard_AI and 3 is AcquireBoard_AI. Modes 4 and 5 show InvestMeter, stopped by the
    /// player or by the computer.
    /// </summary>
    public InvestControl InvestBoard;
    public InvestControl InvestBoard_AI;
    public InvestControl AcquireBoard;
    public InvestControl AcquireBoard_AI;
    /// <summary>
    /// Needle meter whose stop position decides the result when bInvestMeterUsed is set. A human
    /// stops it in Update mode 4, and Thread_ComputerInvestMeter stops it for a computer player.
    /// </summary>
    public InvestMeterControl InvestMeter;
    public GameObject DiceBoard;
    /// <summary>
    /// TPObjectAwake overwrites DiceBoardMaterial with the renderer's material, so
    /// SetDiceBoardNormal restores whatever material the dial board started with.
    /// </summary>
    public Material DiceBoardMaterial, DiceBoardMaterialReverse;
    /// <summary>
    /// Running totals for the current turn (income, cost, fees, invested, bonus, total assets). The
    /// slot handlers add to them, each player's turn starts with Clean, and the info menu displays
    /// them.
    /// </summary>
    public OneTurnInfo TurnInfo;
    /// <summary>
    /// The round coroutine reads this right after asking TPUnity to create the info menu. For a
    /// human player it waits until the field becomes null before going on.
    /// </summary>
    public InfoMenu InfoMenu;
    public Camera viewCamera;
    
    
    /// <summary>
    /// FinalPreCount is -1 when no warning is pending. It becomes 9 when a player runs short of
    /// money, goes down by one each turn, and starts the final countdown at 0. CornerBonus is paid
    /// for stopping on a slot whose index is a multiple of 9. buttonPressed is -1 when no button is
    /// held. BoardMode is -1 when no board is shown. investToBuild is the selected build type, and
    /// investChange is its cost, where a negative value means a deduction that pays the player.
    /// </summary>
    private int FinalPreCount,
                CornerBonus,
                buttonPressed,
                BoardMode,
                computerNo,
                playerNo,
                investToBuild,
                investChange;
    
    
    /// <summary>
    /// For each player, the sum of GetDeductScore_AFRO(0) over the slots they own.
    /// CalculateLandValue rebuilds it before the final-countdown test.
    /// </summary>
    private int[] PlayerLandValue = new int[CashCrazy.PLAYER_LENGTH];
    
	
    /// <summary>
    /// bBuildChange records that a building changed this turn. It holds the camera and player after
    /// a pass and lengthens the pause after the turn. bWaitInvest keeps the round coroutine
    /// waiting. bInvestMeterUsed makes payouts and GetSuccessResult use the meter result instead of
    /// random numbers.
    /// </summary>
    private bool bBuildChange, bWaitInvest, bInvestMeterUsed;
    /// <summary>
    /// Seconds counted in Update while a banner is loaded; once it passes 10 the banner is closed
    /// and the count restarts.
    /// </summary>
    private float timeElapsed;


    /// <summary>
    /// Static, so it stays set across map instances and CompleteAction is reported only for the
    /// first positive investment after the class loads.
    /// </summary>
    private static bool firstInvest = false;

    public delegate bool INVEST_SUCCESS();

    /// <summary>
    /// Runs the base wake-up, asks Muneris to load ads at the bottom centre, sets the vault's game
    /// mode to 0 and logs the start event. It also caches the dial board's starting material so
    /// SetDiceBoardNormal can bring it back after SetDiceBoardReverse.
    /// </summary>
    public override void TPObjectAwake()
    {
        base.TPObjectAwake();

        Muneris.LoadAds("ads", new Ad_Delegate(), Muneris.AdAlignment.BOTTOM_CENTER);

        CashCrazy.ScoreVault.GameMode = 0;
        Muneris.LogEvent("Games started");

        DiceBoardMaterial = DiceBoard.renderer.material;
    }

	
	/// <summary>
	/// Builds nine slots per player. Slot i*9 is a corner placed relative to RefPos[i], and slots
	/// i*9+1 to i*9+8 are spread along the edge from RefPos[i] to the next reference point. Each
	/// slot gets a building spot, a player spot and a camera pose. Slot contents come from saved
	/// data when continuing, and otherwise get their starting type and owner here. Player objects
	/// are created at the end, after all slots and their side links exist.
	/// </summary>
	private void InitGame()
	{
		// No per-slot camera callback is used during play. The end-of-game tour passes
		// CameraIntoSlot to TourMoveForever instead.
		MapCameraControl.CameraIntoSlot = null;
		for ( int i = 0  ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			// These counters only feed the log and analytics events below.
			if ( CashCrazy.PlayerIsHuman[i] ) playerNo ++;
			else computerNo ++;
			// Each player's run starts at index i*9; that first slot is the corner and the next
			// eight are edge slots.
			int ii = i * 9;
			Slots[ii] = new MapSlot();
			// Each corner is turned a further -120 degrees per player about the reference's up
			// axis. Its building sits 50 units back along the rotated forward axis, and the player
			// stands 10 units back.
			Slots[ii].locationBuild.Rotation = Quaternion.AngleAxis( -120.0f * i , RefPos[i].up );
			Vector3 vec = Slots[ii].locationBuild.Rotation * Vector3.forward;
			Slots[ii].locationBuild.Position = RefPos[i].position - vec * 50.0f;
			Slots[ii].locationPlayer.Rotation = Quaternion.AngleAxis( -120.0f * i - 90.0f , RefPos[i].up );
			Slots[ii].locationPlayer.Position = RefPos[i].position - vec * 10.0f;
			// The camera sits beyond the player, 1.3 times the building-to-player offset further
			// out, which puts it 2.3 times that distance from the building, and then 60 units up.
			Vector3 pos = Slots[ii].locationPlayer.Position + ( Slots[ii].locationPlayer.Position - Slots[ii].locationBuild.Position ) * 1.3f;
			pos.y += 60.0f;
			Slots[ii].locationCamera.Position = pos;
			// The camera looks toward the midpoint between player and building, with the aim
			// raised by 25 units.
			vec = ( Slots[ii].locationPlayer.Position + Slots[ii].locationBuild.Position ) * 0.5f - pos;
			vec.y += 25.0f;
			Slots[ii].locationCamera.Rotation = Quaternion.LookRotation( vec );
			// When continuing, the slot's state is restored from saved data. Otherwise the corner
			// starts as an unowned event slot.
			if ( CashCrazy.bContinue )
				Slots[ii].RestoreAll( ii , thisTransform.parent );
			else
			Slots[ii].SetIndexTypeOwnerScore_AFRO( ii , CashCrazy.PLAYER.NOBODY , CashCrazy.BUILD_TYPE.EVENT , thisTransform.parent );
			
			for ( int j = 1 ; j < 9 ; j ++ )
			{
				Slots[ii + j] = new MapSlot();
				Slots[ii + j].locationBuild.Rotation = Quaternion.AngleAxis( -120.0f * i - 60.0f , RefPos[i].up );
				// Edge slots sit at Lerp factors 0.2025 + (j-1)/9*0.769. For j=1 that is 0.2025,
				// and for j=8 it is 0.2025 + 7/9*0.769, about 0.7006, so the eight slots fill
				// roughly the middle half of each edge.
				pos = Vector3.Lerp( RefPos[i].position , RefPos[( i+1 )%3].position , 0.2025f + ( j  -1 ) / 9.0f * 0.769f );
				vec = Slots[ii + j].locationBuild.Rotation * Vector3.forward;
				// Building and player stand 20 units apart on either side of the edge point, along
				// the slot's rotated forward axis.
				Slots[ii + j].locationBuild.Position = pos - vec * 20.0f;
				Slots[ii + j].locationPlayer.Rotation = Quaternion.AngleAxis( -120.0f * i - 150.0f , RefPos[i].up );
				Slots[ii + j].locationPlayer.Position = pos + vec * 20.0f;
				pos = Slots[ii + j].locationPlayer.Position + ( Slots[ii + j].locationPlayer.Position - Slots[ii + j].locationBuild.Position ) * 1.3f;
				pos.y += 60.0f;
				Slots[ii + j].locationCamera.Position = pos;
				vec = ( Slots[ii + j].locationPlayer.Position + Slots[ii + j].locationBuild.Position ) * 0.5f - pos;
				vec.y += 25.0f;
				Slots[ii + j].locationCamera.Rotation = Quaternion.LookRotation( vec );
				
				// In a new game, edge slots 1 to 4 of each run start as type 2 and slots 5 to 8
				// start as type 1, all owned by the run's player i.
				if ( CashCrazy.bContinue )
				{
					Slots[ii + j].RestoreAll( ii + j , thisTransform.parent );
				}
				else if ( j > 4 )
					Slots[ii + j].SetIndexTypeOwnerScore_AFRO( ii + j , i , 1 , thisTransform.parent );
				else
						Slots[ii + j].SetIndexTypeOwnerScore_AFRO( ii + j , i , 2 , thisTransform.parent );
			}
		}
		// Logs which seats are human, plus the human and computer counts, both to the console and
		// as analytics events.
		Debug.Log( "Mad Marcy: " + CashCrazy.PlayerIsHuman[0] );
		Debug.Log( "Sandra Snob: " + CashCrazy.PlayerIsHuman[1] );
		Debug.Log( "Mucho Lucho: " + CashCrazy.PlayerIsHuman[2] );
		Debug.Log( "computerNo: " + computerNo );
		Debug.Log( "playerNo: " + playerNo );
		Muneris.LogEventParams( "Is Player" , "Mad Marcy" , CashCrazy.PlayerIsHuman[0] , "Sandra Snob" , CashCrazy.PlayerIsHuman[1] , "Mucho Lucho" , CashCrazy.PlayerIsHuman[2] );
		Muneris.LogEventParams( "Player Type" , "computerNo" , computerNo , "playerNo" , playerNo );

		// Runs only after the loop above has created every slot.
		for ( int i = 0  ; i < SLOT_LENGTH ; i ++ )
		{
			
			SetSideSlot( i );
		}
		// When continuing, each player is loaded from saved data and its score label shows the
		// vault score. In a new game, each player starts with AFRO_INIT_SCORE on its corner slot
		// i*9, and ConfirmData records that as the confirmed baseline.
		for ( int i = 0  ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			int ii = i * 9;
			if ( CashCrazy.bContinue )
			{
				textPlayerScore[i].InitNum( CashCrazy.ScoreVault.Score[i] );
				PlayerControl player = loadPlayer( i , "Player " + i );
				player.PlayerIntoSlot = PlayerIntoSlot;
			}
			else
			{
				textPlayerScore[i].InitNum( CashCrazy.PLAYER.AFRO_INIT_SCORE );
				PlayerControl player = NewPlayer( i , CalculateHead( CashCrazy.PLAYER.AFRO_INIT_SCORE ) , "Player " + i , ii );
				player.Score = CashCrazy.PLAYER.AFRO_INIT_SCORE;
				player.ConfirmData();
				// Hooks PlayerIntoSlot so that slots reached while moving are settled against the
				// player whose turn it is.
				player.PlayerIntoSlot = PlayerIntoSlot;
			}
		}
	}
	/// <summary>
	/// Started by SlotPassScore after a player lands on their own slot. The caller sets DataObject
	/// after NewThread returns, which is why the slot is read only after the wait. If AskInvest
	/// declines, clearing bWaitInvest lets the round go on; otherwise the value label stays pinned
	/// near the player while the board is open.
	/// </summary>
	private IEnumerator Thread_DelayAskInvest( TPCode t )
	{
		bWaitInvest = true;
		yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );
		MapSlot slot = (MapSlot)t.DataObject;
		if ( AskInvest( slot ) )
			textScoreBuild[whoNow].ShowUpStay( slot.GetSlotScoreLandRise() , ScoreBuildControl.TYPE.PLAYER , slot , GetPlayerViewportPoint );
		else
			bWaitInvest = false;
	}
	/// <summary>
	/// Started by PassFeeSlot after a player lands on someone else's slot, with the same late read
	/// of DataObject. If AskAcquire finds the price unaffordable, bWaitInvest is cleared so the
	/// round is not held.
	/// </summary>
	private IEnumerator Thread_DelayAskAcquire( TPCode t )
	{
		bWaitInvest = true;
		yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );
		MapSlot slot = (MapSlot)t.DataObject;
		if ( ! AskAcquire( slot ) )
			bWaitInvest = false;
	}
	/// <summary>
	/// Runs after the needle stops. It waits 0.7 scaled seconds, hides the meter (which also clears
	/// bWaitInvest), and settles the investment. bInvestMeterUsed is cleared only after Invest, so
	/// Invest still reads the meter result.
	/// </summary>
	private IEnumerator Thread_HideInvestMeter( TPCode t )
	{
		yield return t.Idle( 0.7f * CashCrazy.GetTimeScale() );
		ShowBoard( -1 );
		Invest( Slots[Players[whoNow].CurrentSlotNumber] );
		bInvestMeterUsed = false;
	}
    
    private IEnumerator Thread_ComputerInvestMeter( TPCode t )
	{
		// Next(100) gives 0 to 99, so a rate of 70 makes a good decision on values 0 to 70, which
		// is 71 chances in 100.
		bool bGoodDecide = ( CashCrazy.random.Next( 100 ) <= ComputerButtonGoodRate ) ? true : false; // The probability of making decision
		yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );
		
		float needleX;
		if ( bGoodDecide )
		{
			// A good decision aims at the success zone 70% of the time and anywhere on the meter
			// otherwise. A bad decision aims at the failure zone 80% of the time.
			if ( CashCrazy.random.Next( 100 ) < 70 )
				needleX = InvestMeter.GetRandomSuccessX();// Make a successful investment
			else
				needleX = InvestMeter.GetRandomX();
		}
		else
		{
			if ( CashCrazy.random.Next( 100 ) < 80 )
				needleX = InvestMeter.GetRandomFailureX();// make a failed investment
			else
				needleX = InvestMeter.GetRandomX();
		}
		// Each frame asks the meter to stop at needleX. Once that call returns true, it waits a
		// random extra time plus 0.1 seconds and then stops the needle. The loop ends when the
		// meter reports that it is no longer moving.
		while ( InvestMeter.bMoving )
		{
			if ( InvestMeter.StopNeedle( needleX ) )
			{
				yield return t.Idle( TPMath.RandomFloat( 0.7f ) + 0.1f );
				InvestMeter.StopNeedle();
			}
			else
				yield return null;
		}
		// Hands off to the same hide-and-invest step a human stop uses.
		NewThread( Thread_HideInvestMeter );
		TPBase.SoundObject.Play( 3 );
	}
	/// <summary>
	/// Computer choice of build type on its own slot. Sometimes it picks a type that hurts a rival
	/// neighbour; otherwise it picks the affordable type with the best side effect. Each new best
	/// pick refreshes the board with a sound and a short pause, so the choice visibly steps along.
	/// It then may pass or fall back to type 0, announces the decision and settles it, using the
	/// computer meter when IsInvestMeterNeed says so.
	/// </summary>
	private IEnumerator Thread_ComputerInvest( TPCode t )
	{
		MapSlot slot = Slots[Players[whoNow].CurrentSlotNumber];
		yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );
		int pscore = Players[whoNow].Score;
		int nowType = slot.GetSlotType();
		bool bHarm = false;
                int sideEffect;
		// Next(100) > 70 is true for 71 to 99, so this search runs 29% of the time.
		if ( CashCrazy.random.Next( 100 ) > 70 )
		{
                    // Try to find is there any side effect on others' building.
                    MapSlot prev, next;
		    slot.GetSideSlots(out prev, out next);
		    sideEffect = int.MaxValue;
		    int aInvest, aSideEffect;
		    // Build types 0 to 5 are tried. A type counts only if it is affordable and its own
		    // side effect is non-negative. The whole type is skipped when a neighbour it would
		    // harm belongs to this player. The most negative neighbour effect found becomes the
		    // pick.
		    for (int i = 0; i <= 5; i++)
		    {
		        int prevEffect, nextEffect;
		        if (slot.IsBuildTypeCouldInvest(pscore, i, out aInvest))
		        {
		            slot.GetSlotAssumeSideEffect(i, out prevEffect, out nextEffect, out aSideEffect);
		            bool bHarmEffect = false;
		            if (aSideEffect >= 0)
		            {
		                if (prevEffect < 0)
		                {
		                    if (prev.GetSlotWho() == whoNow)
		                        continue;
		                    if (prevEffect < sideEffect)
		                    {
		                        sideEffect = prevEffect;
		                        bHarmEffect = true;
		                    }
		                }
		                if (nextEffect < 0)
		                {
		                    if (next.GetSlotWho() == whoNow)
		                        continue;
		                    if (nextEffect < sideEffect)
		                    {
		                        sideEffect = nextEffect;
		                        bHarmEffect = true;
		                    }
		                }
		                if (bHarmEffect)
		                {
		                    investToBuild = i;
		                    investChange = aInvest;
		                    bHarm = true;
		                    RefreshInvestNumber(slot);
		                    TPBase.SoundObject.Play(3);
		                    yield return t.Idle(0.2f * CashCrazy.GetTimeScale());
		                }
		            }
		        }
		    }
            }
            // Find units that can invest and gains the most.
            if (!bHarm)
            {
                // Starting from int.MinValue with >= means any affordable type replaces the pick,
                // and ties go to the higher type index.
                sideEffect = int.MinValue;
                for (int i = 0; i <= 5; i++)
                {
                    int aInvest;
                    if (slot.IsBuildTypeCouldInvest(pscore, i, out aInvest))
                    {
                        int aSideEffect = slot.GetSlotAssumeSideEffect(i);
                        if (aSideEffect >= sideEffect)
                        {
                            sideEffect = aSideEffect;
                            investToBuild = i;
                            investChange = aInvest;
                            RefreshInvestNumber(slot);
                            TPBase.SoundObject.Play(3);
                            yield return t.Idle(0.2f * CashCrazy.GetTimeScale());
                        }
                    }
                }
            }
        
            yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );
        
            bool bPass = false;
            bool bToGrass = false;
            // Falls back to type 0 only if nothing was picked for harm, the slot is not already
            // type 0, its current side effect is negative, and neither neighbour belongs to this
            // player.
            if (!bHarm && nowType != 0 && slot.GetSlotSideEffect() < 0)
            {
                MapSlot prevSlot, nextSlot;
                slot.GetSideSlots( out prevSlot, out nextSlot );
                if (prevSlot.GetSlotWho() != whoNow && nextSlot.GetSlotWho() != whoNow)
                {
                    bToGrass = true;
                }
            }
        
            // Integer halving sets the limit. For example, with a score of 1000 the limit is 500,
            // so a cost of 501 passes. Passing takes priority over the type-0 fallback.
            if ( investChange > pscore / 2 ) 
				bPass = true;
                if ( bPass )
		{
			investChange = 0;
			CashCrazy.GameInterface.ShowMessage( CashCrazy.PlayerName[whoNow] + ": Pass!" , false );
		}
        else if (bToGrass)
		{
			// Asks for type 0; the slot returns the cost and may adjust investToBuild through the
			// ref.
			investToBuild = 0;
			investChange = slot.GetInvestChange_AFRO( ref investToBuild );
			CashCrazy.GameInterface.ShowMessage( CashCrazy.PlayerName[whoNow] + ": Not good." , false );
		}
		else if ( investChange >= 0 )
		{
			if ( investChange == 0 )
				CashCrazy.GameInterface.ShowMessage( CashCrazy.PlayerName[whoNow] + ": I don't need to invest this time." , false );
			else
				CashCrazy.GameInterface.ShowMessage( CashCrazy.PlayerName[whoNow] + ": I invested " + investChange + "." , false );
		}
		else
			CashCrazy.GameInterface.ShowMessage( CashCrazy.PlayerName[whoNow] + ": I deducted it to gain " + ( - investChange ) + "." , false );

        // Hides the computer invest board, then switches to the computer-driven meter (mode 5)
        // when the cost is positive or the slot stays at type 5.
        ShowBoard( -1 );
		if ( IsInvestMeterNeed( slot ) )
		{
			ShowInvestScoreBeforeMeter( slot , investChange );
			ShowBoard( 5 );
			bInvestMeterUsed = true;
			NewThread( Thread_ComputerInvestMeter );
		}
		else
		{
			Invest( slot );
		}
		TPBase.SoundObject.Play( 3 );
	}

    /// <summary>
    /// Computer acquisition decision. It passes if the price is above two thirds of its score, or
    /// above a quarter during the final countdown. For example, with a score of 900 the limits are
    /// 600 and 225. It also passes when the slot's side effect is below -2, unless the slot is type
    /// 0 and a neighbour is its own.
    /// </summary>
    private IEnumerator Thread_ComputerAcquire(TPCode t)
    {
        MapSlot slot = Slots[Players[whoNow].CurrentSlotNumber];
        int ap = slot.GetAcquireScore_AFRO();
        bool bPass = false;

        yield return t.Idle(2.0f * CashCrazy.GetTimeScale());

        int testValue;
        if (bFinalCountDown)
            testValue = Players[whoNow].Score * 1 / 4;
        else
            testValue = Players[whoNow].Score * 2 / 3;
        if (ap > testValue)
        {
            bPass = true;
        }
        else if (slot.GetSlotSideEffect() < -2)
        {
            if (slot.GetSlotType() == 0)
            {
                MapSlot prev, next;
                slot.GetSideSlots(out prev, out next);
                if (prev.GetSlotWho() != whoNow && next.GetSlotWho() != whoNow)
                    bPass = true;
            }
            else
                bPass = true;
        }

        // ShowBoard(-1) clears bWaitInvest before AskInvestAfterAcquire sets it again. This order
        // leaves the round waiting for the follow-up investment offer.
        if (bPass)
        {
            CashCrazy.GameInterface.ShowMessage(CashCrazy.PlayerName[whoNow] + ": I'd rather NOT...", false);
            ShowBoard(-1);
        }
        else
        {
            CashCrazy.GameInterface.ShowMessage(CashCrazy.PlayerName[whoNow] + ": I paid " + ap + " to acquire.", false);
            Acquire(slot);
            ShowBoard(-1);
            AskInvestAfterAcquire();
        }
        TPBase.SoundObject.Play(3);
    }

	/// <summary>
	/// Releases the camera and player hold 1.7 real seconds later, since this wait is not scaled by
	/// game speed. It also clears bBuildChange, which shortens the pause after the turn.
	/// </summary>
	private IEnumerator Thread_CancelHoldOn(TPCode t)
	{
		yield return t.Idle( 1.7f );
		MapCameraControl.bHoldOn = Players[whoNow].bHoldOn = bBuildChange = false;
	}
	/// <summary>
	/// Reads the slot before the wait; the player does not move while bWaitInvest holds the round.
	/// </summary>
	private IEnumerator Thread_AskInvestAfterAcquire( TPCode t )
	{
		MapSlot slot = Slots[Players[whoNow].CurrentSlotNumber];
		yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );
		if ( AskInvest( slot ) )
			textScoreBuild[whoNow].ShowUpStay( slot.GetSlotScoreLandRise() , ScoreBuildControl.TYPE.PLAYER , slot , GetPlayerViewportPoint );
		else
			bWaitInvest = false;
	}
    
    /// <summary>
    /// Main loop: each pass of the outer while is one full round of player turns, until
    /// CalculateScore clears bGameStill. When continuing, the first round restores the countdown
    /// and skips seats before the saved player. After the last round, a fast camera tour pays out
    /// remaining slot values through CameraIntoSlot and then shows the award button.
    /// </summary>
    private IEnumerator Thread_GameRound(TPCode t)
	{
		yield return t.Idle(1.0f);
		NewThread( Thread_ClearAllVault );
        CashCrazy.HelpControl.ShowTutorial( 0 );
		while ( bGameStill )
		{
			// A restored game resumes its final countdown only if the vault holds a positive
			// FinalCount, matching RecordScore, which stores 0 when no countdown is running.
			if ( CashCrazy.bContinue )
			{
				if ( CashCrazy.ScoreVault.FinalCount > 0 )
				{
					bFinalCountDown = true;
					FinalCount = CashCrazy.ScoreVault.FinalCount;
					ShowFinal();
				}
				CompareScore();
				saveWhoNow = CashCrazy.ScoreVault.WhoNow;
			}
			else
			{
				// A fresh check at the start of each round, once no countdown is running yet.
				if ( ! bFinalCountDown )
					bFinalCountDown = HaveToFinalCountDown();
			}
			for ( whoNow = 0 ; whoNow < CashCrazy.PLAYER_LENGTH ; whoNow ++ )
			{
				TurnInfo.Clean();
				if ( CashCrazy.bContinue )
				{
					// Seats before the saved player are skipped. Turning bContinue off at the
					// match makes every later turn and round run normally.
					if ( whoNow != CashCrazy.ScoreVault.WhoNow )
						continue;
					CashCrazy.bContinue = false;
				}
			
				CashCrazy.GameInterface.SetWho( whoNow , Players[whoNow].Head );
				barPlayerScore[whoNow].MoveRight();
				CashCrazy.GameInterface.ResetInfo_AFRO();
			
				MapCameraControl.MoveToDice();
				while ( MapCameraControl.bMoving )
					yield return null;
				if ( CashCrazy.PlayerIsHuman[whoNow] )
				{
					CashCrazy.HelpControl.ShowTutorial( 1 );
					Dice.CancelGUIChanged();
					CashCrazy.GameInterface.ShowMessage( CashCrazy.PlayerName[whoNow] + ": Slide your finger to spin the dial." , true );
					Dice.Dice();
				}
				else
				{
					Dice.DiceComputer();
				}
				// Waits for the dial to finish; the first touch on it removes the prompt message.
				while ( Dice.bDicing )
				{
					if ( Dice.bTouchStarted ) CashCrazy.GameInterface.CancelMessage();
					yield return null;
				}
				ApplyNewGameSpeed();
				// Next(min, max) excludes max. For example, a speed setting of 2 gives a rate from
				// 60 to 99, which Thread_ComputerInvestMeter then uses.
				ComputerButtonGoodRate = CashCrazy.random.Next( 40 + CashCrazy.PlaySpeedSelected * 10 , 100 ); 
	
				yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );
				// PlayerIntoSlot, hooked to each player in InitGame, is the callback for the slots
				// reached during this move.
				MapCameraControl.MoveToNewSlot( Players[whoNow].CurrentSlotNumber );
				Players[whoNow].MoveToNewSlot();
				while ( Players[whoNow].bMoving )
					yield return null;
				// Corner slots are indices 0, 9, 18 and so on; stopping there pays the current
				// CornerBonus.
				if ( Players[whoNow].CurrentSlotNumber % 9 == 0 )
				{
					Players[whoNow].Score += CornerBonus;
					TurnInfo.Income += CornerBonus;
					TPBase.SoundObject.PlayOne( 25 );
					New( CashCrazy.SpriteEmitter.RewardEmitter , Slots[Players[whoNow].CurrentSlotNumber].locationPlayer.Position );
					chartReward.ShowUp();
					textScoreModify[whoNow].MovePlusToBar_AFRO( CornerBonus , GetBuildViewportPoint( Slots[Players[whoNow].CurrentSlotNumber] ) );
					CashCrazy.HelpControl.ShowTutorial( 23 );
				}
				bBuildChange = false;
				yield return t.Idle( 0.2f );
			
				// Waits while a board is open, showing tutorial steps that match the open board
				// mode.
				while ( bWaitInvest )
				{
					if ( CashCrazy.bTutorial )
					{
						if ( CashCrazy.HelpControl[4] && BoardMode == 1 ) CashCrazy.HelpControl.ShowTutorial( 4 );
						if ( CashCrazy.HelpControl[7] )
						{
							if ( BoardMode == 0 ) CashCrazy.HelpControl.ShowTutorial( 7 );
						}
						else if (CashCrazy.HelpControl[19] && BoardMode == 4) 
						{
							CashCrazy.HelpControl.ShowTutorial(19);
						}
					}
					yield return null;
				}
				// Confirms the turn's slots and scores and advances the final countdown.
				CalculateScore();
				yield return t.Idle( 1.5f * CashCrazy.GetTimeScale() );
				CashCrazy.GameInterface.ResetInfo_AFRO();
				// Gives a changed building an extra 1.5 scaled seconds before the summary.
				if ( bBuildChange )
				{
					yield return t.Idle( 1.5f * CashCrazy.GetTimeScale() );
					bBuildChange = false;
				}
				else
					yield return t.Idle( 1.0f * CashCrazy.GetTimeScale() );

				// A human closes the turn summary; for a computer player the summary advances on
				// timers.
				TPUnity.New( CashCrazy.INTERFACE.INFOMENU );
				if ( this.InfoMenu != null )
				{
					this.InfoMenu.SetCamera( viewCamera );
					CalculateTotalAssetToTurnInfo();
					this.InfoMenu.ShowInfo( TurnInfo );
					if ( CashCrazy.PlayerIsHuman[whoNow] )
					{
						while ( this.InfoMenu != null )
							yield return null;
					}
					else
					{
						yield return t.Idle( 3.0f * CashCrazy.GetTimeScale() );
						this.InfoMenu.ShowTotalAsset();
						yield return t.Idle( 3.0f * CashCrazy.GetTimeScale() );
						this.InfoMenu.EndShow();
					}
				}
				CompareScore();
				barPlayerScore[whoNow].MoveLeft();
			}
			// After every full round, the corner bonus grows by 111 (555, 666, 777 and so on) and
			// the build rate rises by 0.1.
			if ( bGameStill )
			{
				CornerBonus += 111;
				CashCrazy.BUILD_SCORE.RateUp( 0.1f );
                if ( CashCrazy.bTutorial && CashCrazy.HelpControl[30] )
                    CashCrazy.HelpControl.ShowTutorial( 30 );
            }
		}
		// CameraIntoSlot marks each slot as settled and ends the fast tour when it reaches an
		// already settled slot, so this loop waits for one full lap.
		MapCameraControl.bFastTour = true;
		MapCameraControl.TourMoveForever( CameraIntoSlot );
		yield return t.Idle( 1.0f );
		if ( bFinalCountDown ) barFinalCountDown.MoveUp();
		CashCrazy.GameInterface.PlayerHideAndDie();
		yield return t.Idle( 0.5f );
		FinRemind.MoveDown();
		while ( MapCameraControl.bFastTour )
		{
			yield return null;
		}
		RecordAward();
		yield return t.Idle( 2.0f );
		CashCrazy.GameInterface.ShowAwardButton();
	}

    /// <summary>
    /// Called for each slot a player reaches. Tutorials 2 and 3 fire only for a human passing, not
    /// stopping on, slots at position 2 or later in a run that belong to others or to themselves.
    /// SlotPassScore settles the slot. If that changed a building, the camera and player hold until
    /// Thread_CancelHoldOn releases them.
    /// </summary>
    private void PlayerIntoSlot(int slotNumber)
	{
		bool bTargetSlot = Players[whoNow].TargetSlotNumber == slotNumber;
        if (CashCrazy.HelpControl[2] && CashCrazy.PlayerIsHuman[whoNow] && !bTargetSlot && slotNumber % 9 >= 2 && this[slotNumber].IsSlotOthersAsset( whoNow )) 
			CashCrazy.HelpControl.ShowTutorial( 2 ); 
        if (CashCrazy.HelpControl[3] && CashCrazy.PlayerIsHuman[whoNow] && !bTargetSlot && slotNumber % 9 >= 2 && this[slotNumber].GetSlotWho() == whoNow)
		{
			CashCrazy.bReport = true;
			CashCrazy.HelpControl.ShowTutorial( 3 );
		}
		SlotPassScore( bTargetSlot );
		MapCameraControl.bHoldOn = Players[whoNow].bHoldOn = bBuildChange;
		if ( MapCameraControl.bHoldOn ) NewThread( Thread_CancelHoldOn );
	}

	/// <summary>
	/// Used during the end-of-game tour. The first visit marks a slot settled, and a second visit
	/// ends the fast tour. During the tour, an owned slot's positive GetDeductScore_AFRO(0) value
	/// is added to its owner's score. Unowned slots only get marked.
	/// </summary>
	private void CameraIntoSlot(int slotNumber)
	{
		MapSlot slot = Slots[slotNumber];
		int who = slot.GetSlotWho();
		if ( slot.bFinSettled ) MapCameraControl.bFastTour = false;
		slot.bFinSettled = true;
		if ( who == CashCrazy.PLAYER.NOBODY ) return;
		if ( MapCameraControl.bFastTour )
		{
			int dscore = slot.GetDeductScore_AFRO( 0 );
			if ( dscore > 0 )
			{
				Players[who].Score += dscore;
				textScoreModify[who].MovePlusToBar_AFRO( dscore , GetBuildViewportPoint( slotNumber ) , who );
				Players[who].ConfirmChangeHead( CalculateHead( Players[who] ) );
			}
		}
		textScoreBuild[who].ShowUp( slot.GetSlotScoreLandRise() , ScoreBuildControl.TYPE.PLAYER , slot , GetBuildViewportPoint );
	}

    /// <summary>
    /// Settles a finished turn. It confirms the current player's passed slots, then every player,
    /// and stores the next seat as saveWhoNow for saving. FinalPreCount and FinalCount both count
    /// player turns. When FinalCount reaches 0, the game ends and settings and data are saved.
    /// </summary>
    private void CalculateScore()
	{
		ConfirmScore( whoNow );
		for ( int i = 0 ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
			Players[i].ConfirmData();
		CashCrazy.GameInterface.ConfirmChangeHead( Players[whoNow].ConfirmChangeHead( CalculateHead( Players[whoNow] ) ) );
		saveWhoNow = GetPlayerNumber( whoNow + 1 );
		if ( FinalPreCount > 0 ) FinalPreCount --;
		if ( bFinalCountDown )
		{
			FinalCount --;
			textFinalCountDown.text = FinalCount.ToString();
			if ( FinalCount <= 0 )
			{
				bGameStill = false;
				ConfirmAllPlayerData();
				Muneris.LogEvent( "Games finished" );
				CashCrazy.SaveGameSetting();
				CashCrazy.SaveGameData();
			}
		}
	}

    /// <summary>
    /// Marks every player's current data as confirmed and updates each face from the final score.
    /// </summary>
    private void ConfirmAllPlayerData()
	{
		for ( int i = 0 ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			Players[i].ConfirmData();
			Players[i].ConfirmChangeHead( CalculateHead( Players[i] ) );
		}
	}
    
  /// <summary>
    /// 這是關係到玩家所操作的角色的表情．
    /// 玩家在決定投資回合中．換了不同的資產便會有不同的表情.
    /// </summary>
    /// <returns>The head.</returns>
    /// <param name="score">Score.</param>
	private int CalculateHead( int score )
	{
		// Each 2000 points raises the face by one step, limited to 0 to 4. For example, 5300 gives
		// 2, 9999 gives 4 and a negative score gives 0.
		int head = score / 2000;
		if ( head < 0 ) head = 0;
		else if ( head > 4 ) head = 4;
		return head;
	}
	
	private int CalculateHead( PlayerControl who )
	{
		return CalculateHead( who.Score );
	}
    
	/// <summary>
	/// Each player's total asset is their score plus GetDeductScore_AFRO(0) of every slot they own.
	/// The sum adds only positive totals. The top player is the first one with the highest total,
	/// since the comparison is strict.
	/// </summary>
	private void CalculateTotalAssetToTurnInfo()
	{
		int i, a;
		MapSlot slot;
		long max = long.MinValue;
		for ( i = 0 ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			TurnInfo.TotalAsset[i] = Players[i].Score;
		}
		for ( i = 0 ; i < Slots.Length ; i ++ )
		{
			slot = Slots[i];
			a = slot.GetSlotWho();
			if ( a == CashCrazy.PLAYER.NOBODY ) continue;
			TurnInfo.TotalAsset[a] += slot.GetDeductScore_AFRO( 0 );
		}
		TurnInfo.SumTotalAsset = 0;
		for ( i = 0 ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			if ( TurnInfo.TotalAsset[i] > 0 ) TurnInfo.SumTotalAsset += TurnInfo.TotalAsset[i];
			if ( TurnInfo.TotalAsset[i] > max )
			{
				max = TurnInfo.TotalAsset[i];
				TurnInfo.topTotalAssetWho = i;
			}
		}
	}
	
	
	/// <summary>
	/// Rebuilds PlayerLandValue from scratch on each call by adding up owned slots'
	/// GetDeductScore_AFRO(0).
	/// </summary>
	private void CalculateLandValue()
	{
		int i;
		for ( i = 0 ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			PlayerLandValue[i] = 0;
		}
		for ( i = 0 ; i < Slots.Length ; i ++ )
		{
			MapSlot slot = Slots[i];
			int a = slot.GetSlotWho();
			if ( a == CashCrazy.PLAYER.NOBODY ) continue;
			PlayerLandValue[a] += slot.GetDeductScore_AFRO( 0 );
		}
	}
	
	/// <summary>
	/// Checks players in seat order. A score of at least 900000, or score plus land of 210 or less,
	/// starts a 9-turn countdown at once. If a player's score alone is 210 or less, the first
	/// sighting starts a 9-turn warning. Once CalculateScore has counted that down to 0, the
	/// countdown starts. The first short player ends the check, and FinalPreCount resets to -1 only
	/// when nobody is short.
	/// </summary>
	private bool HaveToFinalCountDown()
	{
		CalculateLandValue();
		for ( int i = 0 ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			if ( Players[i].Score >= 900000 || Players[i].Score + PlayerLandValue[i] <= 210 )
			{
				FinalPreCount = 0;
				FinalCount = 9;
				ShowFinal();
				return true;
			}
			if ( IsPlayerScoreLack( i ) )
			{
				if ( FinalPreCount < 0 ) FinalPreCount = 9;
				else if ( FinalPreCount == 0 )
				{
					FinalCount = 9;
					ShowFinal();
					return true;
				}
				return false;
			}
		}
		FinalPreCount = -1;
		return false;
	}

	/// <summary>
	/// Returns false, without opening a board, when the price is above the current player's score.
	/// Otherwise the selected type is set to the slot's current type, so buying keeps the building
	/// as it is.
	/// </summary>
	private bool AskAcquire( MapSlot slot )
	{
		int acquireScore = slot.GetAcquireScore_AFRO(); // Calculate the assets
		if ( acquireScore > Players[whoNow].Score ) return false; // To be sure if the player is able to acquire
		investToBuild = slot.GetSlotType();
		if ( CashCrazy.PlayerIsHuman[whoNow] )
		{
			ShowBoard( 1 );
			SetBoard( acquireScore , false );
		}
		else
		{
			ShowBoard( 3 );
			SetBoard( acquireScore , false );
			NewThread( Thread_ComputerAcquire ); // computer uses brain
		}
		return true;
	}

	
	/// <summary>
	/// Values are read before acquireBuild_AFRO changes the owner, because the old owner's profit
	/// and the price depend on the slot as it stands. The old owner gains
	/// GetAcquireProfit_AFRO(price), the buyer pays the price, and the value chart compares the
	/// slot before and after.
	/// </summary>
	private void Acquire( MapSlot slot )
	{
		Vector2 buildingPos = GetBuildViewportPoint( slot );
		int oldScoreLandRise = slot.GetSlotScoreLandRise();
		int oldPlayer = slot.GetSlotWho();
		int acquireScore = slot.GetAcquireScore_AFRO(); // Calculate the assets
		int acquireProfit = slot.GetAcquireProfit_AFRO( acquireScore );
		Players[oldPlayer].Score += acquireProfit;
		Players[oldPlayer].ConfirmChangeHead( CalculateHead( Players[oldPlayer] ) );
		textScoreBuild[oldPlayer].CancelStay();
		Players[whoNow].Score -= acquireScore;
		TurnInfo.Invested += acquireScore;
		textScoreModify[whoNow].MoveMinusToBar_AFRO( acquireScore , buildingPos );
		TPBase.SoundObject.PlayOne( 7 );
		slot.acquireBuild_AFRO( whoNow );
		int curScoreLandRise = slot.GetSlotScoreLandRise();
		textScoreBuild[whoNow].ShowUp( curScoreLandRise , ScoreBuildControl.TYPE.PLAYER , slot , GetBuildViewportPoint );
		ShowLandRiseChart( whoNow , slot , oldScoreLandRise , curScoreLandRise , true );
		bBuildChange = true;
	}

	private void AskInvestAfterAcquire()
	{
		bWaitInvest = true;
		NewThread( Thread_AskInvestAfterAcquire );
	}
    
	/// <summary>
	/// Proposes one type up from the current one. GetInvestChange_AFRO may adjust the type through
	/// the ref. If that positive cost is above the score, a type 0 slot offers nothing and returns
	/// false, and any other type proposes one type down instead. The board shows no change when the
	/// proposal equals the current type.
	/// </summary>
	private bool AskInvest( MapSlot slot )
	{
		int buildType = slot.GetSlotType();
		investToBuild = buildType + 1;
		investChange = slot.GetInvestChange_AFRO( ref investToBuild );
		if ( investChange > 0 && Players[whoNow].Score < investChange )
		{
			if ( buildType == 0 ) return false;
			else
			{
				investToBuild = buildType - 1;
				investChange = slot.GetInvestChange_AFRO( ref investToBuild );
			}
		}
		if ( CashCrazy.PlayerIsHuman[whoNow] )
		{
			ShowBoard( 0 );
			SetBoard( investChange , investToBuild == slot.GetSlotType() );
		}
		else
		{
			ShowBoard( 2 );
			SetBoard( investChange , investToBuild == slot.GetSlotType());
			NewThread( Thread_ComputerInvest );
		}
		return true;
	}
    
	/// <summary>
	/// Dry run of ChangeInvestNumber that leaves state untouched. It returns false when the slot
	/// kept the type unchanged, meaning the range end was reached, or when a positive cost is above
	/// the score. Deductions are always allowed.
	/// </summary>
	private bool CheckInvestChangeButton( int step )
	{
		MapSlot slot = Slots[Players[whoNow].CurrentSlotNumber]; // Determine the current slot
		int oldInvest = investToBuild;
		int nowInvest = investToBuild;
		nowInvest += step;
		int ic = slot.GetInvestChange_AFRO( ref nowInvest ); // Calculate the cost
		if ( nowInvest == oldInvest ) return false;
		if ( ic >= 0 && ic > Players[whoNow].Score ) return false;
		return true;
	}
    
    /// <summary>
    /// Same test as CheckInvestChangeButton, but it applies the step. A refused step puts
    /// investToBuild back so the board and the selection stay in step.
    /// </summary>
    private void ChangeInvestNumber(int step)
    {
        MapSlot slot = Slots[Players[whoNow].CurrentSlotNumber];
        int oldInvest = investToBuild;
        investToBuild += step;
        int toInvest = slot.GetInvestChange_AFRO(ref investToBuild);
        if (investToBuild == oldInvest)
            return;
        if (toInvest >= 0 && toInvest > Players[whoNow].Score)
        {
            investToBuild = oldInvest;
            return;
        }
        investChange = toInvest;
        RefreshInvestNumber(slot);
    }
	/// <summary>
	/// A zero cost shows dashes instead of a number. Both branches refresh the neighbour-effect
	/// preview for the newly selected type.
	/// </summary>
	private void RefreshInvestNumber( MapSlot slot )
	{
		if ( investChange == 0 )
		{
			SetBoard( "--------" );
			ChangeBuildEffect();
			if ( CashCrazy.bTutorial && CashCrazy.HelpControl[17] && CashCrazy.PlayerIsHuman[whoNow] )
				CashCrazy.HelpControl.ShowTutorial( 17 );
		}
		else
		{
			SetBoard( investChange , investToBuild == slot.GetSlotType() );
			ChangeBuildEffect();
		}
	}

	/// <summary>
	/// The meter is used for any positive cost, or for staying at type 5.
	/// </summary>
	private bool IsInvestMeterNeed(MapSlot slot)
	{
		if ( investChange > 0 ) return true;
		return ( slot.GetSlotType() == 5 && investToBuild == 5 ) ? true : false;
	}

	/// <summary>
	/// A positive cost invests when the target type is at or above the current one, and otherwise
	/// deducts. A negative cost always deducts. A zero cost invests nothing only if the player is
	/// not short of money and the type would change. Otherwise it settles the slot as a passing
	/// visit.
	/// </summary>
	private void Invest( MapSlot slot )
	{
            if (investChange > 0)
            {
                if (!firstInvest)
                {
                    firstInvest = true;
                    Muneris.CompleteAction("InvestinonebuildinginNormalMode");
                }
                if (investToBuild >= slot.GetSlotType())
                    InvestSlot(slot, investChange, true, 0);
                else
                    DeductSlot(slot, investToBuild, true, 0);
            }
            else if (investChange < 0)
		{
			DeductSlot( slot , investToBuild , true , 0 );
		}
		// When investing 0, determine the player can invest or speed up
		else if ( ! IsPlayerScoreLack( whoNow ) && investToBuild != slot.GetSlotType() )
			InvestSlot( slot , investChange , true , 0 );
		else
		{
			SlotPassScore( false );
			TPBase.SoundObject.PlayOne( 5 );
		}
	}
	
	/// <summary>
	/// Hiding (mode &lt; 0) first hides the board of the current BoardMode and only then stores the
	/// new mode, so the right board gets hidden. Showing stores the mode first. For mode 0, the +
	/// and - buttons are enabled from CheckInvestChangeButton. bWaitInvest is left true only while
	/// a board is shown.
	/// </summary>
	private void ShowBoard( int mode )
	{
		bool bact = ( mode < 0 ) ? false : true;
		Debug.Log( "bact: " + bact );
		if ( bact )
		{
			BoardMode = mode;
			CashCrazy.GameInterface.ResetInfo_AFRO();
		}
		ShowBuildEffect( bact );
		Debug.Log( "BoardMode: " + BoardMode );
		switch ( BoardMode )
		{
		case 0:
			InvestBoard.Show( bact );
			if ( bact )
			{
				if ( CheckInvestChangeButton( 1 ) ) InvestBoard.SetButtonEnableColor( 2 , true );
				else InvestBoard.SetButtonEnableColor( 2 , false );
				if ( CheckInvestChangeButton( -1 ) ) InvestBoard.SetButtonEnableColor( 3 , true );
				else InvestBoard.SetButtonEnableColor( 3 , false );
			}
			break;
            
		case 1:
			AcquireBoard.Show( bact );
			break;
		case 2:
			InvestBoard_AI.Show( bact );
			break;
		case 3:
			AcquireBoard_AI.Show( bact );
			break;
		case 4:
			InvestMeter.Show( bact , true );
			if ( bact )
			{
				textScoreBuild[whoNow].CancelStay();
				ShowBuildEffect( false );
			}
			break;
		case 5:
			InvestMeter.Show( bact , false );
			if ( bact )
			{
				textScoreBuild[whoNow].CancelStay();
				ShowBuildEffect( false );
			}
			break;
		}
		if ( ! bact ) BoardMode = mode;
		bWaitInvest = bact; 
	}
    
	/// <summary>
	/// Only the four invest and acquire boards take numbers; meter modes 4 and 5 ignore this.
	/// </summary>
	private void SetBoard( int num , bool bNoChange )
	{
		switch ( BoardMode )
		{
		case 0:
			if ( bNoChange ) {
				InvestBoard.SetNumberNoChange( num );
				CashCrazy.HelpControl.ShowTutorial( 17 );
			}
			else InvestBoard.SetNumber( num );
			break;
		case 1:
			AcquireBoard.SetNumber( num );
			break;
		case 2:
			if ( bNoChange ) InvestBoard_AI.SetNumberNoChange( num );
			else InvestBoard_AI.SetNumber( num );
			break;
		case 3:
			AcquireBoard_AI.SetNumber( num );
			break;
		}
	}
	private void SetBoard( string str )
	{
		switch ( BoardMode )
		{
		case 0:
			InvestBoard.SetString( str );
			break;
		case 1:
			AcquireBoard.SetString( str );
			break;
		case 2:
			InvestBoard_AI.SetString( str );
			break;
		case 3:
			AcquireBoard_AI.SetString( str );
			break;
		}
	}

	
	/// <summary>
	/// Zero and positive effects use the DEDUCT look, and negative effects use EFFECTUP.
	/// </summary>
	private ScoreBuildControl.TYPE GetEffectMaterialType( int num )
	{
		return ( num >= 0 ) ? ScoreBuildControl.TYPE.DEDUCT : ScoreBuildControl.TYPE.EFFECTUP;
	}

	/// <summary>
	/// Places the three preview labels around the player's screen point: 0.25 to the left, 0.25 to
	/// the right and 0.1 below.
	/// </summary>
	private void ChangeBuildEffect()
	{
		MapSlot slot = Slots[Players[whoNow].CurrentSlotNumber];
		int prevEffect , nextEffect , curEffect;
		slot.GetSlotAssumeSideEffect( investToBuild , out prevEffect , out nextEffect , out curEffect );
		textBuildEffect_prev.ShowUpStay( prevEffect , GetEffectMaterialType( prevEffect ) , slot , GetPlayerViewportPoint , new Vector2( -0.25f , 0.0f ) , true );
		textBuildEffect_next.ShowUpStay( nextEffect , GetEffectMaterialType( nextEffect ) , slot , GetPlayerViewportPoint , new Vector2( 0.25f , 0.0f ) , true );
		textBuildEffect_cur.ShowUpStay( curEffect , GetEffectMaterialType( curEffect ) , slot , GetPlayerViewportPoint , new Vector2( 0.0f , -0.1f ) , true );
		ChangeSmallBuild();
	}
	private void ChangeSmallBuild()
	{
		CashCrazy.GameInterface.ShowBuild( Slots[Players[whoNow].CurrentSlotNumber].GetSlotWho() , investToBuild );
	}
	/// <summary>
	/// Showing refreshes the preview and the small building icon; hiding removes both.
	/// </summary>
	private void ShowBuildEffect( bool bShow )
	{
		if ( bShow )
		{
			ChangeBuildEffect();
			ChangeSmallBuild();
		}
		else
		{
			textBuildEffect_prev.CancelStay();
			textBuildEffect_next.CancelStay();
			textBuildEffect_cur.CancelStay();
			CashCrazy.GameInterface.HideBuild();
		}
	}
    
    /// <summary>
    /// see the player if he lacks money
    /// </summary>
    /// <returns><c>true</c>, if score lack was ised, <c>false</c> otherwise.</returns>
    /// <param name="who">Who.</param>
	private bool IsPlayerScoreLack( int who )
	{
		// The money-shortage threshold is inclusive, so a score of exactly 210 counts as short.
		return ( Players[who].Score <= 210 );
	}
	private void ShowLandRiseChart( int who , MapSlot slot , int oldScoreLandRise , int curScoreLandRise , bool bBuildPos )
	{
		ScoreBuildChartControl.TYPE type;
		// The Vector2 converts to a Vector3 with z = 0, raising the chart by 0.165 in viewport
		// terms.
		Vector3 offset = new Vector2( 0.0f , 0.165f );
		if ( curScoreLandRise > oldScoreLandRise ) type = ScoreBuildChartControl.TYPE.UP;
		else if ( curScoreLandRise < oldScoreLandRise ) type = ScoreBuildChartControl.TYPE.DOWN;
		else type = ScoreBuildChartControl.TYPE.SAME;
		if ( bBuildPos )
			chartScoreBuildModify[who].ShowUp( type , slot , GetBuildViewportPoint , offset );
		else
			chartScoreBuildModify[who].ShowUp( type , slot , GetPlayerViewportPoint , offset );
	}

    
    // Operate on own slot
    private bool DeductSlot( MapSlot slot , int buildType , bool bStay , int income )
	{
		// Lowers or sells down the current player's own slot. SubScore_AFRO may adjust buildType
		// and returns the payout in inv; if it fails, nothing changes and false is returned.
		// Reaching type 5 adds a bonus of _STAY_INVEST_ARRAY[oldType] times a factor. For example,
		// an array value of 1000 with meter result 0.5 gives 1000 * 0.5505 = 550.
		// GameInterface.Bonus ends up equal to just that extra amount. The income argument carries
		// an earlier IncomeSlot result so the floating total shows both together.
		Vector2 buildingPos = GetBuildViewportPoint( slot );
		int oldType = slot.GetSlotType();
		int oldScoreLandRise = slot.GetSlotScoreLandRise();
		int newScoreLandRise , inv;
		float resultPercent = 0.0f;
		CashCrazy.GameInterface.bSlotOwner = true;
		if ( bInvestMeterUsed ) resultPercent = InvestMeter.GetResultPercent();
		if ( slot.SubScore_AFRO( ref buildType , out inv , out newScoreLandRise , GetSuccessResult ) )
		{
			if ( oldType != buildType )
			{
				BuildChangeSound( oldType , buildType );
				slot.newBuilding_AFRO( whoNow , buildType , thisTransform.parent );
				bBuildChange = true;
			}
			// The display stores the negated payout, so Bonus = inv + Invest below leaves only the
			// type-5 extra.
			CashCrazy.GameInterface.Invest = -inv;
			TurnInfo.Invested += CashCrazy.GameInterface.Invest;
			if ( buildType == 5 )
			{
				slot.newLightRing();
				TPBase.SoundObject.PlayOne( 25 );
				if ( bStay )
				{
					if ( bInvestMeterUsed ) inv += (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * Mathf.Lerp( 0.1f , 1.001f , resultPercent ) );
					else inv += (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * TPMath.RandomFloat( 0.1f , 1.001f ) );
				}
				else
				{
					if ( bInvestMeterUsed ) inv += (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * Mathf.Lerp( 0.1f , 0.501f , resultPercent ) );
					else inv += (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * TPMath.RandomFloat( 0.1f , 0.501f ) );
				}
                if (bInvestMeterUsed && resultPercent > 0.5f)
                {
                    chartInvestSuccessBig.ShowUp();
                }
                else
                {
                    chartInvestSuccess.ShowUp();
                }
			}
			CashCrazy.GameInterface.Bonus = inv + CashCrazy.GameInterface.Invest;
			TurnInfo.Bonus += CashCrazy.GameInterface.Bonus;
			slot.GetSlotScoreLandRise( out CashCrazy.GameInterface.BuildingVal , out CashCrazy.GameInterface.LandVal );
			Players[whoNow].Score += inv;
			income += inv;
			CashCrazy.GameInterface.Sum = income;
			if ( income >= 0 ) textScoreModify[whoNow].MovePlusToBar_AFRO( income , buildingPos );
			else textScoreModify[whoNow].MoveMinusToBar_AFRO( income , buildingPos );
			if ( oldType > buildType ) textScoreBuild[whoNow].ShowUp( newScoreLandRise , ScoreBuildControl.TYPE.DEDUCT , slot , GetBuildViewportPoint );
			else textScoreBuild[whoNow].ShowUp( newScoreLandRise , ScoreBuildControl.TYPE.MINE , slot , GetBuildViewportPoint );
			ShowLandRiseChart( whoNow , slot , oldScoreLandRise , newScoreLandRise , true );
			return true;
		}
		return false;
	}
	/// <summary>
	/// Without the meter, Next(100) &gt;= 50 succeeds on 50 of the 100 values.
	/// </summary>
	private bool GetSuccessResult()
	{
		if ( bInvestMeterUsed ) 
			return InvestMeter.IsSuccess();
		else	
			return ( CashCrazy.random.Next( 100 ) >= 50 ) ? true : false;
	}
	
	/// <summary>
	/// Only animates the cost leaving the score bar before the meter runs; InvestSlot later shows
	/// the net result.
	/// </summary>
	private void ShowInvestScoreBeforeMeter( MapSlot slot, int investScore )
	{
		if ( investScore > 0 ) textScoreModify[whoNow].MoveMinusToBar_AFRO( investScore , GetBuildViewportPoint( slot ) );
	}
	
	/// <summary>
	/// Invests investScore in the player's own slot. On success, the new building appears only when
	/// staying or when its side effect is not negative, and type 5 staying at 5 gets a light ring.
	/// The gain is _STAY_INVEST_ARRAY[oldType] times a factor. On failure, inv is minus the cost
	/// plus up to about half again. For example, a cost of 400 gives -404 at meter result 0 and
	/// -600 at 1. It returns true when the combined income is not negative.
	/// </summary>
	private bool InvestSlot( MapSlot slot , int investScore , bool bStay , int income )
	{
		Vector2 buildingPos = GetBuildViewportPoint( slot );
		int oldType = slot.GetSlotType();
		int oldScoreLandRise = slot.GetSlotScoreLandRise();
		bool bSpeedup = false;
		int newType;
		int newScoreLandRise;
		int inv;
		float resultPercent = 0.0f;
		CashCrazy.GameInterface.bSlotOwner = true;
		if ( bInvestMeterUsed ) resultPercent = InvestMeter.GetResultPercent();
		if ( slot.AddScore_AFRO( investScore , bStay , out newScoreLandRise , out newType , GetSuccessResult ) ) // Invest complete
		{
			if ( oldType != newType )
			{
				if( bStay || slot.GetSlotAssumeSideEffect( newType ) >= 0 ) {
					BuildChangeSound( oldType , newType );
					slot.newBuilding_AFRO( whoNow , newType , thisTransform.parent );
                    TPBase.SoundObject.PlayOne( 26 );
                }
				bBuildChange = true;
			}
			else if ( oldType == 5 )
			{
				slot.newLightRing();
				TPBase.SoundObject.PlayOne( 25 );
				bBuildChange = true;
			}
			else if ( bStay ) TPBase.SoundObject.PlayOne( 26 );
			if ( bStay )
			{
				if ( bInvestMeterUsed ) inv = (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * Mathf.Lerp( 0.1f , 1.001f , resultPercent ) );
				else inv = (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * TPMath.RandomFloat( 0.1f , 1.001f ) );
			}
			else
			{
				if ( bInvestMeterUsed ) inv = (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * Mathf.Lerp( 0.1f , 0.501f , resultPercent ) );
				else inv = (int)( CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[oldType] * TPMath.RandomFloat( 0.1f , 0.501f ) );
			}
		}
		else
		{
			if ( oldType != newType )
			{
				if ( bStay || slot.GetSlotAssumeSideEffect( newType ) >= 0 )
				{
					slot.newBuilding_AFRO( whoNow , newType , thisTransform.parent );
					bBuildChange = true;
				}
			}
			// This loss already includes the invested amount itself, since the final - investScore
			// is part of inv.
			if ( bInvestMeterUsed ) inv = (int)( - investScore * Mathf.Lerp( 0.01f , 0.5001f , resultPercent ) ) - investScore;
			else inv = (int)( - investScore * TPMath.RandomFloat( 0.01f , 0.5001f ) ) - investScore;
			if ( bStay ) TPBase.SoundObject.PlayOne( 27 );
		}
		CashCrazy.GameInterface.Invest = investScore;
		TurnInfo.Invested += CashCrazy.GameInterface.Invest;
		slot.GetSlotScoreLandRise( out CashCrazy.GameInterface.BuildingVal, out CashCrazy.GameInterface.LandVal );
		// The slot's side effect scales an extra part of |inv|. For example, inv 300 with side
		// effect -2 and a random factor of 0.25 gives 300 - 150 = 150.
		inv += (int)( Mathf.Abs( inv ) * slot.GetSlotSideEffect() * TPMath.RandomFloat( 0.05f , 0.501f ) ); //side effect on invest
		CashCrazy.GameInterface.Bonus = inv + investScore;
		TurnInfo.Bonus += CashCrazy.GameInterface.Bonus;
		Players[whoNow].Score += inv;
		// With the meter, the cost was already animated before the meter, so this shows inv +
		// investScore here. The no-meter branches below show the combined income instead.
		if ( bInvestMeterUsed )
		{
			int tmpScore = inv + investScore;
			if ( tmpScore < 0 )
				textScoreModify[whoNow].MoveMinusToBar_AFRO( tmpScore , buildingPos );
			else
				textScoreModify[whoNow].MovePlusToBar_AFRO( tmpScore , buildingPos );
		}
		income += inv;
		CashCrazy.GameInterface.Sum = income;
		if ( income >= 0 )
		{
			bSpeedup = true;
			if ( ! bInvestMeterUsed ) textScoreModify[whoNow].MovePlusToBar_AFRO( income , buildingPos );
			if ( bStay || bBuildChange )
			{
				if ( bInvestMeterUsed && resultPercent > 0.5f ) chartInvestSuccessBig.ShowUp();
				else chartInvestSuccess.ShowUp();
			}
		}
		else
		{
			if ( ! bInvestMeterUsed ) textScoreModify[whoNow].MoveMinusToBar_AFRO( income , buildingPos );
			if ( bStay || bBuildChange )
			{
				if ( bInvestMeterUsed && resultPercent > 0.5f ) chartInvestFailureBig.ShowUp();
				else chartInvestFailure.ShowUp();
			}
		}
		textScoreBuild[whoNow].ShowUp( newScoreLandRise , ScoreBuildControl.TYPE.MINE , slot , GetBuildViewportPoint );
		ShowLandRiseChart( whoNow , slot , oldScoreLandRise , newScoreLandRise , true );
		return bSpeedup;
	}

	/// <summary>
	/// Charges the current player a fee for reaching another player's slot and pays it to the
	/// owner. The fee is the slot value divided by a per-type divisor, with separate tables for
	/// staying and passing. For example, a value of 3000 with a divisor of 10 gives 300. Staying
	/// then offers an acquisition after a short delay.
	/// </summary>
	private void PassFeeSlot( MapSlot slot , int profitWho , bool bStay )
	{
		Vector2 buildingPos = GetBuildViewportPoint( slot );
		int scoreLandRise = slot.GetSlotScoreLandRise();
		int nowType = slot.GetSlotType();
		int PassFee;
		if ( bStay ) PassFee = scoreLandRise / CashCrazy.BUILD_SCORE._STAY_FEE_DIV_ARRAY[nowType];
		else PassFee = scoreLandRise / CashCrazy.BUILD_SCORE._PASS_FEE_DIV_ARRAY[nowType];
		CashCrazy.GameInterface.Income = PassFee;
		CashCrazy.GameInterface.Cost = profitWho;
		slot.GetSlotScoreLandRise( out CashCrazy.GameInterface.BuildingVal , out CashCrazy.GameInterface.LandVal );
		CashCrazy.GameInterface.bSlotOwner = false;
		CashCrazy.GameInterface.bPassFee = true;
		CashCrazy.GameInterface.bStayFee = bStay;
		Players[profitWho].Score += PassFee;
		if ( bStay ) TurnInfo.StayFee[profitWho] += PassFee;
		else TurnInfo.PassFee[profitWho] += PassFee;
		Players[profitWho].ConfirmChangeHead( CalculateHead( Players[profitWho] ) );
		Players[whoNow].Score -= PassFee;
		textScoreModify[whoNow].MoveMinusToBar_AFRO( PassFee , buildingPos );
		textScoreBuild[profitWho].ShowUp( scoreLandRise , ScoreBuildControl.TYPE.PLAYER , slot , GetBuildViewportPoint );
		if ( bStay )
		{
			TPCode tcode = null;
			NewThread( Thread_DelayAskAcquire , ref tcode );
			tcode.DataObject = slot;
		}
	}

    /// <summary>
    /// Income to player $
    /// </summary>
    /// <returns>The slot.</returns>
    /// <param name="slot">Slot.</param>
    /// <param name="bStay">If set to <c>true</c> b stay.</param>
	private int IncomeSlot( MapSlot slot , bool bStay )
	{
		int sideEffect = slot.GetSlotSideEffect();
		int scoreLandRise = slot.GetSlotScoreLandRise();
		int baseIncome = scoreLandRise / CashCrazy.BUILD_SCORE._INCOME_DIV_ARRAY[slot.GetSlotType()];
		CashCrazy.GameInterface.SideEffect = sideEffect;
		int income;
		int cost;
		if ( sideEffect > 0 )
		{
			income = (int)( baseIncome * TPMath.RandomFloat( 0.12f , 1.001f ) );
			CashCrazy.GameInterface.Income = income;
			income += (int)( income * TPMath.RandomFloat( 0.1f , sideEffect + 0.001f ) );
			CashCrazy.GameInterface.AfterSideEffect = income;
			cost = (int)( baseIncome * TPMath.RandomFloat( 0.1f , 1.001f ) );
			CashCrazy.GameInterface.Cost = cost;
		}
		else if ( sideEffect < 0 )
		{
			income = (int)( baseIncome * TPMath.RandomFloat( 0.1f , 1.001f ) );
			CashCrazy.GameInterface.Income = income;
			cost = (int)( baseIncome * TPMath.RandomFloat( 0.12f , 1.001f ) );
			CashCrazy.GameInterface.Cost = cost;
			cost += (int)( cost * TPMath.RandomFloat( 0.1f , - sideEffect + 0.001f ) );
			CashCrazy.GameInterface.AfterSideEffect = cost;
		}
		else
		{
			income = (int)( baseIncome * TPMath.RandomFloat( 0.12f , 1.001f ) );
			CashCrazy.GameInterface.Income = income;
			cost = (int)( baseIncome * TPMath.RandomFloat( 0.1f , 1.001f ) );
			CashCrazy.GameInterface.Cost = cost;
		}
		if ( ! bStay )
		{
			income /= 2;
			cost /= 2;
			CashCrazy.GameInterface.Income /= 2;
			CashCrazy.GameInterface.Cost /= 2;
			CashCrazy.GameInterface.AfterSideEffect /= 2;
		}
		TurnInfo.Income += income;
		TurnInfo.Cost += cost;
		income -= cost;
		CashCrazy.GameInterface.Sum = income;
		CashCrazy.GameInterface.bSlotOwner = true;
		if ( income < 0 ) slot.LandFallCausedByLoss( income , bStay );
		slot.GetSlotScoreLandRise( out CashCrazy.GameInterface.BuildingVal , out CashCrazy.GameInterface.LandVal );
		Players[whoNow].Score += income;
		textScoreBuild[whoNow].ShowUp( scoreLandRise , ScoreBuildControl.TYPE.MINE , slot , GetBuildViewportPoint );
		return income;
	}
	
	
	
    /// <summary>
    /// Where the player is and handle what he should do(INVEST)
    /// </summary>
    /// <returns><c>true</c>, if pass score was sloted, <c>false</c> otherwise.</returns>
    /// <param name="bInTargetSlot">If set to <c>true</c> b in target slot.</param>
	private bool SlotPassScore( bool bInTargetSlot )
	{
		// Settles the current slot for the current player. Event and public slots do nothing.
		// Stopping on an own slot collects income and opens the invest offer after a delay,
		// returning early. Passing an own slot collects income and then sells down one type when
		// short of money, or invests a small random amount otherwise. Another player's slot
		// charges a fee. Only the passing investment can return true.
		MapSlot slot = Slots[Players[whoNow].CurrentSlotNumber];
		int oldW , oldT;
		bool result = false;
		slot.GetSlotWhoType( out oldW , out oldT );
		CashCrazy.GameInterface.ResetInfo_AFRO();
		if ( oldT == CashCrazy.BUILD_TYPE.EVENT || oldT == CashCrazy.BUILD_TYPE.PUBLIC ) return false;
		else if ( oldW == whoNow ) // Your building
		{
			CashCrazy.GameInterface.bPassFee = false;
			int income = IncomeSlot( slot , bInTargetSlot );
			if ( bInTargetSlot )
			{
				
				Vector2 buildingPos = GetBuildViewportPoint( slot );
				TPCode tcode = null;
				NewThread( Thread_DelayAskInvest , ref tcode );
				tcode.DataObject = slot;
				if ( income >= 0 ) textScoreModify[whoNow].MovePlusToBar_AFRO( income , buildingPos );
				else textScoreModify[whoNow].MoveMinusToBar_AFRO( income , buildingPos );	
				return result;
			}
			else
			{
				if ( IsPlayerScoreLack( whoNow ) )
				{
					if ( DeductSlot( slot , slot.GetSlotType() - 1 , bInTargetSlot , income ) )
						TPBase.SoundObject.PlayOne( 27 );
				}
				else
				{
					// Next excludes its upper bound, so a table value of 2100 gives a random
					// investment from 0 to 100.
					int i = CashCrazy.random.Next( 0 , CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[slot.GetCouldBeType()] / 21 + 1 );
				
					if ( InvestSlot( slot , i , bInTargetSlot , income ) )
						result = true;
				}
			}
		}
		else PassFeeSlot( slot , oldW , bInTargetSlot ); //Pass others' building
		CashCrazy.GameInterface.ConfirmChangeHead( Players[whoNow].ConfirmChangeHead( CalculateHead( Players[whoNow] ) ) );
		return result;
	}

	/// <summary>
	/// The same or a higher type plays the upgrade sound; a lower type plays the downgrade sound.
	/// </summary>
	private void BuildChangeSound( int oldt , int newt )
	{
		if ( oldt <= newt )
			TPBase.SoundObject.PlayOne( 23 );
		else
			TPBase.SoundObject.PlayOne( 24 );
	}
	
	
	
	
	/// <summary>
	/// Confirms the score.
	/// </summary>
	/// <param name="who">Who.</param>
	public override void ConfirmScore( int who )
	{
		// Confirms every slot from the player's confirmed position up to and including the target.
		// The stop value is GetSlotNumber(target + 1), so the target slot is included.
		for ( int i = Players[who].oldCurrentSlotNumber , te = GetSlotNumber( Players[who].TargetSlotNumber + 1 ) ; i != te ; i = GetSlotNumber( i + 1 ) )
		{
			Slots[i].ConfirmAll();
		}
		Players[who].ConfirmData();
	}
	
	/// <summary>
	/// Saves the confirmed values (the old* fields), not the live ones, so a continued game resumes
	/// from the last confirmed state. FinalCount is stored as 0 when no countdown is running, which
	/// is what Thread_GameRound checks for.
	/// </summary>
	public override void RecordScore()
	{
		ScoreVault vault = CashCrazy.ScoreVault;
		vault.bGameStill = bGameStill;
		vault.FinalPreCount = FinalPreCount;
		vault.CornerBonus = CornerBonus;
		vault.BuildRate = CashCrazy.BUILD_SCORE.GetRate();
		if ( bFinalCountDown )
			vault.FinalCount = FinalCount;
		else
			vault.FinalCount = 0;
		vault.WhoNow = saveWhoNow;
		for ( int i = 0 ; i < CashCrazy.PLAYER_LENGTH ; i ++ )
		{
			vault.Head[i] = Players[i].oldHead;
			vault.Rank[i] = Players[i].Rank;
			vault.Score[i] = Players[i].oldScore;
			vault.SlotNumber[i] = Players[i].oldCurrentSlotNumber;
		}
		for ( int i = 0 ; i < SLOT_LENGTH ; i ++ )
		{
			vault.SlotOwner[i] = Slots[i].oldOwner;
			vault.SlotBuild[i] = Slots[i].oldType;
			vault.SlotScore[i] = Slots[i].oldScore;
			vault.SlotLandRise[i] = Slots[i].oldLandRise;
			vault.LastSlotScore[i] = Slots[i].oldLastScore;
		}
	}
	
    
	/// <summary>
	/// Swaps the dial board's material to the reverse one; SetDiceBoardNormal puts back the
	/// material cached in TPObjectAwake.
	/// </summary>
	public void SetDiceBoardReverse()
    {
        DiceBoard.renderer.material = DiceBoardMaterialReverse;
    }
	
	public void SetDiceBoardNormal()
	{
		DiceBoard.renderer.material = DiceBoardMaterial;
	}

	/// <summary>
	/// Slots must exist before InitGame fills them. A continued game restores the round flags,
	/// corner bonus and build rate from the vault. A new game starts with no warning (-1), a corner
	/// bonus of 555 and a build rate of 1.0. The round coroutine starts with a one-second wait.
	/// </summary>
	void Start()
	{
		TPScreenBase.GUISkin( skin );
		TurnInfo = new OneTurnInfo();
        Slots = new MapSlot[SLOT_LENGTH];
		if ( CashCrazy.bContinue )
		{
			bGameStill = CashCrazy.ScoreVault.bGameStill;
			FinalPreCount = CashCrazy.ScoreVault.FinalPreCount;
			CornerBonus = CashCrazy.ScoreVault.CornerBonus;
			CashCrazy.BUILD_SCORE.ResetRateTo( CashCrazy.ScoreVault.BuildRate );
		}
		else
		{
			bGameStill = true;
			FinalPreCount = -1;
			CornerBonus = 555;
			CashCrazy.BUILD_SCORE.ResetRateTo( 1.0f );
		}
		InitGame();
		NewThread( Thread_GameRound );
		TPBase.MusicObject.Play( 1 , true );
		CashCrazy.helpMode = 0;
		BoardMode = -1;
		
	}

	
	
	/// <summary>
	/// Closes a loaded banner after about 10 seconds. While a tutorial is shown, all board input is
	/// ignored. Touches act only when Time.timeScale is exactly 1, so the pause from AndroidBack
	/// also blocks them. Releasing a touch over a held button resets it.
	/// </summary>
	void Update () 
	{
		if (CashCrazy.Bannerloaded) 
		{
			timeElapsed += Time.deltaTime;
			if (timeElapsed > 10.0f) 
			{
				Debug.Log ("Close BANNER");
				Muneris.CloseAds ();
				CashCrazy.Bannerloaded = false;
				timeElapsed = 0;
			}
		}
		
		if ( CashCrazy.HelpControl.bShowTutorial ) return;
		switch ( BoardMode )
		{
		case 0:
			if ( CheckTouch() )
			{ // The board will check if you choose "invest"   "speedup"  "invest up" "invest low"
				buttonPressed = InvestBoard.WhichButtonPressed( TouchPos );
				if ( CheckTouchClick() && Time.timeScale == 1.0f )
				{
                    switch (buttonPressed)
                    {
                        // Invest button: hides the board first, so BoardMode changes cleanly, then
                        // either opens the human meter (mode 4) or settles the investment at once.
                        case 0://投注
                            InvestBoard.AllButtonUp();
                            ShowBoard(-1);
                            if (IsInvestMeterNeed(Slots[Players[whoNow].CurrentSlotNumber]))
                            {
                                ShowInvestScoreBeforeMeter(Slots[Players[whoNow].CurrentSlotNumber], investChange);
                                ShowBoard(4);
                                bInvestMeterUsed = true;
                            }
                            else
                            {
                                Invest(Slots[Players[whoNow].CurrentSlotNumber]);
                            }
                            TPBase.SoundObject.Play(3);
                            break;
                        // Speed-up button: settles the own slot as a passing visit and shows
                        // success or failure from SlotPassScore's result.
                        case 1://加速
                            if (SlotPassScore(false))
                            {
                                chartInvestSuccess.ShowUp();
                            }
                            else
                            {
                                chartInvestFailure.ShowUp();
                            }

                            TPBase.SoundObject.PlayOne(5);
                            InvestBoard.AllButtonUp();
                            ShowBoard(-1);
                            TPBase.SoundObject.Play(1);
                            break;
                        // After each step, the + and - button colours are rechecked so they show
                        // whether a further step is possible.
                        case 2://加注
                            ChangeInvestNumber(1);
                            if (!CheckInvestChangeButton(1))
                                InvestBoard.SetButtonEnableColor(2, false);
                            if (CheckInvestChangeButton(-1))
                                InvestBoard.SetButtonEnableColor(3, true);

                            TPBase.SoundObject.Play(3);
                            break;
                        case 3://減資
                            ChangeInvestNumber(-1);
                            if (!CheckInvestChangeButton(-1))
                                InvestBoard.SetButtonEnableColor(3, false);
                            if (CheckInvestChangeButton(1))
                                InvestBoard.SetButtonEnableColor(2, true);

                            TPBase.SoundObject.Play(1);
                            if (CashCrazy.bTutorial && CashCrazy.HelpControl[18] && investChange < 0)
                                CashCrazy.HelpControl.ShowTutorial(18);
                            break;
                    }
                }
			}
			else if ( buttonPressed >= 0 )
			{
				buttonPressed = -1;
				InvestBoard.AllButtonUp();
			}
			break;
		case 1:
			if ( CheckTouch() )
			{
				buttonPressed = AcquireBoard.WhichButtonPressed( TouchPos );
				if ( CheckTouchClick() && Time.timeScale == 1.0f )
				{
					switch ( buttonPressed )
					{
					// Buying hides the board, which clears bWaitInvest, and AskInvestAfterAcquire
					// then sets it again for the follow-up investment offer.
					case 0:
						Acquire( Slots[Players[whoNow].CurrentSlotNumber] );
						AcquireBoard.AllButtonUp();
						ShowBoard( -1 );
						TPBase.SoundObject.Play( 3 );
						AskInvestAfterAcquire();
						break;
					case 1:
						AcquireBoard.AllButtonUp();
						ShowBoard( -1 );
						TPBase.SoundObject.Play( 1 );
						break;
					}
				}
			}
			else if ( buttonPressed >= 0 )
			{
				buttonPressed = -1;
				AcquireBoard.AllButtonUp();
			}
			break;
		case 4:
			if ( CheckTouch() )
			{
				buttonPressed = InvestMeter.WhichButtonPressed( TouchPos );
				// Stops the needle only while it is moving. The hide-and-invest step then follows
				// after a short delay.
				if ( InvestMeter.bMoving && Time.timeScale == 1.0f )
				{
					switch ( buttonPressed )
					{
					case 0:
						InvestMeter.StopNeedle();
						TPBase.SoundObject.Play( 3 );
						NewThread( Thread_HideInvestMeter );
						break;
						
					}
				}
			}
			else if ( buttonPressed >= 0 )
			{
				buttonPressed = -1;
				InvestMeter.AllButtonUp();
			}
			break;
		}
        if (Input.GetKeyDown("escape"))
        {
            AndroidBack();
        }
    }

    /// <summary>
    /// 一写安卓返回的功能
    /// </summary>
    private void AndroidBack()
    {
        // Toggles between paused (timeScale 0) and normal speed. Any non-zero scale counts as
        // running and gets paused.
        TPBase.SoundObject.Play(3);
        if (Time.timeScale != 0.0f)
        {
            Debug.Log("TimeScale 0.0");
            Time.timeScale = 0.0f;
        }
        else
        {
            Debug.Log("TimeScale 1.0");
            Time.timeScale = 1.0f;
        }

        Dice.GUIChanged();
    }
	
	
	/// <summary>
	/// Called once a frame: the time adds up across calls, so the banner closes after five seconds
	/// of game time.
	/// </summary>
	static float disappearTime;
	/// <summary>
	/// Once the total reaches 5, each further call requests CloseAds again.
	/// </summary>
	public static void CloseBannerAd()
	{
		Debug.Log ("Close Banner");
		if (disappearTime < 5.0f) 
		{
			disappearTime += Time.deltaTime;
		}
		else
		{
			Muneris.CloseAds();
		}
	}

	/// <summary>
	/// Unity calls this both when the app pauses and when it resumes, and both set timeScale to 0.
	/// Play therefore stays frozen until AndroidBack sets it back to 1.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log ("Application pause");
		Time.timeScale = 0;
	}
}

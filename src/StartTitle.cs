/*
 * Runs the title screen. Start registers the ads, resets shared game state to a neutral menu
 * state, and sets up two display buildings and the music. OnGUI then draws the menu on each GUI
 * pass. The static MenuLayer, which the buttons switch, decides which buttons appear, but a zero
 * Time.timeScale or an open yes/no dialog replaces the menu with a window. OnGUI also closes the
 * banner ad on a timer and paints the spare screen areas black for a limited number of passes.
 */
using UnityEngine;

public class StartTitle : TPObject
{
	/// <summary>
	/// These are the values of MenuLayer, and each one picks the set of four buttons that OnGUI
	/// draws.
	/// </summary>
	private const int MAIN_MENU	  = 0;
	private const int PLAY_MENU	  = 1;
	private const int ABOUT_MENU  = 2;

	public GUISkin	  funSkin;
	public GUISkin	  optionSkin;
	public GameObject House;
	public GameObject Restaurant;

	public static int	MenuLayer;
	public static bool	Bannerload;

	private float		timeElapsed;

	/// <summary>
	/// Counts the OnGUI passes that still paint the spare rectangles black. It drops once per call,
	/// not once per frame, so ten passes can fit in fewer than ten frames.
	/// </summary>
	int SpareClearCount = 10;

	public GameObject	MunerisObj;

	public static void CloseBannerAd() {
	}
	void	Start () {
		MunerisObj.SetActiveRecursively(true);

		Muneris.LoadAds("ads", new Ad_Delegate(), Muneris.AdAlignment.TOP_LEFT);
		Muneris.LoadTakeover("featured", new Takeover_Delegate());

		timeElapsed = 0f;

		TPScreenBase.CameraAdjust( Camera.mainCamera );
		TPScreenBase.GUISkin( funSkin );
		TPScreenBase.GUISkin( optionSkin );

		MenuLayer = MAIN_MENU;

		if ( null != CashCrazy.Map ) {
			CashCrazy.Map.DieAll();
		}

		CashCrazy.BuildMaterial.SetBuild( House.transform, 2, 0 );
		CashCrazy.BuildMaterial.SetBuild( Restaurant.transform, 3, 2 );

		CashCrazy.LoadGameSetting();

		TPBase.MusicObject.Play( 2, true );

		// While GameMode is -1, it is not 0, so the Tutorial indexer reads the items_BALD table.
		CashCrazy.ScoreVault.GameMode = -1;
		CashCrazy.helpMode = -1;
		CashCrazy.bNewGameStarted = false;

		TPScreenBase.Initialize( true );
		TPScreenBase.PixelInset( guiTexture );
		// Called last in Start, after screen setup; the play menu later reads CashCrazy.bContinue
		// to decide whether to offer Continue.
		CashCrazy.CheckContinue();
	}

	void	OnGUI() {

		// The banner is closed after more than 10 seconds; OnGUI can run several times per frame,
		// so the frame time counts once, at the repaint.
		if ( CashCrazy.Bannerloaded ) {
			if ( Event.current.type == EventType.Repaint ) timeElapsed += Time.deltaTime;

			if (timeElapsed > 10f) {
				Debug.Log("Close BANNER");

				Muneris.CloseAds();
				CashCrazy.Bannerloaded = false;
				timeElapsed = 0f;
			}
		}

		// Until bSpareCleared is set, black boxes are drawn over the spare rectangles at depth
		// -10. After ten qualifying passes the flag is set and this block no longer runs.
		if ( TPScreenBase.bInitialized && ( true != TPScreenBase.bSpareCleared ) && ( 0 < SpareClearCount ) ) {
			GUI.skin = optionSkin;
			GUI.depth = -10;
			GUI.color = Color.black;
			GUI.Box( TPScreenBase.SpareRect0, "" );
			GUI.Box( TPScreenBase.SpareRect1, "");
			GUI.depth = 0;
			GUI.color = Color.white;

			--SpareClearCount;

			if ( 0 >= SpareClearCount ) TPScreenBase.bSpareCleared = true;
		}

		// The flag is false on the very first OnGUI call, and that call only sets it and draws no
		// menu, so the menus appear from the next pass on.
		if (CashCrazy.bNotFirstInstall) {
			// A zero Time.timeScale also serves as the signal that options are open. The Options
			// button below sets it, and the options window then takes priority over the yes/no
			// window and the menus.
			if (0f == Time.timeScale) {
				GUI.skin = optionSkin;

				CashCrazy.bMenuOption	= true;

				if(CashCrazy.bHelpWindowOpen == false && CashCrazy.bReportPause == false)
					CashCrazy.optionWindow = GUI.Window( 0, TPScreenBase.Rect( CashCrazy.oOptionWindow ), CashCrazy.OptionWindowCall, "", "option" );
			} else if ( CashCrazy.bYesNoWindowOpen ) {
				GUI.skin = optionSkin;

				CashCrazy.yesNoWindow = GUI.Window( 1, TPScreenBase.Rect( CashCrazy.oYesNoWindow ), CashCrazy.YesNoWindowCall, "", "yesno_back" );
			} else {
				GUI.skin = funSkin;

				CashCrazy.bMenuOption	= false;

				switch ( MenuLayer ) {
				case MAIN_MENU:
					// Every button sits at x 20 with size 173 by 46, in rows at y 110, 160, 210
					// and 260, which leaves a 4-unit gap between rows.
					if ( GUI.Button( TPScreenBase.Rect( 20f, 110f, 173f, 46f ), 	"", "play" ) ) {
						TPBase.SoundObject.Play( 4 );
						MenuLayer = PLAY_MENU;
					}
					if ( GUI.Button( TPScreenBase.Rect( 20f, 160f, 173f, 46f ), 	"", "Options") ) {
						TPBase.SoundObject.Play( 4 );
						Time.timeScale	= 0f;
					}
					if ( GUI.Button( TPScreenBase.Rect( 20f, 210f, 173f, 46f ),		"", "about" ) ) {
						TPBase.SoundObject.Play( 4 );
						MenuLayer = ABOUT_MENU;
					}
					if ( GUI.Button( TPScreenBase.Rect( 20f, 260f, 173f, 46f ), 	"", "quit" ) ) {
						TPBase.SoundObject.Play( 4 );
						CashCrazy.AskGameExit();
					}
					break;
				
				case PLAY_MENU:
					if ( GUI.Button( TPScreenBase.Rect( 20f, 110f, 173f, 46f ),		"", "newgame" ) ) {
						CashCrazy.bContinue			= false;
						TPBase.SoundObject.Play( 4 );
						CashCrazy.bNewGameStarted	= true;
						CashCrazy.NewGameOrHelp();
						Muneris.LogEvent("New Game selected");
						// The return ends this pass, so no further buttons of the old menu are
						// drawn or clicked once the game starts.
						return;
					}		

					// When Continue is hidden its row stays empty, and the rating and back buttons
					// keep their positions.
					if( CashCrazy.bContinue)
					{
						if ( GUI.Button( TPScreenBase.Rect( 20f, 160f, 173f, 46f ),			"", "Continue" ) ) {
							TPBase.SoundObject.Play( 4 );
							CashCrazy.ContinueLevel();
							Muneris.LogEvent("Continue game selected");
							return;
						}
					}

					if(GUI.Button ( TPScreenBase.Rect( 20f, 210f, 173f, 46f ),	"", "rating"))
					{
						TPBase.SoundObject.Play( 4 );
						CashCrazy.AskVisitAppStoreRating();
					}

					if ( GUI.Button( TPScreenBase.Rect( 20f, 260f, 173f, 46f ),			"", "back" ) ) {
						TPBase.SoundObject.Play( 4 );
						MenuLayer			= MAIN_MENU;
					}
					break;

				case ABOUT_MENU:
					if ( GUI.Button( TPScreenBase.Rect( 20f, 110f, 173f, 46f ),		"", "moregames" ) ) {
						TPBase.SoundObject.Play( 4 );
						CashCrazy.AskVisitAppStoreMoreGames();
					}
					if ( GUI.Button( TPScreenBase.Rect( 20f, 160f, 173f, 46f ),		"", "policy" ) ) {
						TPBase.SoundObject.Play( 4 );
						CashCrazy.AskVisitPrivacyPolicy();
					}
					if ( GUI.Button( TPScreenBase.Rect( 20f, 210f, 173f, 46f ),		"", "support" ) ){
						Muneris.ShowCustomerSupport();
					}
					if ( GUI.Button( TPScreenBase.Rect( 20f, 260f, 173f, 46f ),		"", "back" ) ) {
						TPBase.SoundObject.Play( 4 );
						MenuLayer			= MAIN_MENU;
					}
					break;
				}
			}
		} else CashCrazy.bNotFirstInstall = true;
	}
}

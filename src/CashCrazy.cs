/*
 * Central static hub for the game's constants and shared runtime state. Its nested classes hold
 * building prefab paths, type ids, scores and bit masks, all indexed in the same 0..5 building
 * order. The outer class keeps player setup, play speed, window state and scene references that
 * other code reads and writes. It also saves and loads settings and an in-progress game through
 * PlayerPrefs, under key names that the save and load methods must keep matching. Its IMGUI option
 * and yes/no windows share one callback slot, OnYesAnswerCall, plus a prompt string that each Ask
 * method sets before opening the dialog.
 */
using UnityEngine;

public static class CashCrazy
{
	public const int PLAYER_LENGTH = 3;

	public static class PLAYER
	{
		public const int GREEN = 0;
		public const int BLUE = 1;
		public const int RED = 2;
		/// <summary>
		/// Lies outside the 0..2 player index range, so it can never be mistaken for a real player
		/// slot.
		/// </summary>
		public const int NOBODY = 15;

		public const int AFRO_INIT_SCORE = 5000;

		public const string ANIM_JUMP = "jump";
		public const string ANIM_IDLE = "idle";

		public static string[] _NAME_ARRAY = {"Mad Marcy", "Sandra Snob", "Mucho Lucho"};
	}

	public static class BUILD
	{
		public const string GRASSLAND = "Prefabs/_Buildings/build_Empty";
		public const string CARPARK = "Prefabs/_Buildings/build_carpark";
		public const string HOUSE = "Prefabs/_Buildings/build_House";
		public const string RESTAURANT = "Prefabs/_Buildings/build_Restaurant";
		public const string OFFICE = "Prefabs/_Buildings/build_Office";
		public const string DEPARTMENT = "Prefabs/_Buildings/build_Department";
		public const string DEPARTMENT_BALLONS = "Prefabs/_Buildings/build_Department_Ballons";
		
		/// <summary>
		/// Index 5 uses DEPARTMENT here, while BUILD_CONTROL._MAP_ARRAY uses the DEPARTMENT_BALLONS
		/// prefab at the same index.
		/// </summary>
		public static string[] _MENU_ARRAY = {
			GRASSLAND, CARPARK, HOUSE, RESTAURANT, OFFICE, DEPARTMENT
		};
	}

	public static class BUILD_TYPE
	{
		public const int GRASSLAND = 0;
		public const int CARPARK = 1;
		public const int HOUSE = 2;
		public const int RESTAURANT = 3;
		public const int OFFICE = 4;
		public const int DEPARTMENT = 5;

		/// <summary>
		/// EVENT and PUBLIC lie outside 0..5, so they must not be used to index the per-building
		/// arrays, which hold six entries each.
		/// </summary>
		public const int EVENT = 14;
		public const int PUBLIC = 15;

		public static int[] _ARRAY = {
			GRASSLAND, CARPARK, HOUSE, RESTAURANT, OFFICE, DEPARTMENT
		};
	}

	public static class BUILD_CONTROL
	{
		public const string GRASSLAND = "Prefabs/_Buildings/Build_Control_Empty";
		public const string CARPARK = "Prefabs/_Buildings/Build_Control_carpark";
		public const string HOUSE = "Prefabs/_Buildings/Build_Control_House";
		public const string RESTAURANT = "Prefabs/_Buildings/Build_Control_Restaurant";
		public const string OFFICE = "Prefabs/_Buildings/Build_Control_Office";
		public const string DEPARTMENT_BALLONS = "Prefabs/_Buildings/Build_Control_Department_Ballons";

		public static string[] _MAP_ARRAY = {
			GRASSLAND, CARPARK, HOUSE, RESTAURANT, OFFICE, DEPARTMENT_BALLONS
		};
	}

	public static class BUILD_SCORE
	{
		/// <summary>
		/// Each value from HOUSE on is the sum of the two before it, for example 210 + 340 = 550
		/// and 890 + 1440 = 2330.
		/// </summary>
		public const int GRASSLAND = 210;
		public const int CARPARK = 340;
		public const int HOUSE = 550;
		public const int RESTAURANT = 890;
		public const int OFFICE = 1440;
		public const int DEPARTMENT = 2330;

		public const int INIT_CORNER_BONUS = 555;
		public const int CORNER_BONUS_ADD = 111;

		public const float DEDUCT_MUL = 0.6666f;
		public const float DEDUCT_LANDRISE_MUL = 0.25f;

		public const float INIT_BUILD_RATE = 1f;

		public const float STAY_LANDLOSS_MIN_MUL = 0.125f;
		public const float STAY_LANDLOSS_MAX_MUL = 0.25f;

		public const float STAY_LANDRISE_MIN_MUL = 0.25f;
		public const float STAY_LANDRISE_MAX_MUL = 0.5f;

		public const float PASS_LANDLOSS_MIN_MUL = 0.0625f;		// 0.125f * 0.5f
		public const float PASS_LANDLOSS_MAX_MUL = 0.125f;		// 0.25f * 0.5f

		public const float PASS_LANDRISE_MIN_MUL = 0.125f;		// 0.25f * 0.5f
		public const float PASS_LANDRISE_MAX_MUL = 0.25f;		// 0.5f * 0.5f

		public const int PASS_INVEST_DIV = 21;
		public const int PASS_INCOME_DIV = 2;

		public static CashArray _ARRAY = new CashArray(new int[]{
			GRASSLAND, CARPARK, HOUSE, RESTAURANT, OFFICE, DEPARTMENT
		});

		/// <summary>
		/// Like the other per-building tables here, entry i belongs to BUILD_TYPE value i, so
		/// RESTAURANT (3) uses divisor 3 and DEPARTMENT (5) uses 2.
		/// </summary>
		public static int[] _INCOME_DIV_ARRAY = {
			5, 5, 5, 3, 3, 2
		};

		public static int[] _STAY_FEE_DIV_ARRAY = {
			7, 7, 7, 4, 4, 4
		};

		public static CashArray _STAY_INVEST_ARRAY = new CashArray(new int[]{
			130, 210, 340,
			550, 890, 2500
		});

		public static int[] _PASS_FEE_DIV_ARRAY = {
			12, 12, 12, 7, 7, 7
		};
		
		/// <summary>
		/// Both CashArray tables are reset together so that they share one rate; GetRate reads only
		/// _ARRAY and relies on this pairing.
		/// </summary>
		public static void ResetRateTo(float newRate){
			_ARRAY.ResetRateTo(newRate);
			_STAY_INVEST_ARRAY.ResetRateTo(newRate);
		}
		
		public static void RateUp(float step){
			_ARRAY.RateUp(step);
			_STAY_INVEST_ARRAY.RateUp(step);
		}
		
		public static float GetRate(){
			return _ARRAY.GetRate();
		}
	}
	
	public static class BUILD_RESTRAIN
	{
		/// <summary>
		/// CARPARK through DEPARTMENT are single bits 1, 2, 4, 8 and 16, and GRASSLAND is all five
		/// of them ORed together (31).
		/// </summary>
		public const int GRASSLAND = 31;
		public const int CARPARK = 1;
		public const int HOUSE = 2;
		public const int RESTAURANT = 4;
		public const int OFFICE = 8;
		public const int DEPARTMENT = 16;
		public static int[] _ARRAY = {
			GRASSLAND, CARPARK, HOUSE, RESTAURANT, OFFICE, DEPARTMENT
		};
		/// <summary>
		/// Each entry combines two of the bit flags, for example index 1 (CARPARK) gives 4 + 8 =
		/// 12, the RESTAURANT and OFFICE bits.
		/// </summary>
		public static int[] _AND_ARRAY = {
			GRASSLAND, RESTAURANT+OFFICE, RESTAURANT+DEPARTMENT,
			CARPARK+HOUSE, CARPARK+DEPARTMENT, HOUSE+OFFICE
		};
		/// <summary>
		/// Holds the negated building index, from 0 for GRASSLAND down to -5 for DEPARTMENT.
		/// </summary>
		public static int[] _GRASSLAND_ARRAY = {
			0, -1, -2, -3, -4, -5
		};

	}

	public static class BUILD_NAME
	{
		public const string GRASSLAND = "GRASS LAND";
		public const string CARPARK = "PARKING LOT";
		public const string HOUSE = "RESIDENCE";
		public const string RESTAURANT = "RESTAURANT";
		public const string OFFICE = "OFFICE";
		public const string DEPARTMENT = "SUPER MALL";

		public static string[] _ARRAY = {
			GRASSLAND, CARPARK, HOUSE, RESTAURANT, OFFICE, DEPARTMENT
		};
	}

	public static class INTERFACE
	{
		private const string _BasePath = "Prefabs/_Interfaces/";
		public const string PLAYER = _BasePath+"iCharacter_interface";
		public const string INFOMENU = _BasePath+"InfoBoard_new";
	}

	public static class LAYER
	{
		public const int MENU3D = 10;
		public const int INTERFACE3D = 11;
	}
	
	public delegate void YesAnswerCall();

	public static float GetTimeScale(){
		// PlaySpeed[1] serves as the reference speed, so selection 0 gives 1.75 / 1.25 = 1.4,
		// selection 1 gives 1.0 and selection 2 gives about 0.78. PlaySpeedSelected must stay
		// within 0..2 or the array lookup throws.
		return PlaySpeed[1]/PlaySpeed[PlaySpeedSelected];
	}

	public static void LoadNextLevel(string level){
		// The target name is stored before the Loading scene is requested, so it is already set
		// when that scene starts.
		TPBase.NextLevelName = level;
		Application.LoadLevel("Loading");
	}

	public static void SaveGameSetting(){
		// Booleans are stored as 0/1 ints; LoadGameSetting reads the same key names and treats any
		// nonzero value as true.
		PlayerPrefs.SetInt("bTutorial", bTutorial ? 1 : 0);
		PlayerPrefs.SetInt("bReport", bReport ? 1 : 0);
		PlayerPrefs.SetInt("bFlipScreen", bFlipScreen ? 1 : 0);
		PlayerPrefs.SetInt("bNotFisrtGame", bNotFirstGame ? 1 : 0);
		PlayerPrefs.SetInt("bNotFisrtInstall", bNotFirstInstall ? 1 : 0);
		PlayerPrefs.SetInt("PlaySpeed", PlaySpeedSelected);
		PlayerPrefs.SetFloat("SoundVolume", TPBase.SoundVolume);
		PlayerPrefs.SetFloat("MusicVolume", TPBase.MusicVolume);
	}

	public static void LoadGameSetting(){
		// With no stored value, tutorial and report default to on, and flip, first-game and
		// first-install default to off.
		bTutorial = PlayerPrefs.GetInt("bTutorial", 1) == 0 ? false : true;
		bReport = PlayerPrefs.GetInt("bReport", 1) == 0 ? false : true;
		bFlipScreen = PlayerPrefs.GetInt("bFlipScreen", 0) == 0 ? false : true;
		bNotFirstGame = PlayerPrefs.GetInt("bNotFisrtGame", 0) == 0 ? false : true;
		bNotFirstInstall = PlayerPrefs.GetInt("bNotFisrtInstall", 0) == 0 ? false : true;
		// Missing keys fall back to the current in-memory values, so defaults come from the field
		// initializers.
		PlaySpeedSelected = PlayerPrefs.GetInt("PlaySpeed", PlaySpeedSelected);
		TPBase.SoundVolume = PlayerPrefs.GetFloat("SoundVolume", TPBase.SoundVolume);
		TPBase.MusicVolume = PlayerPrefs.GetFloat("MusicVolume", TPBase.MusicVolume);
	}

	public static void ResetSaveGameData(){
		// Only clears the IsPlaying flag, which makes CheckContinue and LoadGameData refuse the
		// save while its other keys stay stored.
		PlayerPrefs.SetInt("IsPlaying", 0);
	}

	public static string[] PlayerName = {CashCrazy.PLAYER._NAME_ARRAY[0], CashCrazy.PLAYER._NAME_ARRAY[1], CashCrazy.PLAYER._NAME_ARRAY[2]};
	/// <summary>
	/// Index 1 is the only human by default; LoadGameData overwrites all three entries.
	/// </summary>
	public static bool[] PlayerIsHuman = {false, true, false};
	public static int[] PlayerIndustry = new int[PLAYER_LENGTH];
	public static float[] PlaySpeed = {1.25f, 1.75f, 2.25f};
	public static int PlaySpeedSelected = 0;

	public static void SaveGameData(){
		Debug.Log("----------- Saving Game Data -----------");
		// Without a live Map there is nothing to record, so nothing is written.
		if(Map == null){
			Debug.Log("## Game is not playing ##");
			return;
		}
		// The loaders reject any save whose Version is below 273, so this value and their check
		// must move together.
		ScoreVault.Version = 273;
		PlayerPrefs.SetInt("Version", ScoreVault.Version);
		PlayerPrefs.SetInt("IsPlaying", 1);

		// Runs before any ScoreVault field is written to PlayerPrefs.
		Map.RecordScore();
		PlayerPrefs.SetInt("IsGameStill", ScoreVault.bGameStill ? 1 : 0);
		PlayerPrefs.SetInt("GameMode", ScoreVault.GameMode);

		// These three keys are written only in mode 0, and LoadGameData reads them only under the
		// same condition.
		if(ScoreVault.GameMode == 0){
			PlayerPrefs.SetInt("FinalPreCount", ScoreVault.FinalPreCount);
			PlayerPrefs.SetInt("CornerBonus", ScoreVault.CornerBonus);
			PlayerPrefs.SetFloat("BuildRate", ScoreVault.BuildRate);
		}
		PlayerPrefs.SetInt("FinalCount", ScoreVault.FinalCount);
		PlayerPrefs.SetInt("WhoNow", ScoreVault.WhoNow);
		Debug.Log("## WhoNow ## :" + ScoreVault.WhoNow);

		string str;
		for(int i=0; i<PLAYER_LENGTH; ++i){
			PlayerPrefs.SetString("PlayerName" + i, PlayerName[i]);
			PlayerPrefs.SetInt("IsPlayerHuman" + i, PlayerIsHuman[i] ? 1 : 0);
			PlayerPrefs.SetInt("PlayerIndustry" + i, PlayerIndustry[i]);
		}

		// Each array is flattened with TPData.IntArrayToString and rebuilt on load with
		// TPData.StringToIntArray under the same key.
		str = TPData.IntArrayToString(ScoreVault.Score);
		PlayerPrefs.SetString("Score", str);
		Debug.Log("## Score ## :" + str);
		str = TPData.IntArrayToString(ScoreVault.Head);
		PlayerPrefs.SetString("Head", str);
		Debug.Log("## Head ## :" + str);
		str = TPData.IntArrayToString(ScoreVault.Rank);
		PlayerPrefs.SetString("Rank", str);
		Debug.Log("## Rank ## :" + str);
		str = TPData.IntArrayToString(ScoreVault.SlotNumber);
		PlayerPrefs.SetString("SlotNumber", str);
		Debug.Log("## SlotNumber ## :" + str);
		str = TPData.IntArrayToString(ScoreVault.SlotOwner);
		PlayerPrefs.SetString("SlotOwner", str);
		Debug.Log("## SlotOwner ## :" + str);
		str = TPData.IntArrayToString(ScoreVault.SlotBuild);
		PlayerPrefs.SetString("SlotBuild", str);
		Debug.Log("## SlotBuild ## :" + str);
		str = TPData.IntArrayToString(ScoreVault.SlotScore);
		PlayerPrefs.SetString("SlotScore", str);
		Debug.Log("## SlotScore ## :" + str);
		str = TPData.IntArrayToString(ScoreVault.LastSlotScore);
		PlayerPrefs.SetString("LastSlotScore", str);
		Debug.Log("## LastSlotScore ## :" + str);

		if(ScoreVault.GameMode == 0){
			str = TPData.IntArrayToString(ScoreVault.SlotLandRise);
			PlayerPrefs.SetString("SlotLandRise", str);
			Debug.Log("## SlotLandRise ## :" + str);
		}
	}

	public static bool Bannerloaded = false;

	public static ScoreVault ScoreVault = new ScoreVault();

	public static void CheckContinue()
	{
		ScoreVault.Version = PlayerPrefs.GetInt("Version", 0);
		int isPlaying = PlayerPrefs.GetInt("IsPlaying", 0);
		
		// Uses the same acceptance test as LoadGameData, but only sets bContinue and reads no game
		// data.
		if(isPlaying == 0 || ScoreVault.Version < 273){
			Debug.Log("## No Game could be loaded ##");
			bContinue = false;
			return;	// No game could be loaded
		}
		
		bContinue = true;
	}
	
	public static void LoadGameData(){
		Debug.Log("----------- Loading Game Data -----------");

		ScoreVault.Version = PlayerPrefs.GetInt("Version", 0);
		int isPlaying = PlayerPrefs.GetInt("IsPlaying", 0);
		
		if(isPlaying == 0 || ScoreVault.Version < 273){
			Debug.Log("## No Game could be loaded ##");
			bContinue = false;
			return;	// No game could be loaded
		}

		isPlaying = PlayerPrefs.GetInt("IsGameStill", 0);
		ScoreVault.bGameStill = (isPlaying == 0 ? false : true);
		ScoreVault.GameMode = PlayerPrefs.GetInt("GameMode", 0);
		
		if(ScoreVault.GameMode == 0){
			// When keys are missing, FinalPreCount becomes -1 and the corner bonus and build rate
			// take their BUILD_SCORE starting values.
			ScoreVault.FinalPreCount = PlayerPrefs.GetInt("FinalPreCount", -1);
			ScoreVault.CornerBonus = PlayerPrefs.GetInt("CornerBonus", BUILD_SCORE.INIT_CORNER_BONUS);
			ScoreVault.BuildRate = PlayerPrefs.GetFloat("BuildRate", BUILD_SCORE.INIT_BUILD_RATE);
		}
		
		ScoreVault.FinalCount = PlayerPrefs.GetInt("FinalCount", 0);
		ScoreVault.WhoNow= PlayerPrefs.GetInt("WhoNow", PLAYER.GREEN);
		
		string str;
		for(int i=0; i<PLAYER_LENGTH; ++i){
			PlayerName[i] = PlayerPrefs.GetString("PlayerName"+i, CashCrazy.PLAYER._NAME_ARRAY[i]);
			// A missing key reads as 0, so absent entries turn every player into a computer
			// player.
			isPlaying = PlayerPrefs.GetInt("IsPlayerHuman"+i, 0);
			PlayerIsHuman[i] = (isPlaying == 0 ? false : true);
			PlayerIndustry[i] = PlayerPrefs.GetInt("PlayerIndustry"+i, 0);
		}
		str = PlayerPrefs.GetString("Score", string.Empty);
		// A missing key yields the empty default, and the array already in ScoreVault is kept.
		if(str != string.Empty){
			ScoreVault.Score = TPData.StringToIntArray(str);
		}
		str = PlayerPrefs.GetString("Head", string.Empty);
		if(str != string.Empty){
			ScoreVault.Head = TPData.StringToIntArray(str);
		}
		str = PlayerPrefs.GetString("Rank", string.Empty);
		if(str != string.Empty){
			ScoreVault.Rank = TPData.StringToIntArray(str);
		}
		str = PlayerPrefs.GetString("SlotNumber", string.Empty);
		if(str != string.Empty){
			ScoreVault.SlotNumber = TPData.StringToIntArray(str);
		}
		str = PlayerPrefs.GetString("SlotOwner", string.Empty);
		if(str != string.Empty){
			ScoreVault.SlotOwner = TPData.StringToIntArray(str);
		}
		str = PlayerPrefs.GetString("SlotBuild", string.Empty);
		if(str != string.Empty){
			ScoreVault.SlotBuild = TPData.StringToIntArray(str);
		}
		str = PlayerPrefs.GetString("SlotScore", string.Empty);
		if(str != string.Empty){
			ScoreVault.SlotScore = TPData.StringToIntArray(str);
		}
		str = PlayerPrefs.GetString("LastSlotScore", string.Empty);
		if(str != string.Empty){
			ScoreVault.LastSlotScore = TPData.StringToIntArray(str);
		}
		
		if(ScoreVault.GameMode  == 0){
			str = PlayerPrefs.GetString("SlotLandRise", string.Empty);
			if(str != string.Empty){
				ScoreVault.SlotLandRise = TPData.StringToIntArray(str);
			}
		}
		
		// Set only after every field has been read; the early return above leaves it false.
		bContinue = true;
	}
	
	public static void ContinueLevel(){
		LoadGameData();
		if(bContinue){
			// Mode 1 loads the bald map and any other mode loads the afro map.
			if(ScoreVault.GameMode == 1){
				LoadNextLevel("bald_mode_map");
			}else{
				LoadNextLevel("afro_mode_map");
			}
		}else{
			// With no usable save, the new-game path runs instead.
			bNewGameStarted = true;
			NewGameOrHelp();
		}
	}
	
	public static TPGameControl GameControl;
	
	public static bool bNewGameStarted = false;
	public static void NewGameOrHelp(){
		bMenuOption = false;
		// While the help window is open, the time scale is left as it is and only the no-music
		// flag is raised.
		if(bHelpWindowOpen){
			bHelpWindowNoMusic = true;
		}else{
			Time.timeScale = 1.0f;
		}
		// The PlayerSelect scene is loaded only when no PlayerSelectMenu is registered.
		if(PlayerSelectMenu == null){
			Application.LoadLevel("PlayerSelect");
		}
	}
	
	public static PlayerSelectMenu PlayerSelectMenu = null;

	public static float[] ScoreY = {0.75f, 0.68f, 0.611f};
	
	public static Rect oOptionWindow = new Rect(98, 10, 290, 260);
	public static Rect oYesNoWindow = new Rect(98, 33, 284, 215);
	public static Rect oHelpWindow = new Rect(0, 0, 480, 320);

	/// <summary>
	/// Rect is a struct, so these start as copies, and changing them leaves the o-prefixed
	/// originals unchanged.
	/// </summary>
	public static Rect optionWindow = oOptionWindow;
	public static Rect yesNoWindow = oYesNoWindow;
	public static Rect helpWindow = oHelpWindow;

	/// <summary>
	/// Caches the last volume pushed to the music object, so Volume is called only when the slider
	/// actually moves.
	/// </summary>
	static float oldMusicVolume = TPBase.MusicVolume;

	public static void OptionWindowCall(int id) {

		// Skips drawing the option controls entirely while the yes/no dialog is up, so they cannot
		// react underneath it.
		if(bYesNoWindowOpen){
			return;
		}

		TPBase.MusicVolume = GUI.HorizontalSlider(TPScreenBase.InRect(109, 48, 159, 41), TPBase.MusicVolume, 0.0f, 1.0f, "sliderbar", "sliderball");
		TPBase.SoundVolume = GUI.HorizontalSlider(TPScreenBase.InRect(109, 96, 159, 41), TPBase.SoundVolume, 0.0f, 1.0f, "sliderbar", "sliderball");

		if(oldMusicVolume != TPBase.MusicVolume){
			TPBase.MusicObject.Volume(TPBase.MusicVolume);
			oldMusicVolume = TPBase.MusicVolume;
		}
		
		if(GUI.Button(TPScreenBase.InRect(116,138,64,80),string.Empty,(bTutorial ? "tutorial_on" : "tutorial_off"))) {
			TPBase.SoundObject.Play(3);	
			bTutorial = !bTutorial;
			if(bTutorial){
				Muneris.LogEvent("Live tutorial switched on");
			} else {
				Muneris.LogEvent("Live tutorial switched off");
			}
		}
		if(GUI.Button(TPScreenBase.InRect(196,138,64,80),string.Empty,(bReport ? "report_on" : "report_off"))) {
			TPBase.SoundObject.Play(3);	
			bReport = !bReport;
			if(bReport){
				Muneris.LogEvent("Live report switched on");
			} else {
				Muneris.LogEvent("Live report switched off");
			}
		}
		
		if(GUI.Button(TPScreenBase.InRect(236,0,46,46),string.Empty,"option_help")) {
			TPBase.SoundObject.Play(3);
			// helpMode below 0 shows the help control directly; 0 loads the afro help and any
			// positive value loads the bald help.
			if(helpMode < 0){
				HelpControl.Show(true);
			}else if(helpMode == 0){
				HelpControl.LoadAfro();
			}else{
				HelpControl.LoadBald();
			}
			// Returns early so that no later button in this window is drawn or handled in the same
			// pass.
			return;
		}
		
		if(GUI.Button(TPScreenBase.InRect(154,204,101,55),string.Empty,"option_x")) {
			Time.timeScale = 1.0f;
			TPBase.SoundObject.Play(3);	
		}
		// Because of the short-circuit, the exit button is not drawn while bMenuOption is set.
		if(!bMenuOption && GUI.Button(TPScreenBase.InRect(32,204,101,55),string.Empty,"option_exit")) {
			TPBase.SoundObject.Play(3);	
			// Reuses the shared dialog: the callback and prompt are set before the open flag, as
			// in the Ask methods below.
			OnYesAnswerCall = BackToTitle;
			YesNoShowString = BackToTitleString;
			bYesNoWindowOpen = true;
		}
	}

	public static void YesNoWindowCall(int id) {
		
		GUI.Label(TPScreenBase.InRect(26, 30, 230, 152), YesNoShowString);
		
		if(GUI.Button(TPScreenBase.InRect(154,160,101,55),string.Empty,"no")) {
			// The dialog is closed before the callback runs, so a callback that reopens it keeps
			// it open.
			bYesNoWindowOpen = false;
			TPBase.SoundObject.Play(1);	
		}
		if(GUI.Button(TPScreenBase.InRect(32,160,101,55),string.Empty,"yes")) {
			bYesNoWindowOpen = false;
			TPBase.SoundObject.Play(3);	
			if(OnYesAnswerCall != null){
				OnYesAnswerCall();
			}
		}
	}

	public static bool bYesNoWindowOpen = false;

	public static bool bHelpWindowOpen = false;
	public static bool bHelpWindowNoMusic = false;

	public static void BackToTitle(){
		bNewGameStarted = false;
		// Restores normal time and lets the map apply its speed before the save, since
		// SaveGameData needs Map to still be set.
		Time.timeScale = 1.0f;
		if(Map != null){
			Map.ApplyNewGameSpeed();
		}
		SaveGameSetting();
		SaveGameData();
		LoadNextLevel("title");
	}
	
	public static void ExitGame(){
		bYesNoWindowOpen = true;
		Application.Quit();
	}
	
	public static void AskGameExit(){
		// Each Ask method fills the callback and prompt that YesNoWindowCall uses, then opens the
		// dialog.
		OnYesAnswerCall = ExitGame;
		YesNoShowString = ExitGameString;
		bYesNoWindowOpen = true;
	}

	public static void AskVisitAppStoreRating(){
		OnYesAnswerCall = VisitAppStoreRating;
		YesNoShowString = ToAppStoreRatingString;
		bYesNoWindowOpen = true;
	}

	public static void AskVisitAppStoreMoreGames(){
		OnYesAnswerCall = VisitAppStoreMoreGames;
		YesNoShowString = ToAppStoreMoreGamesString;
		bYesNoWindowOpen = true;
	}

	public static void AskVisitPrivacyPolicy(){
		OnYesAnswerCall = VisitPrivacyPolicy;
		YesNoShowString = ToPrivacyPolicyString;
		bYesNoWindowOpen = true;
	}
	
	public static void AskVisitFacebookFans(){
		OnYesAnswerCall = VisitFacebookFans;
		YesNoShowString = ToFacebookString;
		bYesNoWindowOpen = true;
	}

	public static void VisitAppStoreRating(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cashCrazy");
	}

	public static void VisitAppStoreMoreGames(){
		Muneris.ShowMoreApps();
	}

	public static void VisitPrivacyPolicy(){
		Application.OpenURL("http://www.games.example/privacy-policy-android/");
	}
	
	public static void VisitFacebookFans(){
		Application.OpenURL("http://www.facebook.com/pages/Example-Fans/000000000000");
		// The app quits straight after requesting the page.
		Application.Quit();
	}

	public static void CloseBannerAd(){
		Muneris.CloseAds();
	}
	
	public static MapControl Map;
	public static GameInterface3D GameInterface;
	
	public static BuildMaterial BuildMaterial;
	public static SpriteMaterial SpriteMaterial;
	public static SpriteEmitterPrefabs SpriteEmitter;
	
	public static NumberTextureVault NumberTextureVault;
	/// <summary>
	/// The width works out to 570 - 527 = 43 pixels.
	/// </summary>
	public static Rect NumberTexturePixelInset = new Rect(0, 0, 570-527, 64);

	public static bool bSlowMachine = false;

	/// <summary>
	/// Shares the random instance held by TPUnity, so draws from either name advance the same
	/// sequence.
	/// </summary>
	public static System.Random random = TPUnity.random;

	public static bool bContinue = false;
	
	public static bool bTutorial = true;
	public static bool bReport = false;
	
	public static bool bReportPause = false;
	public static bool bFlipScreen = false;
	
	public static int DiceNextNumber = 0;

	public static bool bNotFirstGame = false;
	public static bool bNotFirstInstall = false;

	public static string BackToTitleString = "Are you sure you want to EXIT to MAIN MENU?";
	public static string ToFacebookString = "Are you sure you want to EXIT and visit Cash Crazy Fans' page on the FACEBOOK?";
	public static string ToAppStoreRatingString = "Do You Like Cash Crazy?\n\nWould you please visit Google Play to rate it now?";
	public static string ToAppStoreMoreGamesString = "Are you sure you want to EXIT and visit Google Play to see our OTHER GAMES?";
	public static string RemoveDataWarning = "If you open a new game, previously saved data will be deleted, do you want to continue?";
	public static string ToPrivacyPolicyString = "Are you sure you want to EXIT and visit the privacy policy page?";
	public static string ExitGameString = "Are you sure you want to leave the game?";

	/// <summary>
	/// The dialog falls back to returning to the title until an Ask method replaces this callback.
	/// </summary>
	public static YesAnswerCall OnYesAnswerCall = BackToTitle;

	public static string YesNoShowString = BackToTitleString;

	public static bool bHelpScene = false;
	public static bool bMenuOption = false;
	
	/// <summary>
	/// Read by the help button in OptionWindowCall, where below 0, 0 and above 0 each pick a
	/// different help action.
	/// </summary>
	public static int helpMode = -1;

	public static HelpControl HelpControl;
}

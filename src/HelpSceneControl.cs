/*
 * Runs the help scene: a chooser page and two paged help modes, each drawn as a full-screen
 * texture inside a GUI window. Show picks the mode from CashCrazy.helpMode and bHelpScene and sets
 * the page bounds. RefreshTexture then loads the texture for the current page from one of two
 * tables. On page 0 HelpWindowCall draws the chooser; on other pages it draws wrap-around
 * navigation, a secret overlay on some pages, and a page counter. Update closes a loaded banner
 * after about seven seconds and maps Escape to the same exit as the exit button.
 */
using UnityEngine;

public class HelpSceneControl : TPObject
{
	public GUISkin skin;

	/// <summary>
	/// Page bounds are indices into pagename, or into pagename_big for the BIG ones. Index 0 is the
	/// chooser background, so each mode starts at 1 or later.
	/// </summary>
	const int AFRO_STARTPAGE=1;
	const int AFRO_ENDPAGE=8;
	
	const int AFRO_BIG_STARTPAGE=1;
	const int AFRO_BIG_ENDPAGE=2;
	
	const int BALD_STARTPAGE=9;
	const int BALD_ENDPAGE=11;

	const int BALD_BIG_STARTPAGE=3;
	const int BALD_BIG_ENDPAGE=3;

	private Texture2D helpText;
	private GUIStyle style;
	/// <summary>
	/// Twelve entries: 0 for the chooser, 1 to 8 for mode 0, and 9 to 11 for mode 1, matching the
	/// constants above.
	/// </summary>
	static string[] pagename={
		"Interface/Textures/menu_YesNo_bg",
		"Interface/Textures/help/help_afro_01",
		"Interface/Textures/help/help_afro_03",
		"Interface/Textures/help/help_afro_02",
		"Interface/Textures/help/help_afro_07",
		"Interface/Textures/help/help_afro_04",
		"Interface/Textures/help/help_afro_05",
		"Interface/Textures/help/help_afro_08",
		"Interface/Textures/help/help_afro_06",
		"Interface/Textures/help/help_bald_01",
		"Interface/Textures/help/help_bald_02",
		"Interface/Textures/help/help_bald_03",
	};
	/// <summary>
	/// Four entries: 0 for the chooser, 1 to 2 for mode 0, and 3 for mode 1.
	/// </summary>
	static string[] pagename_big={
		"Interface/Textures/menu_YesNo_bg",
		"Interface/Textures/help/help_afro_big_01",
		"Interface/Textures/help/help_afro_big_02",
		"Interface/Textures/help/help_bald_big_01",
	};
	
	private Tutorial tutorial;
	private int tutorialIndex;	
	private int page;
	private int startpage;
	private int endpage;
	private int helpmode;
	/// <summary>
	/// Whether the secret overlay is drawn over the current page. It hides again on a click, or
	/// when the page no longer allows it.
	/// </summary>
	private bool bShowSecret=false;
	private bool bBig=false;
	
	/// <summary>
	/// Timestamps in FileTime units of 100 nanoseconds; a startTime of 0 means the banner timer is
	/// not running.
	/// </summary>
	private long timeElapsed = 0 ;
	private long startTime = 0 ;
	
	void Start ()
	{
		TPScreenBase.CameraAdjust(Camera.mainCamera);
		TPScreenBase.GUISkin(skin);
		bBig=false;
		
		// Page 0 keeps the chooser until Show sets the bounds of a mode.
		page=0;
		Show(true);

		if(CashCrazy.bHelpWindowNoMusic) {
			CashCrazy.bHelpWindowNoMusic=false;
		}
		else
			TPBase.MusicObject.Play(0,true);
		TPScreenBase.CameraAdjust(Camera.main);		
	}
	
	/// <summary>
	/// page must be a valid index for the table that bBig picks, or the array lookup throws.
	/// </summary>
	void RefreshTexture()
	{
		DestroyTexture();
		style=new GUIStyle();
		style.fixedWidth=TPScreenBase.VirtualScreen.width;
		style.fixedHeight=TPScreenBase.VirtualScreen.height;
		
		if(bBig)
			helpText=Resources.Load(HelpSceneControl.pagename_big[page],typeof(Texture2D)) as Texture2D;
		else
			helpText=Resources.Load(HelpSceneControl.pagename[page],typeof(Texture2D)) as Texture2D;
		style.normal.background=helpText;
	}
	void DestroyTexture()
	{
		if(style!=null){
			style.normal.background=null;
			style=null;
		}
		if(helpText!=null)
			helpText=null;
		TPUnity.GarbageCollection();
	}
	
	void SetNotFirstTime()
	{
		if(!CashCrazy.bNotFirstGame){
			CashCrazy.bNotFirstGame=true;
			CashCrazy.SaveGameSetting();
		}		
	}
	
	public void LoadAfro()
	{
		CashCrazy.bHelpWindowOpen = true ;
		CashCrazy.helpMode = 0 ;
		CashCrazy.bHelpScene = true ;
		CashCrazy.SaveGameData() ;
		CashCrazy.SaveGameSetting() ;
		
		Application.LoadLevel("help");
	}
	
	public void LoadBald()
	{
		CashCrazy.bHelpWindowOpen = true ;
		CashCrazy.helpMode = 1 ;
		CashCrazy.bHelpScene = true ;
		CashCrazy.SaveGameData() ;
		CashCrazy.SaveGameSetting() ;

		Application.LoadLevel("help");
	}
	
	/// <summary>
	/// Follows the same exit flow as HelpControl.LoadExit.
	/// </summary>
	void LoadExit()
	{
		Show(false);
		SetNotFirstTime();
		
		CashCrazy.bHelpScene = false;
		if(CashCrazy.ScoreVault.GameMode<0)
		{
			if(CashCrazy.helpMode<0)
			{
				if(CashCrazy.bNewGameStarted)
				{
					Time.timeScale = 1.0f ;
					CashCrazy.bMenuOption = false ;
					CashCrazy.NewGameOrHelp() ;
				}
			}
			else
			{
					CashCrazy.bHelpWindowOpen=true;
					CashCrazy.bHelpWindowNoMusic=true;
					CashCrazy.helpMode=-1;
					if(CashCrazy.bNewGameStarted)
						CashCrazy.NewGameOrHelp();
					else
						Application.LoadLevel("title");
			}		
		}
		else
			CashCrazy.ContinueLevel();
	}
	
	/// <summary>
	/// Sets mode 0 and puts page at the start of its range before loading the texture.
	/// </summary>
	void Afro()
	{
		helpmode=0;
		if(bBig)
		{
			startpage=page=AFRO_BIG_STARTPAGE;
			endpage=AFRO_BIG_ENDPAGE;
		}
		else
		{
			startpage=page=AFRO_STARTPAGE;
			endpage=AFRO_ENDPAGE;
		}
		RefreshTexture();
	}
	
	void Bald()
	{
		helpmode=1;
		if(bBig)
		{
			startpage=page=BALD_BIG_STARTPAGE;
			endpage=BALD_BIG_ENDPAGE;
		}
		else
		{
			startpage=page=BALD_STARTPAGE;
			endpage=BALD_ENDPAGE;
		}
		RefreshTexture();
	}
	
	/// <summary>
	/// With the normal tables, true on pages 1, 2, 5 and 6 in mode 0 and on pages 9 and 10 in mode
	/// 1; every big page allows it.
	/// </summary>
	private bool IsSecretButtonEnable()
	{
		if(bBig)
			return true;
		
		if(helpmode==0){
			if(page==1 || page==2 || page==5 || page==6)
				return true;
				
		}else{
			if(page==9 || page==10)
				return true;				
		}
		
		return false;
	}
	
	/// <summary>
	/// Wraps around: stepping back from startpage goes to endpage, so page 1 in mode 0 becomes page
	/// 8.
	/// </summary>
	void Prev()
	{
		if(page>startpage)
		{
			page--;
		}
		else
		{
			page=endpage;
		}
		
		RefreshTexture();
	}

	/// <summary>
	/// Wraps around: stepping past endpage returns to startpage, so page 11 in mode 1 becomes page
	/// 9.
	/// </summary>
	void Next()
	{
		if(page<endpage)
		{
			page++;
		}
		else
		{
			page=startpage;
		}
		
		RefreshTexture();
	}
	
	void Mode()
	{
		page=0;
		RefreshTexture();
	}
	
	/// <summary>
	/// Inside the help scene (bHelpScene), the mode sets up its pages directly. Outside it,
	/// LoadAfro or LoadBald reloads the scene with the flags set.
	/// </summary>
	public void Show(bool bAct)
	{
		CashCrazy.bHelpWindowOpen = bAct ;
		Active(bAct);
		if(bAct) {
			if(CashCrazy.helpMode<0)
				Mode();
			else if(CashCrazy.bHelpScene){
				if(CashCrazy.helpMode==0)
					Afro();
				else
					Bald();
			}
			else
			{
				if(CashCrazy.helpMode==0)
					LoadAfro();
				else
					LoadBald();
			}
		}
		else {
			DestroyTexture() ;
		}
	}
	
	public void HelpWindowCall(int id){
		
		if(page==0)
		{
			GUI.Label(TPScreenBase.InRect(66,31,376,152),"HELP MODE:\n\n"+
				(CashCrazy.bNotFirstGame?string.Empty:"This is your first time to play a new game. "+
				"If you don't want to read the help now, you could still follow the tutorial guide later. ")+
				"Please choose one mode.");

			if(GUI.Button(TPScreenBase.InRect(40,165,125,75),string.Empty,"afro")){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				LoadAfro();
			}
			else if(GUI.Button(TPScreenBase.InRect(316,165,125,75),string.Empty,"bald")){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				LoadBald();
			}
			else if(GUI.Button(TPScreenBase.InRect(210.5f,180,59,59),string.Empty,"exit")){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				LoadExit();
			}
		}
		else
		{
			if(GUI.Button(TPScreenBase.InRect(384,278,40,40),string.Empty,"prev")){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				Prev() ;
			}
			if(GUI.Button(TPScreenBase.InRect(432,278,40,40),string.Empty,"next")){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				Next() ;
			}
			// Returns at once because LoadExit may hide the window or change the scene, so no more
			// controls are drawn.
			if(GUI.Button(TPScreenBase.InRect(337.5f,278,40,40),string.Empty,"exit")){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				LoadExit();
				return;
			}
			if(bShowSecret){
				// If the page no longer allows the secret, the || short-circuits. No button is
				// drawn, and the overlay closes with a sound at once.
				if(!IsSecretButtonEnable() || GUI.Button(TPScreenBase.InRect(0,80,480,158),string.Empty,CashCrazy.helpMode==0?"secret":"secret0")){
					TPBase.SoundObject.Play((int)ClickedSound.Button2);
					bShowSecret=false;
				}
			}				
			else if(IsSecretButtonEnable() && GUI.Button(TPScreenBase.InRect(10,226,80,100),string.Empty)){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				bShowSecret=true;
			}
			string str;
			// Mode 1 counts from its own start: page 9 of the range 9 to 11 shows 1/3. Mode 0
			// starts at 1, so page and endpage are shown as they are, for example 1/8.
			if(helpmode==1)
				str=(page-(startpage-1))+"/"+(endpage-(startpage-1));
			else
				str=page+"/"+endpage;
			GUI.Label(TPScreenBase.InRect(400,250,200,50),str);
		}
	}
	
	void Update()
	{
		if(CashCrazy.Bannerloaded)
		{
			if(startTime==0)
				startTime=System.DateTime.Now.ToFileTime();
			
			timeElapsed=System.DateTime.Now.ToFileTime()-startTime;
			
			// 70,000,000 units of 100 ns is seven seconds after the banner was first seen loaded;
			// after closing it, the timer resets.
			if(timeElapsed>70000000)
			{
				Debug.Log("Close BANNER");
				Muneris.CloseAds();
				CashCrazy.Bannerloaded=false;
				
				timeElapsed=0;
				startTime=0;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			AndroidBack();
		}
	}
	
	void OnGUI()
	{
		GUI.skin	= skin;

		// The window uses the page texture style as its background and stores its rect back in
		// CashCrazy.helpWindow.
		CashCrazy.helpWindow=GUI.Window(1,TPScreenBase.Rect(CashCrazy.oHelpWindow),HelpWindowCall,string.Empty,style);
	}
	
	void AndroidBack()
	{
		TPBase.SoundObject.Play((int)ClickedSound.Button2);
		LoadExit();
	}
}

/*
 * Holds the in-game help chooser window and the step-by-step tutorial overlay. TPObjectAwake
 * registers one instance in CashCrazy.HelpControl and destroys later copies. OnGUI draws the
 * tutorial bubble when ShowTutorial has set bShowTutorial, and otherwise the chooser window. The
 * chooser's buttons either load the help scene in one of two modes through shared CashCrazy flags
 * or leave through LoadExit. Showing a tutorial pauses the game with a time scale of 0, and the
 * scale goes back to 1 when the chain of items ends.
 */
using UnityEngine;


using DB = TPObject;

public class HelpControl : TPObject
{
	public GUISkin skin;
	public bool bShowTutorial=false;
	
	private Texture2D helpText=null;
	private GUIStyle style=null;
	private Tutorial tutorial=null;
	private int tutorialIndex;
	private int helpmode;
	
	public HelpControl()
	{
	}
	
	/// <summary>
	/// True only when tutorials are on, the tutorial list exists, and item i exists and is still
	/// active.
	/// </summary>
	public bool this[int i]
	{
		get{
			if(CashCrazy.bTutorial==false || tutorial==null)
				return false;
			TUTORIAL_ITEM ti=tutorial[i];
			if(ti!=null && ti.bActive)
				return true;
			return false;
		}
	}
	
	public override void TPObjectAwake()
	{
		if(CashCrazy.HelpControl!=null)
		{
			Object.Destroy(gameObject);
			return;
		}
		CashCrazy.HelpControl=this;
		
		if(CashCrazy.bTutorial)
			tutorial=new Tutorial();
	}

	/// <summary>
	/// The chooser opens here only if CashCrazy.bHelpWindowOpen is set. bHelpWindowNoMusic skips
	/// the music for one opening and is then cleared.
	/// </summary>
	void Start ()
	{
		TPScreenBase.CameraAdjust(Camera.mainCamera);
		TPScreenBase.GUISkin(skin);
		
		if(CashCrazy.bHelpWindowOpen) {			
			Show(true);
			if(CashCrazy.bHelpWindowNoMusic) {
				CashCrazy.bHelpWindowNoMusic=false;
			}
			else
				TPBase.MusicObject.Play(0,true);			
		}
		else {
			Active(false);
		}
	}
	
	/// <summary>
	/// Builds a style that covers the whole virtual screen with the chooser background, dropping
	/// the previous style first.
	/// </summary>
	void RefreshTexture()
	{
		DestroyTexture();
		style=new GUIStyle();
		style.fixedWidth=TPScreenBase.VirtualScreen.width;
		style.fixedHeight=TPScreenBase.VirtualScreen.height;
		
		helpText=Resources.Load("Interface/Textures/menu_YesNo_bg",typeof(Texture2D)) as Texture2D;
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
	
	/// <summary>
	/// Saves settings only when bNotFirstGame first changes, so later exits do not save again.
	/// </summary>
	void SetNotFirstTime()
	{
		if(!CashCrazy.bNotFirstGame){
			CashCrazy.bNotFirstGame=true;
			CashCrazy.SaveGameSetting();
		}		
	}
	
	/// <summary>
	/// Stores mode 0 and the help-scene flag, saves both data and settings, then loads the help
	/// scene, which reads these flags when it starts.
	/// </summary>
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
	/// Leaves help. When GameMode is negative and the chooser was shown (helpMode below 0), a new
	/// game starts at normal speed if bNewGameStarted is set. When a help mode was shown, the
	/// chooser is flagged to reopen without music and helpMode is reset to -1, and then either the
	/// new game or the title scene loads. With any other GameMode the current level continues.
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
		
	
	void Mode()
	{
		RefreshTexture();
	}
	
	/// <summary>
	/// A helpMode below 0 shows the chooser here; 0 or 1 loads the help scene instead.
	/// </summary>
	public void Show(bool bAct)
	{
		CashCrazy.bHelpWindowOpen = bAct ;
		Active(bAct);
		if(bAct) {
			if(CashCrazy.helpMode<0)
				Mode();
			else if(CashCrazy.helpMode==0)
				LoadAfro();
			else
				LoadBald();
		}
		else {
			DestroyTexture() ;
		}
	}
	
	/// <summary>
	/// The else-if chain handles at most one button per frame. The first-game sentence is added
	/// only while bNotFirstGame is false.
	/// </summary>
	public void HelpWindowCall(int id){
		bShowTutorial=false;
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
	
	/// <summary>
	/// If the registered instance has no tutorial yet, this instance takes over the registration
	/// and creates one.
	/// </summary>
	public void ShowTutorial(int i)
	{
		if(CashCrazy.HelpControl.tutorial==null){
			CashCrazy.HelpControl=this;
			if(CashCrazy.bTutorial)
				tutorial=new Tutorial();
		}
		if(!CashCrazy.bTutorial || tutorial[i]==null || !tutorial[i].bActive)
			return;
		CashCrazy.GameInterface.ClearMessage();
		tutorialIndex=i;
		bShowTutorial=true;
		Time.timeScale=0;
		// If the object is already active, changing the flag and index is enough, so Active and
		// the log run only when it was hidden.
		if(gameObject.active)
			return;
		
		Active(true);
		Debug.Log("Tutorial # "+i);
	}
	
	void OnGUI()
	{
		GUI.skin	= skin;

		if(bShowTutorial)
		{
			TUTORIAL_ITEM ti=tutorial[tutorialIndex];
			
			GUI.depth=-10;
			
			// The || short-circuits, so when the circle is clicked the message button is not drawn
			// that frame; either click retires the item.
			if(GUI.Button(TPScreenBase.Rect(ti.circleBox),string.Empty,"circle")||
				GUI.Button(TPScreenBase.Rect(ti.msgBox),ti.msg,"tutorial")){
				TPBase.SoundObject.Play((int)ClickedSound.Button2);
				ti.bActive=false;
				if(CashCrazy.Map!=null)
					CashCrazy.Map.SetNeedNewTouch();
				// A negative nextIdx ends the chain: the overlay hides and the time scale returns
				// to 1. Otherwise the next item is shown.
				if(ti.nextIdx<0){
					bShowTutorial=false;
					Time.timeScale=1;
					Active(false);
				}
				else
				{
					tutorialIndex=ti.nextIdx;
					Debug.Log("Tutorial # next "+tutorialIndex);
				}
			}
			// Covers the spare screen areas with black boxes once the screen helper is
			// initialized.
			if(TPScreenBase.bInitialized){
				GUI.color=Color.black;
				GUI.Box(TPScreenBase.SpareRect0,string.Empty);
				GUI.Box(TPScreenBase.SpareRect1,string.Empty);
			}
		}
		else
		{
			CashCrazy.helpWindow=GUI.Window(1,TPScreenBase.Rect(CashCrazy.oHelpWindow),HelpWindowCall,string.Empty,style);
		}
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("BackButton_HelpControl");
			AndroidBack();
		}
	}
	
	/// <summary>
	/// Back is ignored while a tutorial item is shown, so the player has to click through it.
	/// </summary>
	void AndroidBack()
	{
		if(!bShowTutorial) {
			TPBase.SoundObject.Play((int)ClickedSound.Button2);
			LoadExit();
		}
	}
}

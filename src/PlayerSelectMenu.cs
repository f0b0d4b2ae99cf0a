/*
 * Runs the player-select screen. Each of three players gets a name and a Human or A.I. choice,
 * written straight into CashCrazy.PlayerName and PlayerIsHuman, and the mode buttons load the next
 * level. Start places the background and three player figures relative to the camera. OnGUI also
 * handles the pause and option windows and closes the banner ad after a delay; Escape returns to
 * the title level.
 */
using UnityEngine;

public class PlayerSelectMenu : MonoBehaviour {
	
	const string strHuman = "Human";
	const string strComputer = "A.I.";
	
	public GUISkin skin;
	public GUISkin optionSkin;
	/// <summary>
	/// Three player figures, placed by Start from top to bottom in index order.
	/// </summary>
	public GameObject[] playerss;

	public MeshRenderer background;
	public Camera mainCamera;
	
	/// <summary>
	/// Seconds counted since the banner loaded; reset to 0 when the banner closes.
	/// </summary>
	private float timeElapsed=0;
	
	#region Unity
	void Awake () {
		CashCrazy.PlayerSelectMenu = this;	
	}
	
	void Start () {
		TPBase.MusicObject.Play(0, true);
		TPScreenBase.CameraAdjust(Camera.main);
		TPScreenBase.GUISkin(skin);
		TPScreenBase.GUISkin(optionSkin);

		Debug.Log("mainCamera.pixelWidth: " + mainCamera.pixelWidth);
		Debug.Log("mainCamera.pixelHeight: " + mainCamera.pixelHeight);
		
		Vector3 ori = mainCamera.ScreenToWorldPoint(
			new Vector3(mainCamera.pixelWidth / 2, mainCamera.pixelHeight / 2, 250));
		// The centre of the view at depth 250 keeps the background behind the figures, which sit
		// at depth 10.
		background.transform.position = ori;
		
		// Each figure sits 8% in from the left; the first one is at 72% of the view height.
		playerss[0].transform.position = mainCamera.ScreenToWorldPoint(new Vector3(
				mainCamera.pixelWidth * 0.08f, 
				mainCamera.pixelHeight * 0.72f,
				10));
		// The second player's figure is placed in the middle (40%) and the third's lowest (5%),
		// matching their text fields.
		playerss[1].transform.position = mainCamera.ScreenToWorldPoint(new Vector3(
				mainCamera.pixelWidth * 0.08f, 
				mainCamera.pixelHeight * 0.4f,
				10));
		playerss[2].transform.position = mainCamera.ScreenToWorldPoint(new Vector3(
				mainCamera.pixelWidth * 0.08f, 
				mainCamera.pixelHeight * 0.05f,
				10));

		// calc this object scale
		Vector3 min = mainCamera.WorldToScreenPoint(
			new Vector3(background.bounds.min.x, background.bounds.min.y, background.bounds.min.z)
			);
		Vector3 max = mainCamera.WorldToScreenPoint(
			new Vector3(background.bounds.max.x, background.bounds.max.y, background.bounds.max.z)
			);
		int width = (int)(max.x - min.x);
		int height = (int)(max.y - min.y);

		// A float scale from whole pixels; see the same scaling in InfoMenu.ShowInfo.
		background.transform.localScale = new Vector3(
			mainCamera.pixelWidth / width, 
			1, 
			mainCamera.pixelHeight / height
			);

	}
	
	void OnGUI () {

		// Closes the banner about 10 s after it loads. The timer advances by frame time once a
		// frame, at the repaint, though OnGUI can run several times per frame.
		if(CashCrazy.Bannerloaded) {
			if(Event.current.type == EventType.Repaint) timeElapsed += Time.deltaTime;
			if(timeElapsed > 10F)
			{
				Debug.Log ("Close BANNER");
				Muneris.CloseAds();
				CashCrazy.Bannerloaded = false;
				timeElapsed=0F;
			}
		}

		GUI.skin = optionSkin;
		
		// While time is stopped, the yes/no window is drawn in place of the option window. Neither
		// window is drawn while help or the report pause is open, and the two windows use distinct
		// ids 0 and 1.
		if(Time.timeScale == 0) {
			if(!CashCrazy.bHelpWindowOpen && !CashCrazy.bReportPause) {
				if(CashCrazy.bYesNoWindowOpen) {
					CashCrazy.yesNoWindow = GUI.Window(1, 
						TPScreenBase.Rect(CashCrazy.oYesNoWindow), 
						CashCrazy.YesNoWindowCall, 
						string.Empty, 
						"yesno_back");
				}
				else {
					CashCrazy.optionWindow = GUI.Window(0, 
						TPScreenBase.Rect(CashCrazy.oOptionWindow), 
						CashCrazy.OptionWindowCall, 
						string.Empty, 
						"option");
				}
			}
		}
		else {
			// The pause button is drawn only while time runs. Pressing it sets the time scale to
			// 0, so the next GUI pass takes the window branch above.
			if(GUI.Button(TPScreenBase.Rect(440, 0, 40, 40), string.Empty, "pause")) {
				TPBase.SoundObject.Play(3);
				if(Time.timeScale != 0) {
					Time.timeScale = 0;
				}
			}
		}
		
		GUI.skin = skin;
		
		// Arcade loads the industry select level; Normal clears the saved game data before loading
		// the map level.
		if(GUI.Button(TPScreenBase.Rect(305, 236, 125, 75), string.Empty, "Arcade"))
		{
			TPBase.SoundObject.Play(1);
			CashCrazy.LoadNextLevel("IndustrySelect");
			Muneris.LogEvent("Arcade mode selected");
		}
		if(GUI.Button(TPScreenBase.Rect(335, 166, 125, 75), string.Empty, "Normal")) 
		{
			TPBase.SoundObject.Play(1);
			CashCrazy.ResetSaveGameData();
			Muneris.LogEvent("Normal mode selected");
			CashCrazy.LoadNextLevel("afro_mode_map");
		}
		
		// Each name is read and written back on every GUI pass and is limited to 15 characters.
		CashCrazy.PlayerName[0] = GUI.TextField(TPScreenBase.Rect(96, 15, 148, 30), CashCrazy.PlayerName[0], 15);
		CashCrazy.PlayerName[1] = GUI.TextField(TPScreenBase.Rect(96, 125, 148, 30), CashCrazy.PlayerName[1], 15);
		CashCrazy.PlayerName[2] = GUI.TextField(TPScreenBase.Rect(96, 230, 148, 30), CashCrazy.PlayerName[2], 15);
		
		// The button that matches the player's current flag is tinted green; pressing either
		// button sets that player's flag.
		GUI.color = (CashCrazy.PlayerIsHuman[0] == true ? Color.green : Color.white);
		if(GUI.Button(TPScreenBase.Rect(92, 55, 76, 38), strHuman, "Side"))
		{
			TPBase.SoundObject.Play(8);
			CashCrazy.PlayerIsHuman[0] = true;
		}
		
		GUI.color = (CashCrazy.PlayerIsHuman[0] == false ? Color.green : Color.white);
		if(GUI.Button(TPScreenBase.Rect(172, 55, 76, 38), strComputer, "Side")) 
		{
			TPBase.SoundObject.Play(8);
			CashCrazy.PlayerIsHuman[0] = false;
		}

		GUI.color = (CashCrazy.PlayerIsHuman[1] == true ? Color.green : Color.white);
		if(GUI.Button(TPScreenBase.Rect(92, 165, 76, 38), strHuman, "Side")) 
		{
			TPBase.SoundObject.Play(8);
			CashCrazy.PlayerIsHuman[1] = true;
		}
		
		GUI.color = (CashCrazy.PlayerIsHuman[1] == false ? Color.green : Color.white);
		if(GUI.Button(TPScreenBase.Rect(172, 165, 76, 38), strComputer, "Side")) 
		{
			TPBase.SoundObject.Play(8);
			CashCrazy.PlayerIsHuman[1] = false;
		}
		
		GUI.color = (CashCrazy.PlayerIsHuman[2] == true ? Color.green : Color.white);
		if(GUI.Button(TPScreenBase.Rect(92, 270, 76, 38), strHuman, "Side")) 
		{
			TPBase.SoundObject.Play(8);
			CashCrazy.PlayerIsHuman[2] = true;
		}
		
		GUI.color = (CashCrazy.PlayerIsHuman[2] == false ? Color.green : Color.white);
		if(GUI.Button(TPScreenBase.Rect(172, 270, 76, 38), strComputer, "Side")) 
		{
			TPBase.SoundObject.Play(8);
			CashCrazy.PlayerIsHuman[2] = false;
		}
		
		// This colour stays in effect for both instruction labels.
		GUI.color = TPMath.Color255(69, 92, 159);
		GUI.Label(TPScreenBase.Rect(290, 9, 170, 70), "1. Select their types and change names.");
		GUI.Label(TPScreenBase.Rect(360, 70, 160, 60), "2. Select mode.");
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			AndroidBack();
		}
	}
	
	/// <summary>
	/// Handles the Escape key, which is the Android back button: plays a sound and returns to the
	/// title level.
	/// </summary>
	void AndroidBack() {
		TPBase.SoundObject.Play(3);
		Debug.Log("Android Back<==============PlayerSelect");
		CashCrazy.LoadNextLevel("title");
	}
	#endregion
}

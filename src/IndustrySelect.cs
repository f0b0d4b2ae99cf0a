/*
 * Runs the industry selection screen. Start sets up skins, music, game mode and a screen-filling
 * background, then launches the Thread_Select coroutine through NewThread. That coroutine takes
 * each player in turn. For a human it shows the tutorial; otherwise it asks the menu to make the
 * computer's choice. It then waits for the menu's Decision to read OK. Between players it fades a
 * black curtain in and out through CurtainColor, which OnGUI draws every frame, and bNoDarkCover
 * hides the speed and pause controls during that hand-over. After the last player it fades to
 * black, calls TPUnity.DieAll on the interface and menu objects, and loads the next level.
 */
using System.Collections;
using UnityEngine;

public class IndustrySelect : TPObject
{
	public BuildMenu3D Menu;

	public GUISkin skin;

	public GUISkin optionSkin;

	public Camera mainCamera;

	public MeshRenderer background;

	private bool bNoDarkCover;

	/// <summary>
	/// Held in a one-element array, which is passed to ColorLerp and read by OnGUI through element
	/// 0.
	/// </summary>
	private Color[] CurtainColor = new Color[1] { Color.black };

	private int CurrentPlayer;

	private IEnumerator Thread_Color_Black(TPCode t)
	{
		yield return t.ColorLerp(CurtainColor, Color.clear, Color.black, 0.5f * CashCrazy.GetTimeScale());
	}

	private IEnumerator Thread_Color_Transparent(TPCode t)
	{
		yield return t.ColorLerp(CurtainColor, Color.black, Color.clear, 0.5f * CashCrazy.GetTimeScale());
	}

	private IEnumerator Thread_Select(TPCode t)
	{
		yield return null;
		Menu.bIndustryMode = true;
		CurrentPlayer = 0;
		while (CurrentPlayer < CashCrazy.PLAYER_LENGTH)
		{
			if (CashCrazy.PlayerIsHuman[CurrentPlayer])
			{
				CashCrazy.HelpControl.ShowTutorial(0);
			}
			else
			{
				// The first player waits 1.5 time-scaled seconds before the computer picks; later
				// players wait 0.5.
				yield return ((CurrentPlayer > 0) ? t.Idle(0.5f * CashCrazy.GetTimeScale()) : t.Idle(1.5f * CashCrazy.GetTimeScale()));
				Menu.StartComputerSelect();
			}
			// Yields one frame at a time until the menu reports the selection as OK.
			while (Menu.Decision != PLAYER_SELECT.OK)
			{
				yield return null;
			}
			yield return t.Idle(0.5f * CashCrazy.GetTimeScale());
			// Only the hand-overs after players 0 and 1 get the curtain transition that switches
			// the menu to the next player.
			if (CurrentPlayer < 2)
			{
				CashCrazy.GameInterface.SetWho(CurrentPlayer + 1);
				bNoDarkCover = false;
				yield return NewThread(Thread_Color_Black);
				CashCrazy.GameInterface.ClearMessage();
				Menu.Enable(false);
				yield return null;
				Menu.Enable(true);
				Menu.ChangeItemWho(CurrentPlayer + 1);
				yield return NewThread(Thread_Color_Transparent);
				bNoDarkCover = true;
			}
			CurrentPlayer++;
		}
		bNoDarkCover = false;
		// The fade is started without waiting on it; the fixed 0.9-second idle below gives it time
		// to run.
		NewThread(Thread_Color_Black);
		yield return t.Idle(0.9f);
		TPUnity.DieAll(CashCrazy.GameInterface.gameObject);
		TPUnity.DieAll(Menu.gameObject, typeof(Camera));
		yield return t.Idle(0.1f);
		CashCrazy.LoadNextLevel("bald_mode_map");
	}

	private void Start()
	{
		TPScreenBase.GUISkin(skin);
		TPScreenBase.GUISkin(optionSkin);
		CashCrazy.GameInterface.SetWho(CurrentPlayer);
		Menu.ChangeItemWho(CurrentPlayer);
		Menu.Enable(true);
		CurtainColor[0] = Color.clear;
		bNoDarkCover = true;
		TPBase.MusicObject.Play(0);
		CashCrazy.ScoreVault.GameMode = 1;
		CashCrazy.helpMode = 1;
		NewThread(Thread_Select);
		// Places the background at the screen centre, 420 units from the camera, then measures its
		// on-screen extent in pixels so it can be scaled to fill the screen.
		background.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth / 2, mainCamera.pixelHeight / 2, 420f));
		Vector3 screenMin = mainCamera.WorldToScreenPoint(background.bounds.min);
		Vector3 screenMax = mainCamera.WorldToScreenPoint(background.bounds.max);
		int widthX = (int)(screenMax.x - screenMin.x);
		int widthY = (int)(screenMax.y - screenMin.y);
		int widthZ = (int)(screenMax.z - screenMin.z);
		Debug.Log("widthX: " + widthX);
		Debug.Log("widthY: " + widthY);
		Debug.Log("widthZ: " + widthZ);
		// Example: a 960-pixel-wide camera and a background measured at 480 pixels give an X scale
		// of 2. The Z scale compares screen height with the measured Y extent.
		background.transform.localScale = new Vector3((float)mainCamera.pixelWidth / widthX, 1f, (float)mainCamera.pixelHeight / widthY);
	}

	private void OnGUI()
	{
		if (!CashCrazy.HelpControl.bShowTutorial)
		{
			if (bNoDarkCover)
			{
				GUI.skin = optionSkin;
				if (GUI.Button(TPScreenBase.Rect(0f, 0f, 80f, 40f), string.Empty, "speed" + CashCrazy.PlaySpeedSelected))
				{
					TPBase.SoundObject.PlayOne(3);
					// Cycles the speed 0, 1, 2 and back to 0, which also selects the button style
					// speed0 to speed2.
					CashCrazy.PlaySpeedSelected = (CashCrazy.PlaySpeedSelected + 1) % 3;
				}
				if (Time.timeScale == 0f)
				{
					// While paused, shows the yes/no window if it is flagged open, otherwise the
					// option window, unless help or a report pause is active.
					if (!CashCrazy.bHelpWindowOpen && !CashCrazy.bReportPause)
					{
						if (CashCrazy.bYesNoWindowOpen)
						{
							CashCrazy.yesNoWindow = GUI.Window(1, TPScreenBase.Rect(CashCrazy.oYesNoWindow), CashCrazy.YesNoWindowCall, string.Empty, "yesno_back");
						}
						else
						{
							CashCrazy.optionWindow = GUI.Window(0, TPScreenBase.Rect(CashCrazy.oOptionWindow), CashCrazy.OptionWindowCall, string.Empty, "option");
						}
					}
				}
				else if (GUI.Button(TPScreenBase.Rect(440f, 0f, 40f, 40f), string.Empty, "pause"))
				{
					TPBase.SoundObject.Play(3);
					if (Time.timeScale != 0f)
					{
						Time.timeScale = 0f;
					}
				}
			}
			GUI.skin = skin;
			GUI.depth = -10;
			// Tinting the full-screen box with the curtain colour makes it invisible when clear
			// and fully covering when black.
			GUI.color = CurtainColor[0];
			GUI.Box(TPScreenBase.Rect(0f, 0f, 480f, 320f), string.Empty);
		}
	}

	private void Update()
	{
		// Unity reports the Android back button as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AndroidBack();
		}
	}

	private void AndroidBack()
	{
		TPBase.SoundObject.Play(3);
		Debug.Log("Android Back<==============IndustrySelect");
		CashCrazy.LoadNextLevel("PlayerSelect");
	}
}

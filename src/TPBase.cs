/*
 * Holds the game's shared global state: the persistent game controller, audio objects, volumes,
 * the active tilt and touch controls, and save/load hooks. It also declares the delegates and
 * enums used elsewhere. TPTiltControl and TPTouchControl register themselves here in Awake.
 * TPGameControl calls the save hooks on quit.
 */
using UnityEngine;

#region game type & design

public static class TPBase
{
	public static TPGameControl GameControl;
	public static bool bSlowMachine = false;

	public static TPAudioData MusicObject;
	public static TPAudioData SoundObject;
	public static TPAudioData SoundObject3D;

	public static string NextLevelName = "title";

	public delegate void CALL_0_PARAM();

	/// <summary>
	/// Each hook starts as an empty method, so calling it does nothing until other code assigns a
	/// real delegate. This lets TPGameControl.OnApplicationQuit call the hooks without null checks.
	/// </summary>
	public static TPBase.CALL_0_PARAM SaveGameSetting = new TPBase.CALL_0_PARAM(emptySaveGameSetting);
	public static TPBase.CALL_0_PARAM SaveGameData = new TPBase.CALL_0_PARAM(emptySaveGameData);
	public static TPBase.CALL_0_PARAM LoadGameSetting = new TPBase.CALL_0_PARAM(emptyLoadGameSetting);
	public static TPBase.CALL_0_PARAM LoadGameData = new TPBase.CALL_0_PARAM(emptyLoadGameData);

	/// <summary>
	/// TPTiltControl.Awake reads this as its X offset when bXCalibrate is set, and
	/// TPTiltControl.Calibrate() overwrites it.
	/// </summary>
	public static float AngleCalibrate = -40;
	public static TPTiltControl TiltControl = null;
	public static bool bInvertTilt = false;
	public static TPTouchControl TouchControl = null;

	public static float MusicVolume = 1f;
	public static float SoundVolume = 1f;

	public static void LockRotateAndDark()
	{
	}

	public static void UnlockDark()
	{
	}

	public static void DetectMachineType()
	{
	}

	static void emptySaveGameSetting()
	{
	}

	static void emptySaveGameData()
	{
	}

	static void emptyLoadGameSetting()
	{
	}

	static void emptyLoadGameData()
	{
	}
}
#endregion

public delegate void NODECALLBACK(object node, object nodeMaster);
public delegate int NODECOMPARE(TPNode a, TPNode b);
public delegate void NODEREMOVE(TPLinkList Caller, TPNode rNode);

public enum Scene
{
	None = 0,

	Afro_mode_map,
	Award,
	Bald_mode_map,
	Credits,
	Help,
	IndustrySelect,
	Loading,
	PlayerSelect,
	Title,
}

public enum TPSpriteMode
{
	NOT_SPRITE = 0,
	SPRITE = 1,
	PLANE = 2,
	LASER = 4,
	BELT = 8,
	GUI_TEXTURE = 16
}

/// <summary>
/// Clip numbers of TPBase.SoundObject that callers name.
/// </summary>
public enum ClickedSound
{
	Button2 = 2,
	Button4 = 4,
	ElectionEffect1 = 19,
	ElectionEffect2 = 22,
}

public enum PLAYER_SELECT
{
	NONE = 0,
	OK = 1,
	CANCEL = 0xffff,
}

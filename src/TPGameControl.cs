/*
 * Keeps one controller across scene loads. It clears camera and vault data after each level load,
 * runs the save hooks on quit, and makes the screen follow the device between the two landscape
 * orientations.
 */
using UnityEngine;

/// <summary>
/// 只會存在 1 instance 在 first scene, 作為基礎和一些設定用
/// </summary>
public class TPGameControl : TPObject
{
    public override void TPObjectAwake()
    {
        // A second copy calls DieAll and returns before registering, so the controller already
        // stored in TPBase.GameControl stays the only one.
        if (TPBase.GameControl != null)
        {
            DieAll();
            return;
        }

        TPBase.GameControl = this;
        DontDestroyOnLoad(this);
    }

    public void DoLevelClear()
    {
        TPObjectSuper.ClearCameraData();
        TPObjectVault.ClearVaultData();
    }

    private void OnLevelWasLoaded(int level)
    {
        Debug.Log("############ Level loaded : " + level);

        DoLevelClear();
    }

    void OnApplicationQuit()
    {
        TPBase.SaveGameSetting();
        TPBase.SaveGameData();
    }

    void LateUpdate()
    {
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
    }
}

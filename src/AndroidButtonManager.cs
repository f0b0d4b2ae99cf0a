/*
 * Reacts to the Escape key, which is the Android back button, each frame. Only in the "title"
 * scene does it do anything.
 */
using UnityEngine;

public class AndroidButtonManager : MonoBehaviour {
	//check back button events in the android platform
	
	void Start () { 
	
	}
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) AndroidBack();
	}
	// Back Button Control
	void AndroidBack() {
		Debug.Log("Current Scene: " +  Application.loadedLevelName);
		
		switch( Application.loadedLevelName.ToString() )
		{
		case "title":
			Debug.Log("Android Back<==============title");
			// The checks run in priority order: close an open menu layer first, then unpause, and
			// only then ask to exit.
			if( StartTitle.MenuLayer != 0 )
			{
				TPBase.SoundObject.Play( 4 ) ;
				StartTitle.MenuLayer = 0 ;
			}
			else
			if( Time.timeScale == 0 )
			{
				Time.timeScale = 1 ;
				TPBase.SoundObject.Play( 3 ) ;
			}
			else
			{
				TPBase.SoundObject.Play( 4 ) ;
	            CashCrazy.AskGameExit();
			}
			break ;
		default:
			break;
		}
	}
}

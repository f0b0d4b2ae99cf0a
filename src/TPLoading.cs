/*
 * Loading screen: it optionally sets a font sized by TPScreenBase, then loads the level named by
 * TPBase.NextLevelName in the background.
 */
using UnityEngine;
using System.Collections;


public class TPLoading:MonoBehaviour {
	public Font useFont = null;
	public GameObject dot1;
	public GameObject dot2;
	public GameObject dot3;
	
	void Start() {
		if(useFont != null) {
			TPScreenBase.CameraAdjust(Camera.mainCamera); //@ロードの時にモバイルのみカメラの画角変更
			guiText.font = useFont;
			guiText.fontSize = TPScreenBase.adjustFontSize;
		}
		// Loading asynchronously keeps this screen rendering meanwhile.
		Application.LoadLevelAsync(TPBase.NextLevelName);
	}
	
	Font LoadFont() {
		// Picks the largest font not above adjustFontSize, e.g. 22 gives arialbd20.
		if(TPScreenBase.adjustFontSize < 20)
			return (Font)Resources.Load("Fonts/arialbd16", typeof(Font));
		
		if(TPScreenBase.adjustFontSize < 24)
			return (Font)Resources.Load("Fonts/arialbd20", typeof(Font));
		
		if(TPScreenBase.adjustFontSize < 28)
			return (Font)Resources.Load("Fonts/arialbd24", typeof(Font));
		
		return (Font)Resources.Load("Fonts/arialbd28", typeof(Font));
	}
	
	IEnumerator logo_load() {
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.5f);
		// Restarting itself makes the 1.5-second cycle repeat indefinitely.
		yield return StartCoroutine("logo_load");
	}
	
}

/*
 * Fits the button texture to the screen, then recomputes its hit range from the new inset.
 */
using UnityEngine;

public class InvestTextureButton : TPTextureButton {
	
	#region Unity
	void Start () {		
		TPScreenBase.PixelInset(guiTexture);
		ResetButtonRange();
    }
	#endregion
}

/*
 * Wraps the investment number display and its texture buttons. It hit-tests a position against the
 * buttons, tints them, and shows or hides the panel, clearing the number whenever the panel is
 * hidden.
 */
using UnityEngine;

public class InvestControl : TPObject {
	public InvestNumber number;
	public InvestTextureButton[] Buttons;
	
	public GUITexture backTexture;
	
	/// <summary>
	/// Returns the index of the first button that reports down at checkPos, or -1 when none does.
	/// </summary>
	public int WhichButtonPressed(Vector2 checkPos) {
		
		for(int t=0; t<Buttons.Length; t++) {
			if(Buttons[t].IsButtonDown(checkPos)) {
				return t;
			}
		}
		return -1;
	}
	
	#region Unity ...
	void Start() {
		TPScreenBase.PixelInset(backTexture);
		Active(false);
	}
	#endregion
	
	#region Fuctions
	public void AllButtonUp() {
		for(int t=0; t<Buttons.Length; t++) {
			Buttons[t].Up();
		}
	}
	
	/// <summary>
	/// Enabled buttons get the darker grey tint and disabled ones the lighter grey; both are half
	/// transparent.
	/// </summary>
	public void SetButtonEnableColor(int i, bool benable) {
		if(benable) {
			Buttons[i].SetColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		}
		else {
			Buttons[i].SetColor(new Color(0.7f, 0.7f, 0.7f, 0.5f));
		}
	}
	
	public void Show(bool bAct) {
		if(!bAct) {
			number.SetString(null);
		}
		
		Active(bAct);
	}
	
	public void SetString(string str) {
		number.SetString(str);
	}
	
	public void SetNumber(int num) {
		number.SetNumber(num);
	}
	
	public void SetNumberNoChange(int num) {
		number.SetNumberNoChange(num);
	}
	#endregion
}

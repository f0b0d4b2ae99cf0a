/*
 * Shows a number or text on the investment panel and picks a material for it. Plus is used for
 * zero and positive numbers, Minus for negative ones, and NoChange for text and for
 * SetNumberNoChange.
 */
using UnityEngine;

public class InvestNumber : TextureNumber {
	public Material Plus;
	public Material Minus;
	public Material NoChange;
	
	/// <summary>
	/// Uses a fixed pixel inset taken from the shared number inset.
	/// </summary>
	override public void TPObjectAwake() {
		base.TPObjectAwake();
		
		bUseFixedPixelInset = true;
		PixelInset = TPScreenBase.PixelInset(CashCrazy.NumberTexturePixelInset);
	}
	
	// Use this for initialization
	void Start() {
		Scale(new Vector3(0.37f, 0.4f));
	}

	#region Fuctions	
	public void SetString(string str) {
		SetMaterial(NoChange);
		SetText(str);
	}
	
	public void SetNumberNoChange(int num) {
		SetMaterial(NoChange);
		SetText(num.ToString());
	}
	
	public void SetNumber(int num) {
		if(num >= 0) {
			SetMaterial(Plus);
		}
		else {
			SetMaterial(Minus);
		}
	
		SetText(num.ToString());
	}
	#endregion
}

/*
 * Holds the digit and symbol textures for drawn numbers. Awake replaces any vault registered
 * earlier and stores the comma width as a fraction of screen width, so 12 pixels on 960 gives
 * 0.0125. It then deactivates its own object.
 */
using UnityEngine;

public class NumberTextureVault : MonoBehaviour {
	public Texture2D[] Number = new Texture2D[10];
	public Texture2D Comma;
	public Texture2D Minus;
	public Texture2D Multiple;
	public Texture2D Plus;
	public Texture2D Dot;
	
	public float Space;
	
	#region Unity
	void Awake() {
		if(CashCrazy.NumberTextureVault != null) {
			Destroy(CashCrazy.NumberTextureVault.gameObject);
		}
		
		CashCrazy.NumberTextureVault = this;
		Space = (float)Comma.width / Screen.width;
		
		this.gameObject.active = false;
	}
	#endregion
}

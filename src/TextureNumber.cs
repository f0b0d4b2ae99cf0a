/*
 * Draws a short numeric string as a row of child GUITexture glyphs. SetText returns the old glyphs
 * to a static vault shared by every instance. It then takes a reused or new glyph for each
 * character, advances a running x in virtual-screen units, and aligns the row if asked. Update
 * reapplies color, scale and z to every glyph whenever any cached value changes, so Scale takes
 * effect on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureNumber : TPObject {
	public Material material; // Texture Foreground
	
	public bool bCenterX;
	public bool bRightX;
	
	public bool bUseFixedPixelInset;
	public Rect PixelInset;

	private GUITexture[] Text; // once created, text not changeable; make new component and text if change needed;
	private float[] TextX; // actual text position.
	private int TextUsed;

	private class texData {
		public float x;
		public Texture2D tex;
		public texData(float _x, Texture2D _tex) {
			x = _x;
			tex = _tex;
		}
	}
	static TPObjectVault	Vault = new TPObjectVault();
	Component VaultNewObject(object data) {
		
		texData	d = (texData) data;

		GameObject	go = new GameObject("_TN");
		TPUnity.SetParent(gameObject, go);
		go.transform.localPosition = new Vector3(d.x * oldScale.x, 0, thisTransform.position.z);
		
		GUITexture	t = (GUITexture) go.AddComponent(typeof(GUITexture));
		t.texture = d.tex;
		t.pixelInset = GetPixelInset(t.texture);
		t.color = oldColor;
		go.transform.localScale = TextScale(t, oldScale);
		
		return t;

	}	
	void VaultReuseReset(Component obj, object data) {
		
		texData	d = (texData) data;
		
		GUITexture	t = (GUITexture) obj;
		
		GameObject	go = t.gameObject;

		TPUnity.SetParent(gameObject, go);
		go.transform.localPosition = new Vector3(d.x * oldScale.x, 0, thisTransform.position.z);

		t.texture = d.tex;
		t.pixelInset = GetPixelInset(t.texture);
		t.color = oldColor;
		go.transform.localScale = TextScale(t, oldScale);
	
	}
	/// <summary>
	/// x advances by the glyph's pixel width as a fraction of the virtual screen width. For
	/// example, a 32-pixel glyph on a 1024-wide virtual screen adds 0.03125. The arrays start at 8
	/// entries and grow by 8 when full.
	/// </summary>
	void GetNewTexture(ref float x, Texture2D tex) {
		texData d = new texData(x, tex);
		
		GUITexture gt = (GUITexture) Vault.ReuseComponent(VaultNewObject, VaultReuseReset, d);
		
		if (Text == null) {
			Text = new GUITexture[8];
			TextX = new float[8];
			TextUsed = 0;
		} else if (TextUsed >= Text.Length) {
			GUITexture[] t = Text;
			float[] f = TextX;
			
			Text = new GUITexture[Text.Length + 8];
			TextX = new float[Text.Length + 8];
			
			t.CopyTo(Text, 0);
			f.CopyTo(TextX, 0);
		}
		
		Text[TextUsed] = gt;
		TextX[TextUsed] = d.x;
		x += (gt.pixelInset.width / TPScreenBase.VirtualScreen.width);
		TextUsed += 1;
	}
	bool ColorEqual(Color a, Color b) {
		if (a.a != b.a) return false;
		if (a.r != b.r) return false;
		if (a.g != b.g) return false;
		if (a.b != b.b) return false;
		return true;
	}
	Vector3 TextScale(GUITexture et, Vector3 s) {
		Vector3 v = new Vector3(et.pixelInset.width / TPScreenBase.VirtualScreen.width, et.pixelInset.height / TPScreenBase.VirtualScreen.height);
		// Gives (s − 1) times the glyph's screen fraction. GUITexture adds localScale times screen
		// size to its pixel inset, so on a screen matching the virtual size s = 2 doubles the
		// drawn size and s = 0 cancels it.
		if (s.x == 0) v.x = -v.x; else v.x = s.x * v.x - v.x;
		if (s.y == 0) v.y = -v.y; else v.y = s.y * v.y - v.y;		
		
		return v;
	}
	Rect GetPixelInset(Texture et) {
		
		// A fixed inset keeps the texture's aspect at the fixed height, so a 64×32 texture at
		// height 48 becomes 96 wide. In both cases x is offset by half the width gained from
		// scale.
		if (bUseFixedPixelInset) {
			float rt = PixelInset.height / et.height;
			float pw = et.width * rt;
			
			return new Rect((oldScale.x * pw - pw) / 2, 0, pw, PixelInset.height);
		}
		
		return new Rect((oldScale.x * et.width - et.width) / 2, 0, et.width, et.height);
	}
	public void SetText(string str) {
		if (Text != null) {
			foreach (GUITexture g in Text) {
				// Glyphs fill the array from the front, so the first null slot marks the end of
				// the used part.
				if (g == null) break;
				Vault.RecycleComponent(g);
			}
			Text = null;
			TextX = null;
		}
		
		if (str == null || str.Length <= 0) return;
		
		float x = 0;
		
		for (int i = 0; i < str.Length; i++) {
			char c = str[i];
			
			if (char.IsDigit(c)) {
				// Subtracting 48, the code of '0', turns a digit character into its index in
				// Number. Characters the switch below does not list produce nothing.
				GetNewTexture(ref x, CashCrazy.NumberTextureVault.Number[c - 48]);
				continue;
			}
			
			switch (c) {
			case '.': GetNewTexture(ref x, CashCrazy.NumberTextureVault.Dot); break;
			case ',': GetNewTexture(ref x, CashCrazy.NumberTextureVault.Comma); break;
			case '-': GetNewTexture(ref x, CashCrazy.NumberTextureVault.Minus); break;
			case '+': GetNewTexture(ref x, CashCrazy.NumberTextureVault.Plus); break;
			case 'x': GetNewTexture(ref x, CashCrazy.NumberTextureVault.Multiple); break;
			case 'X': GetNewTexture(ref x, CashCrazy.NumberTextureVault.Multiple); break;
			case '*': GetNewTexture(ref x, CashCrazy.NumberTextureVault.Multiple); break;
			case ' ': x += CashCrazy.NumberTextureVault.Space; break;
			}
		}
		
		if (TextUsed > 0) {
			// Centering shifts every glyph left by half the run width, and right-alignment shifts
			// it by the whole width. For example, x = 0.1 moves the glyphs by −0.05 or −0.1.
			if (bCenterX) Align(-x * 0.5f);
			else if (bRightX) Align(-x);
		}
	}
	void Align(float m) {
		for (int i = 0; i < TextUsed; i++) {
			TextX[i] += m;
			Text[i].transform.localPosition = new Vector3(TextX[i] * oldScale.x, 0, oldZ);
		}
	}
	Vector3[] newScale = new Vector3[1];
	public void Scale(Vector3 s) {
		newScale[0] = s;
	}
	public void SetMaterial(Material newMat) {
		material = newMat;
		
		if (material != null) {
			SetColor(material.color);
		}
	}
	Color oldColor;
	Vector3 oldScale;
	float oldZ;
	void Update() {
		if ((oldZ != thisTransform.position.z) || (oldScale != newScale[0]) || !ColorEqual(oldColor, GetColor())) {
	 		oldColor = GetColor();
			oldScale = newScale[0];
			oldZ = thisTransform.position.z;
			
			if (Text != null) {
				int i = 0;
				foreach (GUITexture t in Text) {
					if (t == null) break;
					t.color = oldColor;
					t.transform.localScale = TextScale(t, oldScale);
					t.transform.localPosition = new Vector3(TextX[i] * oldScale.x, 0, oldZ);
					t.pixelInset = GetPixelInset(t.texture);
					i++;
				}
			}
		}
	}
	public override void TPObjectAwake() {
		newScale[0] = new Vector3(1, 1, 1);
		if (material == null) {
			SetColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		} else {
			SetColor(material.color);
		}
	}
}

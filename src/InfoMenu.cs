/*
 * Shows the end-of-turn report for the current player, then a comparison of all three players'
 * total assets. ShowInfo stores a OneTurnInfo and computes its summary. It then gives the two
 * player figures to the two players other than the current one and stretches the background to the
 * view. OnGUI first draws the turn breakdown. For a human player, the next button calls
 * ShowTotalAsset, which moves the figures, starts the colour cycling and places a reward effect at
 * the top player. A second press calls EndShow, which unregisters the panel from the map and
 * removes it.
 */
using UnityEngine;

public class InfoMenu : TPObject {
	public GUISkin skin;
	public GameInterface3DPlayer[] Players;
	private OneTurnInfo info;
	public Camera viewCamera;
	
	public MeshRenderer background;
	
	/// <summary>
	/// Bar colour for each player index 0 to 2, used by the share bars in the total-assets view.
	/// </summary>
	Color[] colorWho = new Color[3] {
		TPMath.Color255(162, 219, 51),
		TPMath.Color255(100, 168, 255),
		TPMath.Color255(228, 23, 23)
	};
	
	/// <summary>
	/// The reward effect created by TopEmit; EndShow destroys it.
	/// </summary>
	private GameObject emitter;
	/// <summary>
	/// Index of the player whose turn is reported; the other two players are reached by skipping
	/// this index.
	/// </summary>
	private int nowWho;
	
	const string strHuman = "Human";
	const string strComputer = "A.I.";
	
	/// <summary>
	/// Colour of the flashing "Top 1" label, stepped by Thread_Color.
	/// </summary>
	private Color topColor;
	
	/// <summary>
	/// False shows the turn breakdown, true the total-assets view; only ShowTotalAsset sets it, and
	/// nothing in this class clears it.
	/// </summary>
	private bool bTotalAsset;
	
	#region Threads
	/// <summary>
	/// Steps through seven colours, 0.05 s each, so a full round takes 0.35 s; the loop has no exit
	/// of its own.
	/// </summary>
	System.Collections.IEnumerator Thread_Color(TPCode t) {
		while(true) {
			topColor = Color.red; yield return t.Idle(0.05f);
			topColor = Color.black; yield return t.Idle(0.05f);
			topColor = Color.green; yield return t.Idle(0.05f);
			topColor = Color.cyan; yield return t.Idle(0.05f);
			topColor = Color.blue; yield return t.Idle(0.05f);
			topColor = Color.white; yield return t.Idle(0.05f);
			topColor = Color.yellow; yield return t.Idle(0.05f);
		}
	}
	#endregion

	#region Override
	void Start() {
		TPScreenBase.GUISkin(skin);
	}
	/// <summary>
	/// Registers this panel with the map, which must be a Map_AFRO for the cast to succeed; EndShow
	/// clears the same reference.
	/// </summary>
	public override void TPObjectAwake() {
		if(CashCrazy.Map != null) {
			((Map_AFRO)CashCrazy.Map).InfoMenu = this;
		}
	}
	#endregion

	public void SetCamera(Camera c) {
		viewCamera = c;
	}
	
	#region Fuctions
	/// <summary>
	/// A null info leaves the panel empty, but OnGUI still draws the next button for a human
	/// player, and the total-assets view then marks no top player.
	/// </summary>
	public void ShowInfo(OneTurnInfo _info) {
		info = _info;
		if(info == null) return;
		// The summary is computed here so that OnGUI can later read info.Summary.
		info.CalcSummary();
		SetForWhoNow();
		
		// calc this object scale
		Vector3 min = viewCamera.WorldToScreenPoint(
			new Vector3(background.bounds.min.x, background.bounds.min.y, background.bounds.min.z)
			);
		// Together with min, the screen positions of the background's bounding corners give its
		// width and height on screen in pixels.
		Vector3 max = viewCamera.WorldToScreenPoint(
			new Vector3(background.bounds.max.x, background.bounds.max.y, background.bounds.max.z)
			);
		// The pixel size is whole pixels, but the view size is a float, so the scale is not
		// truncated: a 960-pixel view and a 320-pixel-wide background give 3, a wider one 0.5.
		int width = (int)(max.x - min.x);
		int height = (int)(max.y - min.y);
		
		background.transform.localScale = new Vector3(
			viewCamera.pixelWidth / width, 
			1, 
			viewCamera.pixelHeight / height
			);
	}
	
	/// <summary>
	/// Maps display slot t (0 or 1) to the t-th player other than nowWho. With nowWho 1, slot 0
	/// gets player 0 and slot 1 gets player 2. With nowWho 0, the slots get players 1 and 2. Each
	/// slot's figure takes that player's index and head.
	/// </summary>
	public void SetForWhoNow() {
		if(Players == null) return;
		if(CashCrazy.Map == null) return;
		
		int player = 0;
		nowWho = CashCrazy.Map.whoNow;
	
		for(int t=0; t<2; t++, player++) {
			// A missing slot is skipped, but the loop increment still advances player, so the next
			// slot keeps its own mapping.
			if(Players[t] == null) continue;
				
			if(player == nowWho) {
				player++;	
			}
			Players[t].SetWho(player);
			Players[t].SetHeadNoEffect(CashCrazy.Map.Players[player].Head);
		}
	}

	/// <summary>
	/// Unregisters from the map first, plays the closing sound, destroys the reward effect, and
	/// only then removes this object with DieAll.
	/// </summary>
	public void EndShow() {
		if(CashCrazy.Map != null) {
			((Map_AFRO)CashCrazy.Map).InfoMenu = null;
		}
		
		TPBase.SoundObject.PlayOne(8);
		
		if(emitter != null) {
			Object.Destroy(emitter);
			emitter = null;
		}
		DieAll();
	}
	
	void TopEmit(Vector3 v) {
		// Does nothing while an effect exists, so repeated calls keep a single effect.
		if(emitter != null) return;
		
		emitter = NewGameObject(
			CashCrazy.SpriteEmitter.InterfaceRewardEmitter,
			v);
	}
	
	public void ShowTotalAsset() {
		TPBase.SoundObject.PlayOne(8);
		
		nowWho = CashCrazy.Map.whoNow;
		int player = 0;
		bTotalAsset = true;
		
		NewThread(Thread_Color);
		
		// Uses the same slot-to-player mapping as SetForWhoNow, so each figure's top-player check
		// uses that figure's own player.
		for(int t=0; t<2; t++, player++) {
			if(Players[t] == null) continue;
			
			if(player == nowWho) {
				player++;	
			}
			
			
			Vector3 v = Players[t].GetRealPos();
			
			// Slot 0 goes to 70% and slot 1 to 40% of the view height, 12% in from the left, at
			// depth 70.
			v = viewCamera.ScreenToWorldPoint(new Vector3(
				viewCamera.pixelWidth * 0.12f, 
				viewCamera.pixelHeight * (0.7f - (t * 0.3f)),
				70
				));
			Players[t].MoveTo(v);
			
			if(info != null && info.topTotalAssetWho == player) {
				TopEmit(v);
			}
		}
		
		// The current player has no slot in Players, so its effect is placed at the interface's
		// own player figure.
		if(info != null && info.topTotalAssetWho == nowWho) {
			TopEmit(CashCrazy.GameInterface.Player.GetRealPos());
		}
		
	}
	#endregion

	#region GUI
	void OnGUI() {
		
		GUI.skin = skin;
		
		if(CashCrazy.PlayerIsHuman[nowWho]) {
			// The first press switches to the total-assets view and the second ends the panel; the
			// return stops drawing once EndShow has run.
			if(GUI.Button(TPScreenBase.Rect(384, 232, 64, 64), string.Empty, "next")) {
				if(bTotalAsset) {
					EndShow();
					return;
				}
				else {
					ShowTotalAsset();
				}
			}
		}
		
		if(info == null) return;
		
		Color colorGray = TPMath.Color255(22, 67, 118);
		int player = 0;

		GUI.color = colorGray;
		
		// The two other players are listed first in index order, and the current player is listed
		// below the rule line. Each row has a name, a background bar, a coloured share bar and the
		// amount.
		if(bTotalAsset) {
			GUI.Label(TPScreenBase.Rect(120, 20, 340, 20), "THE TOTAL ASSETS OF EVERYONE", "infomenu");
			
			if(player == nowWho) {
				player++;	
			}
			
			// The top player's name moves from x 100 to x 160, leaving room for the "Top 1" label
			// drawn at x 100.
			GUI.Label(TPScreenBase.Rect(info.topTotalAssetWho == player ? 160 : 100, 70, 260, 20), 
				CashCrazy.PlayerName[player], "infomenu");
			GUI.color = Color.white;
			GUI.Label(TPScreenBase.Rect(100, 90, 284, 20), string.Empty, "assetback");	// back 280 fade out 4
			// The share bar is drawn only for a positive total. Its length is the share of the sum
			// times 280, and it ends at x 382. For example, 3,000 of a 12,000 sum gives 70, so the
			// bar spans x 312 to 382.
			if(info.TotalAsset[player] > 0) {
				GUI.color = colorWho[player];
				float len = (float)info.TotalAsset[player] / info.SumTotalAsset * 280;
				GUI.Label(TPScreenBase.Rect(382 - len, 92, len, 16), string.Empty, "asset");
			}
			GUI.color = Color.white;
			GUI.Label(TPScreenBase.Rect(260, 90, 120, 20), info.TotalAsset[player].ToString("N0"), "window");
			GUI.color = colorGray;
			
			if(info.topTotalAssetWho == player) {
				GUI.color = topColor;
				GUI.Label(TPScreenBase.Rect(100, 70, 60, 20), "Top 1", "infomenu");
				GUI.color = colorGray;
			}
			
			// Moves to the second other player, again skipping the current one.
			player++;
			if(player == nowWho) {
				player++;	
			}
			
			GUI.Label(TPScreenBase.Rect(info.topTotalAssetWho == player ? 160 : 100, 150, 260, 20), 
				CashCrazy.PlayerName[player], "infomenu");
			GUI.color = Color.white;
			GUI.Label(TPScreenBase.Rect(100, 170, 284, 20), string.Empty, "assetback");	// back 280 fade out 4
			if(info.TotalAsset[player] > 0) {
				GUI.color = colorWho[player];
				float len = (float)info.TotalAsset[player] / info.SumTotalAsset * 280;
				GUI.Label(TPScreenBase.Rect(382 - len, 172, len, 16), string.Empty, "asset");
			}
			GUI.color = Color.white;
			GUI.Label(TPScreenBase.Rect(260, 170, 120, 20), info.TotalAsset[player].ToString("N0"), "window");
			if(info.topTotalAssetWho == player) {
				GUI.color = topColor;
				GUI.Label(TPScreenBase.Rect(100, 150, 60, 20), "Top 1", "infomenu");
				GUI.color = colorGray;
			}
			
			GUI.color = colorGray;
			GUI.Label(TPScreenBase.Rect(60, 214, 350, 8), new string('_', 30));
			
			GUI.Label(TPScreenBase.Rect(info.topTotalAssetWho == nowWho ? 160 : 100, 232, 260, 20), 
				CashCrazy.PlayerName[nowWho], "infomenu");
			GUI.color = Color.white;
			GUI.Label(TPScreenBase.Rect(100, 252, 284, 20), string.Empty, "assetback");	// back 280 fade out 4
			if(info.TotalAsset[nowWho] > 0) {
				GUI.color = colorWho[nowWho];
				float len = (float)info.TotalAsset[nowWho] / info.SumTotalAsset * 280;
				GUI.Label(TPScreenBase.Rect(382 - len, 254, len, 16), string.Empty, "asset");
			}
			GUI.color = Color.white;
			GUI.Label(TPScreenBase.Rect(260, 252, 120, 20), info.TotalAsset[nowWho].ToString("N0"), "window");
			if(info.topTotalAssetWho == nowWho) {
				GUI.color = topColor;
				GUI.Label(TPScreenBase.Rect(100, 232, 60, 20), "Top 1", "infomenu");
			}
			
			// The tutorial for this view shows only in tutorial mode, while its help flag is set,
			// and when the current player is human.
			if(CashCrazy.bTutorial &&
				CashCrazy.HelpControl[TutorialList.InfomenuTotalAsset] &&
				CashCrazy.PlayerIsHuman[nowWho]) {
				CashCrazy.HelpControl.ShowTutorial(TutorialList.InfomenuTotalAsset);
			}
		}
		else {
		
			GUI.Label(TPScreenBase.Rect(80, 20, 360, 20), "IN THIS TURN, " + CashCrazy.PlayerName[nowWho] + " HAS ...");
			
			// 收益
			GUI.Label(TPScreenBase.Rect(240, 45, 160, 20), "Paid To:", "infomenu");
			GUI.Label(TPScreenBase.Rect(50, 45, 160, 20), "Income:", "infomenu");
			GUI.Label(TPScreenBase.Rect(120, 65, 90, 20), info.Income.ToString("N0"), "window");

			// 租金
			GUI.Label(TPScreenBase.Rect(50, 85, 160, 20), "Cost:", "infomenu");
			// Cost, Invested, PassFee and StayFee are negated for display, so a stored 500 shows
			// as -500; Income, Bonus and Summary are shown as stored.
			GUI.Label(TPScreenBase.Rect(120, 105, 90, 20), (-info.Cost).ToString("N0"), "window");
			
			// 投資
			GUI.Label(TPScreenBase.Rect(50, 125, 220, 20), 
				info.Invested >= 0 ? "Invested / Maintained:" : "Deducted:");
			// A non-negative Invested is labelled "Invested / Maintained" and a negative one
			// "Deducted"; the bonus label below reads "Bonus" or "Lost" by the same sign rule.
			GUI.Label(TPScreenBase.Rect(120, 150, 90, 20), (-info.Invested).ToString("N0"), "window");

			// 投資獎勵 & 走過起點 & etc
			GUI.Label(TPScreenBase.Rect(50, 175, 220, 20), 
				"Investing " + (info.Bonus >= 0 ? "Bonus:" : "Lost:"), 
				"infomenu");
			GUI.Label(TPScreenBase.Rect(120, 200, 90, 20), info.Bonus.ToString("N0"), "window");
			
			// Summary
			GUI.Label(TPScreenBase.Rect(60, 224, 350, 8), new string('_', 30));
			GUI.Label(TPScreenBase.Rect(70, 232, 160, 20), "Summary:", "infomenu");
			GUI.Label(TPScreenBase.Rect(240, 232, 120, 20), info.Summary.ToString("N0"), "window");
			
			// 其他人過路其來
			if(player == nowWho) {
				player++;	
			}
			
			// Lists what each other player paid during this turn, in index order, skipping the
			// current player.
			GUI.Label(TPScreenBase.Rect(280, 70, 260, 20), CashCrazy.PlayerName[player]);
			GUI.Label(TPScreenBase.Rect(280, 94, 80, 20), "Pass Fee:", "infomenu");
			GUI.Label(TPScreenBase.Rect(330, 94, 90, 20), (-info.PassFee[player]).ToString("N0"), "window");
			// The stay-fee row appears only when that fee is non-zero.
			if(info.StayFee[player] != 0) {
				GUI.Label(TPScreenBase.Rect(280, 114, 80, 20), "Stay Fee:", "infomenu");
				GUI.Label(TPScreenBase.Rect(330, 114, 90, 20), (-info.StayFee[player]).ToString("N0"), "window");
			}
			
			player++;
			if(player == nowWho) {
				player++;	
			}
			
			GUI.Label(TPScreenBase.Rect(280, 150, 260, 20), CashCrazy.PlayerName[player]);
			GUI.Label(TPScreenBase.Rect(280, 174, 80, 20), "Pass Fee:", "infomenu");
			GUI.Label(TPScreenBase.Rect(330, 174, 90, 20), (-info.PassFee[player]).ToString("N0"), "window");
			if(info.StayFee[player] != 0) {
				GUI.Label(TPScreenBase.Rect(280, 194, 80, 20), "Stay Fee:", "infomenu");
				GUI.Label(TPScreenBase.Rect(330, 194, 90, 20), (-info.StayFee[player]).ToString("N0"), "window");
			}
		}
		
	}
	#endregion
}

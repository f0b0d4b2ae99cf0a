/*
 * Holds the tutorial pages for the two game modes as tables of TUTORIAL_ITEM. Each page has a
 * highlight rectangle, a message box rectangle, the text and an optional next index. The Tutorial
 * indexer picks the table by CashCrazy.ScoreVault.GameMode on every read, so the same index means
 * a different page in each mode, and it returns null outside the table. Pages link into chains
 * through nextIdx, an index into the same table, and -1 ends a chain. TutorialList names one index
 * that callers use directly.
 */
using UnityEngine;

/// <summary>
/// One tutorial page. Its fields are public and mutable, so they can be changed per page after
/// construction.
/// </summary>
public class TUTORIAL_ITEM
{
	/// <summary>
	/// Builds a page that ends its chain, so nextIdx is -1; every page starts active.
	/// </summary>
	public TUTORIAL_ITEM(Rect cb, Rect mb, string m) {
		bActive = true;
		circleBox = cb;
		msgBox = mb;
		msg = m;
		nextIdx = -1;
	}
	/// <summary>
	/// Builds a page that links on to page next of the same table; next is stored without a range
	/// check.
	/// </summary>
	public TUTORIAL_ITEM(Rect cb, Rect mb, int next, string m) {
		bActive = true;
		circleBox = cb;
		msgBox = mb;
		msg = m;
		nextIdx = next;
	}
	/// <summary>
	/// Both constructors set this to true, so no page in the tables starts inactive.
	/// </summary>
	public bool	bActive;
	/// <summary>
	/// Highlight rectangle. Many pages use (2000, 2000, 0, 0), which has zero size and lies far
	/// beyond every other rectangle in the tables.
	/// </summary>
	public Rect	circleBox;
	/// <summary>
	/// Message box rectangle in Rect order x, y, width, height; for example, (100, 40, 300, 250) is
	/// 300 wide and 250 high, starting at x 100.
	/// </summary>
	public Rect	msgBox;
	public string msg;
	/// <summary>
	/// Index of the following page in the same table, or -1. In these tables every value is either
	/// -1 or a valid index of the page's own table.
	/// </summary>
	public int	nextIdx;
}

/// <summary>
/// Tutorial steps that callers show by name.
/// </summary>
public static class TutorialList
{
	/// <summary>
	/// The total assets screen, the last step of the mode 0 table.
	/// </summary>
	public const int InfomenuTotalAsset = 37;
}

/// <summary>
/// Owns both page tables as instance fields, so each Tutorial builds its own arrays and items, and
/// changing a page in one instance does not affect another.
/// </summary>
public class Tutorial
{
	/// <summary>
	/// The indexer is read-only, but the item it returns is the stored object itself because
	/// TUTORIAL_ITEM is a class, so changes to its fields persist in this instance.
	/// </summary>
	public TUTORIAL_ITEM this[int i] {
		get {
			// GameMode 0 selects items_AFRO, and every other value, including the -1 that the
			// title screen sets, selects items_BALD. The mode is read on each access, so a mode
			// change switches tables for the next read.
			if (CashCrazy.ScoreVault.GameMode == 0) {
				// Out-of-range indexes, including -1, give null instead of throwing, so callers
				// must handle null. For example, in mode 0 index 38 is null because the table
				// holds 38 pages, 0 to 37.
				if (i < 0 || i >= items_AFRO.Length)
					return null;
				return items_AFRO[i];
			}
			else {
				// items_BALD holds 13 pages, so 12 is the last valid index, and
				// TutorialList.InfomenuTotalAsset (37) gives null here.
				if (i < 0 || i >= items_BALD.Length)
					return null;
				return items_BALD[i];
			}
		}
	}

	/// <summary>
	/// Mode 0 pages, 38 in all. Chains follow nextIdx, not array order: 0 goes to 24 and ends; 4
	/// goes to 5, then 6; 7 goes to 8, 25, 26 and 9, then 10 up to 16; 19 goes to 20, 21, 22 and
	/// 31. Pages 2 and 3 both lead into 32, which continues to 33, 36 and 34, so chains can share a
	/// tail. Inserting or reordering entries shifts indexes and breaks these links and
	/// TutorialList.
	/// </summary>
	public TUTORIAL_ITEM[]	items_AFRO = new TUTORIAL_ITEM[]{
		new TUTORIAL_ITEM(new Rect(100, 100, 0, 0), new Rect(100, 40, 300, 250), 24,
			"Welcome to the world of Cash Crazy!\n\nThis tutorial will show you how to play Normal Mode.\n\nIf you don't need this guide," +
			" you can disable it in the 'Options' page of the Main Menu"            
			),
		new TUTORIAL_ITEM(new Rect(-10, 40, 128, 128), new Rect(120, 30, 300, 240), 27,
			"These are the 'Cash & Rank' bars.\n\nThe bars' colours represent which bar belongs to which player.\n\nThe protruding bar indicates the player whose turn it currently is." 
			),
		new TUTORIAL_ITEM(new Rect(330, 50, 148, 148), new Rect(10, 120, 380, 200), 32,
		    "You are now landing on assets owned by another player. \n\nEach time you land on another player's asset, you will have to pay a Pass Fee to the owner. This is done automatically.\n\nThe value of the Pass Fee depends on the value of the asset that you land on."
			),
		new TUTORIAL_ITEM(new Rect(330, 50, 148, 148), new Rect(80, 20, 360, 240), 28,
			"Right now, you are landing on your current assets. Each time you land on one of your assets, a number of things happen:" +
			"\n\n1 - You will automatically invest in the asset if you have the money to do so. The amount invested depends on the asset value.\n" +
			"\nThe higher the value of the asset, the higher the investment."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(40, 10, 400, 290), 5,
			"If your move ends with you landing and staying on another player's asset, you need to pay the Stay Fee. You will also be presented with the choice to Acquire the asset." +
			"\n\nTo acquire the asset, you will need to pay an amount higher than it's current value.\n\nOnce bought, part of the transaction amount will be paid to the original owner, with the rest being used to increase the value of the asset."
			),
		new TUTORIAL_ITEM(new Rect(265, 125, 128, 128), new Rect(40, 40, 300, 100), 6,
			"If you touch 'Ok', you will acquire the asset."
			),
		new TUTORIAL_ITEM(new Rect(170, 130, 128, 128), new Rect(40, 40, 300, 100),
			"If you touch 'Pass', you will not acquire the asset and your current turn will end.."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(50, 10, 420, 200), 8,
			"If you land and stay on one of your assets at the end of your move, you can choose to Invest or Deduct.\n\nIf you Invest, the asset will be upgraded and the value of the asset will increase. If you choose to Deduct; lower the investment amount."
			+ " This will lower the value of the asset, and add the cash to your total."
			),
		new TUTORIAL_ITEM(new Rect(350, 220, 128, 128), new Rect(80, 180, 300, 100), 25,
			"This is the building which is currently selected."
			),
		new TUTORIAL_ITEM(new Rect(175, 190, 128, 128), new Rect(40, 80, 400, 120), 10,
			"This is the current asset value.\n\nThe asset value is the land value plus the building value."
			),
		new TUTORIAL_ITEM(new Rect(200, 256+0, 64, 64), new Rect(40, 20, 400, 200), 11,
			"This is the current Neighbour value (N.S.E) that is calculated using the building value of the immediate neighbours of this asset. The Neighbour value depends on the type of asset it is.\n\nFor example, a Parking Lot is a positive bonus when next to a Mall or Residence, but a negative when next to a Restaurant or Office."
			),
		new TUTORIAL_ITEM(new Rect(200, 256+0, 64, 64), new Rect(40, 20, 400, 200), 12,
			 "When the sum of the Neighbour value is calculated, if it is higher than zero, your asset will generate more Income.\nIf the sum is less than zero, it will make your asset generate more Cost, meaning that you have to pay more to keep the asset."
			),
		new TUTORIAL_ITEM(new Rect(200, 256+0, 64, 64), new Rect(40, 20, 400, 200), 13,
			"Buildings of the same type have no impact on each other.\n\nAnd Grassland has varying negative impacts on all other asset types, besides other Grassland."
			),
		new TUTORIAL_ITEM(new Rect(270, 40, 128, 128), new Rect(40, 40, 240, 100), 14,
			"If you touch the '+' button, the value of the investment will increase, upgrading the asset."
			),
		new TUTORIAL_ITEM(new Rect(270, 80, 128, 128), new Rect(20, 40, 260, 100), 15,
			"If you touch the '-' button, the value will decrease and the asset will be downgraded."
			),
		new TUTORIAL_ITEM(new Rect(265, 125, 128, 128), new Rect(40, 40, 300, 100), 16,
			"If you touch 'Ok', the transaction will take place."
			),
		new TUTORIAL_ITEM(new Rect(170, 130, 128, 128), new Rect(40, 40, 300, 100),
		    "If you touch 'Pass', there will be no change to the asset and your turn will end."
			),
		new TUTORIAL_ITEM(new Rect(143, 45, 180, 180), new Rect(40, 210, 400, 80),
			"If the amount is green or appears as '------' it means that you won't be able to change the building, but you can invest for maintenance."
			),
		new TUTORIAL_ITEM(new Rect(143, 45, 180, 180), new Rect(40, 210, 400, 100),
			"If the amount is minus, it means that you will deduct and downgrade the asset, taking back some cash."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(20, 5, 440, 130), 20,
			"This is the 'Success Meter'.\n\nEach time you make an investment, the Success Meter will be activated."
			),
		new TUTORIAL_ITEM(new Rect(100, 95, 128, 128), new Rect(90, 10, 300, 100), 21,
			"Your investment will succeed, and an extra bonus will be received if you stop the needle in the green area."
			),
		new TUTORIAL_ITEM(new Rect(190, 95, 128, 128), new Rect(90, 10, 300, 100), 22,
			"But your investment will fail, and you may even loose more money than your initial investment if you stop the needle in the red area."
			),
		new TUTORIAL_ITEM(new Rect(295, 95, 128, 128), new Rect(90, 10, 300, 100), 31,
			"Touch this button to stop the needle."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(20, 160, 440, 140),
			"If you land on the corner at the end of your move, you will be awarded some extra cash."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 360, 220),
			"This is a game about investment & trading estates.\n\nThere are 3 players to compete with others."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 400, 240), 26,
			"At the beginning of the game, each player has 8 assets on the map.\n\nIf you want more assets, you will need to acquire another player's assets.\n\nAlthough you own assets, each asset you own has its own shareholders and managers. This means that for the right price, another player can buy your assets."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 400, 240), 9,
			"At the end of the game, all assets will be used to calculated each player's overall cash amount."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 360, 220),
			"Slide your finger across the pointer on the wheel to spin it.\n\nThe faster you slide your finger, the faster the pointer will spin on the wheel."
			),
		new TUTORIAL_ITEM(new Rect(330, 50, 148, 148), new Rect(80, 20, 360, 240), 29,
			"If you land on your asset, and enough is invested to upgrade it, the asset will be upgraded automatically.\n\n2 - If you do not have the money to invest in your assets. You will downgrade them and take cash back for each asset that you land on. Downgrading the asset and claiming back cash will reduce the overall value of the asset."
			),
		new TUTORIAL_ITEM(new Rect(330, 50, 148, 148), new Rect(80, 20, 360, 240), 32,
		    "3 - Each building will generate an automatic Cost and Income. If the Cost of an asset is greater than the Income, the value of the asset will lower.\n\nThis is calculated by the value of the asset."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 360, 220),
			"The 'Final Countdown' will begin, when one of the player's cash amount falls below the value of a Grassland patch for 9 consecutive turns, or when they are still unable to clear all of their debts with the cash by downgrading all of their assets to Grassland"
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(90, 10, 300, 100),
			"Regardless of success or failure, the value of the asset will still increase."
			),
		new TUTORIAL_ITEM(new Rect(186, 210, 128, 128), new Rect(50, 30, 420, 220), 33,
			"This is the financial Live Report. It displays the Investment, Income and Cost of each of the assets that are landed on, and shows how your current cash flow looks.\n\nThe Live Report can be switched off in the options menu. It doesn't affect the game play, it simply reveals the earnings in more detail."
			),
		new TUTORIAL_ITEM(new Rect(-7, 210, 128, 128), new Rect(50, 30, 420, 220), 36,
			"You can touch and hold on your character icon to pause the game, allowing you to review the Live Report."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(50, 30, 420, 220),
			"If the Live Report has been disabled, it will appear again if the Live Tutorial is switched on in the options menu."
			),
		new TUTORIAL_ITEM(new Rect(-22, 210, 128, 128), new Rect(30, 60, 420, 160),
			"You will get more amount of hairs when you have more cash. On the contrary, you will grow bald if you lose more cash."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(50, 30, 420, 220), 34,
			"In the finacial Live Report, the abbreviations mean the following:\n\nN.S.E - Neighbours side effects\nAsset - Asset Value, equal to (B)Building value + (L)Land Value"
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(60, 40, 360, 220),
			"This screen displays the total assets of all players.\n\nTo win, you need to have the highest total assets before the game ends."
			),
	};

	/// <summary>
	/// Pages for every GameMode other than 0, 13 in all. Two chains run in array order, 0 to 2 and
	/// 3 to 8, and pages 9 to 12 link to nothing. These indexes don't match items_AFRO even where
	/// the text matches: the wheel page is 8 here and 27 there.
	/// </summary>
	public TUTORIAL_ITEM[]	items_BALD = new TUTORIAL_ITEM[]{
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(100, 60, 300, 250), 1,
		    "Welcome to the world of Cash Crazy!\n\nThis tutorial will show you how to play ARCADE mode.\n\nIf you don't need this guide, you can disable it in the 'Options' page of the Main Menu."
			),
		new TUTORIAL_ITEM(new Rect(150, 5, 180, 180), new Rect(40, 190, 400, 120), 2,
			"Rotate the buildings by sliding your finger across them and touch the building that you want to use."
			),
		new TUTORIAL_ITEM(new Rect(360, 210, 128, 128), new Rect(40, 140, 400, 80),
			"Touch 'Ok' once you have made your decision."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 360, 220), 4,
			"This game mode is about vacant land occupation and estate speculation.\n\nThe winner is the player with the highest score at the end of the game.\n\nThere are 3 players that will be competing."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 360, 220), 5,
			"Players can place their chosen building on any vacant land, or on another players land after they clear the building that currently occupies that spot.\n\nThe land's point value will increase each time a player replaces another player's building."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 360, 220), 6,
		    "The game will enter 'Final Countdown' when any player's score is higher than 300 for more than 3 consecutive turns or when all of the vacant land has been claimed."
			),
		new TUTORIAL_ITEM(new Rect(-30, 50, 128, 128), new Rect(120, 30, 300, 240), 7,
		    "These are the 'Score & Rank' bars.\n\nThe bars' colours represent which bar belongs to which player.\n\nThe protruding bar indicates the player whose turn it currently is."
			),
		new TUTORIAL_ITEM(new Rect(-5, 125, 64, 64), new Rect(80, 60, 260, 160), 8,
			"This is the amount of vacant land on the board."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(80, 40, 360, 220),
			"Slide your finger across the pointer on the wheel to spin it.\n\nThe faster you slide your finger, the faster the pointer will spin on the wheel."
			),
		new TUTORIAL_ITEM(new Rect(352, 137, 128, 128), new Rect(80, 60, 260, 160),
			"You can touch this button to increase the multiplier, and the score that you will receive once your move has ended."
			),
		new TUTORIAL_ITEM(new Rect(352, 137, 128, 128), new Rect(80, 60, 260, 160),
			"WARNING! Don't touch the 'Skull' button. If you do, the score multiplier will be reset."
			),
		new TUTORIAL_ITEM(new Rect(2000, 2000, 0, 0), new Rect(20, 160, 440, 140),
			"The corners are worth more than the standard land areas."
			),
		new TUTORIAL_ITEM(new Rect(-22, 210, 128, 128), new Rect(30, 60, 420, 160),
			"You will get more amount of hairs when you have higher score. On the contrary, you will grow bald if your score are lower."
			),
	};
}

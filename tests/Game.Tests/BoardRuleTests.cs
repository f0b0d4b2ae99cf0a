using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The plain rules under both board modes: plots, the ring, prices and the tutorial tables.</summary>
	public class BoardRuleTests
	{
		public BoardRuleTests()
		{
			// Prices, the ring and the tutorial tables read static state, so every test starts
			// from a fresh engine and the initial build rate. RateChangesScaleEveryPrice would
			// otherwise leave its 1.75 rate for the next test.
			Engine.Reset();
			CashCrazy.BUILD_SCORE.ResetRateTo(CashCrazy.BUILD_SCORE.INIT_BUILD_RATE);
		}

		/// <summary>A plot of the given type and score, set up the arcade way, which spawns no building.</summary>
		static MapSlot Plot(int type, int scoreTimes = 0)
		{
			var slot = new MapSlot();
			// Index 3 and owner 0. The score follows the Fibonacci-like growth: scoreTimes 0 gives
			// 1, 2 gives 2, 5 gives 8 and 13 gives 377.
			slot.SetIndexTypeOwnerScore_BALD(3, 0, type, scoreTimes);
			return slot;
		}

		static int Score(MapSlot slot) { int score, landRise; slot.GetSlotScoreLandRise(out score, out landRise); return score; }
		static int LandRise(MapSlot slot) { int score, landRise; slot.GetSlotScoreLandRise(out score, out landRise); return landRise; }

		[Fact]
		public void InvestmentStepsTheTypeUpThroughEveryBaseItReaches()
		{
			int asked = 0, newScoreLandRise, newType;
			MapSlot slot = Plot(0);
			// Score 1 plus 339 makes exactly 340, the base of type 1, so the plot steps up one
			// type.
			Assert.True(slot.AddScore_AFRO(339, true, out newScoreLandRise, out newType, () => { asked++; return true; }));
			Assert.Equal(1, newType);
			Assert.Equal(340, Score(slot));
			// the land rises by a stay's share of (investment + score), scaled by (91000 - 0) / 90000
			Assert.InRange(LandRise(slot), (int)(85 * 91000f / 90000f), (int)(170 * 91000f / 90000f));
			// The reported total is score plus land rise.
			Assert.Equal(340 + LandRise(slot), newScoreLandRise);

			slot = Plot(0);
			// 1 + 2329 = 2330 reaches the type 5 base and passes every base below it.
			Assert.True(slot.AddScore_AFRO(2329, false, out newScoreLandRise, out newType, () => { asked++; return true; }));
			Assert.Equal(5, newType);
			// The success check is asked once per investment, however many bases the investment
			// passes.
			Assert.Equal(2, asked);
		}

		[Fact]
		public void FailedOrUnreachedInvestmentKeepsTheType()
		{
			int asked = 0, newScoreLandRise, newType;
			MapSlot slot = Plot(2);
			Assert.False(slot.AddScore_AFRO(1000, true, out newScoreLandRise, out newType, () => { asked++; return false; }));
			// On a failed check, newType still names the type the money would have reached, while
			// the plot keeps type 2.
			Assert.Equal(3, newType);
			Assert.Equal(2, slot.GetSlotType());

			slot = Plot(2);
			// 10 reaches no base. The call succeeds, is asked, and leaves the type alone.
			Assert.True(slot.AddScore_AFRO(10, true, out newScoreLandRise, out newType, () => { asked++; return true; }));
			Assert.Equal(2, newType);
			// a negative amount is never put to the success check
			Assert.False(slot.AddScore_AFRO(-5, true, out newScoreLandRise, out newType, () => { asked++; return true; }));
			Assert.Equal(2, asked);
		}

		[Fact]
		public void DepartmentUpgradesByTiersAndCornerPlotsTakeNoInvestment()
		{
			int newScoreLandRise, newType;
			MapSlot slot = Plot(5);
			// A department (type 5) upgrades in tiers of 2500 above its 2330 base.
			Assert.Equal(2330 + 2500, slot.GetDepartmentUpgradeScore());
			// 1 + 4829 = 4830 fills the first tier exactly, so the type stays 5 and the next
			// target moves up by 2500.
			Assert.True(slot.AddScore_AFRO(4829, true, out newScoreLandRise, out newType, () => true));
			Assert.Equal(5, newType);
			Assert.Equal(2330 + 2500 * 2, slot.GetDepartmentUpgradeScore());
			Assert.Equal(2500, slot.GetDepartmentUpgradeNeed());

			// Types 14 and 15 refuse both investment and downgrade. The score stays 1 and toType
			// is set back to the corner's own type.
			foreach (int corner in new[] { 14, 15 })
			{
				slot = Plot(corner);
				Assert.False(slot.AddScore_AFRO(5000, true, out newScoreLandRise, out newType, () => true));
				Assert.Equal(corner, newType);
				Assert.Equal(1, Score(slot));
				int toType = 2, getScore;
				Assert.False(slot.SubScore_AFRO(ref toType, out getScore, out newScoreLandRise, () => true));
				Assert.Equal(corner, toType);
			}
		}

		[Fact]
		public void DowngradeRefundsTheDeductAndHalvesTheLandRisePerStep()
		{
			int newScoreLandRise, newType, getScore;
			MapSlot slot = Plot(4);
			slot.AddScore_AFRO(1439, true, out newScoreLandRise, out newType, () => true);
			int landRise = LandRise(slot);
			Assert.True(landRise > 0);
			// Two thirds of the gap between the type 4 and type 1 bases, 1100 * 0.6666, plus a
			// quarter of the land rise.
			int refund = (int)((1440 - 340) * 0.6666f + landRise * 0.25f);
			Assert.Equal(refund, slot.GetDeductScore_AFRO(1));

			int toType = 1;
			Assert.True(slot.SubScore_AFRO(ref toType, out getScore, out newScoreLandRise, () => true));
			Assert.Equal(refund, getScore);
			Assert.Equal(340, Score(slot));
			// Three steps down from type 4 to type 1 halve the land rise three times, 1/8 in all.
			Assert.Equal(landRise / 8, LandRise(slot));
			Assert.Equal(340 + landRise / 8, newScoreLandRise);

			slot = Plot(3);
			// A target below 0 is clamped to 0.
			toType = -3;
			Assert.True(slot.SubScore_AFRO(ref toType, out getScore, out newScoreLandRise, () => true));
			Assert.Equal(0, toType);
			Assert.Equal(210, Score(slot));
			// A target above the top type is clamped to 5. getScore then goes negative, because
			// the plot pays the gap up to the 2330 base.
			toType = 9;
			Assert.True(slot.SubScore_AFRO(ref toType, out getScore, out newScoreLandRise, () => true));
			Assert.Equal(5, toType);
			Assert.Equal(210 - 2330, getScore);
		}

		[Fact]
		public void ALossLowersTheLandRiseByTheValuePlusTheLoss()
		{
			// a plot worth 5000, 1000 of it land rise, restored as a saved game restores it
			CashCrazy.ScoreVault.SlotBuild[13] = 14;
			CashCrazy.ScoreVault.SlotScore[13] = 4000;
			CashCrazy.ScoreVault.SlotLandRise[13] = 1000;
			// RestoreAll reads slot 13 from the vault, so the three entries above must be set
			// first.
			var slot = new MapSlot();
			slot.RestoreAll(13, null);
			// a net income of -4000, as the board hands it on: a step of 9000 at its smallest share of 1/16
			slot.LandFallCausedByLoss(-4000, false);
			// With the numbers above the bound works out to (int)(562 * 0.1111), so the land rise
			// falls by at least 62.
			Assert.True(1000 - LandRise(slot) >= (int)((int)(9000 * 0.0625f) * (0.1f + 1000 / 90000f)));
		}

		static MapSlot Between(int type, int prevType, int nextType)
		{
			// The middle plot has score 8, so prices in the neighbour tests have a score to scale.
			// The neighbours keep score 1.
			MapSlot slot = Plot(type, 5), prev = Plot(prevType), next = Plot(nextType);
			slot.SetSideSlots(prev, next);
			return slot;
		}

		[Fact]
		public void NeighboursRaiseOrLowerEachOther()
		{
			MapSlot house = Plot(2);
			Assert.Equal(0, house.GetSideEffect_AFRO(2));
			Assert.Equal(1, house.GetSideEffect_AFRO(14));
			Assert.Equal(-2, house.GetSideEffect_AFRO(0));
			Assert.Equal(-1, house.GetSideEffect_AFRO(3));
			Assert.Equal(1, house.GetSideEffect_AFRO(1));
			Assert.Equal(-4, Plot(0).GetSideEffect_AFRO(4));
			Assert.Equal(0, Plot(15).GetSideEffect_AFRO(3));
			// A type 15 corner takes no effect from a type 3 neighbour, yet it gives one to it.
			Assert.Equal(1, Plot(15).GetSideEffectToType_AFRO(3));

			// A corner (+1) and a type 1 neighbour (+1) add up.
			Assert.Equal(2, Between(2, 14, 1).GetSlotSideEffect());
			// Grassland (-2) and type 3 (-1).
			Assert.Equal(-3, Between(2, 0, 3).GetSlotSideEffect());
			// A type 3 building between two type 2 plots gets -1 from each.
			Assert.Equal(-2, Between(2, 2, 2).GetSlotAssumeSideEffect(3));
			// the grassland preview is what the plot gets once it is grassland
			Assert.Equal(-9, Between(1, 4, 5).GetSlotAssumeSideEffect(0));
			Assert.Equal(-9, Between(0, 4, 5).GetSlotSideEffect());
		}

		[Fact]
		public void AcquirePriceFollowsTheNeighbours()
		{
			// score 8, no land rise: the base 550 plus twice 8
			Assert.Equal(566, Between(2, 2, 2).GetAcquireScore_AFRO());
			// two positive neighbours add the base twice and a quarter of 8 twice
			Assert.Equal(566 + 1100 + 4, Between(2, 14, 1).GetAcquireScore_AFRO());
			// two restraining neighbours halve to -1 and take the base and a quarter of 8 off, down to the base
			Assert.Equal(550, Between(2, 3, 3).GetAcquireScore_AFRO());
			// Score 377, with two type 3 neighbours totalling -2, which halves to -1.
			MapSlot rich = Plot(2, 13);
			rich.SetSideSlots(Plot(3), Plot(3));
			// 550 + 754 - 550 - 94 = 660.
			Assert.Equal(550 + 377 * 2 - 550 - 377 / 4, rich.GetAcquireScore_AFRO());
			// a total of -1 halves to 0 and changes nothing
			Assert.Equal(566, Between(2, 3, 2).GetAcquireScore_AFRO());
		}

		[Fact]
		public void InvestChangeIsCheckedAgainstThePlayersCash()
		{
			int newScoreLandRise, newType, inv;
			MapSlot slot = Plot(2);
			slot.AddScore_AFRO(549, true, out newScoreLandRise, out newType, () => true);
			int toType = 4;
			// From score 550 to the type 4 base of 1440 costs 890. The cash check accepts exactly
			// that sum and nothing less.
			Assert.Equal(890, slot.GetInvestChange_AFRO(ref toType));
			Assert.False(slot.IsBuildTypeCouldInvest(889, 4, out inv));
			Assert.True(slot.IsBuildTypeCouldInvest(890, 4, out inv));
			// A downgrade needs no cash. inv then carries the refund as a negative sum.
			Assert.True(slot.IsBuildTypeCouldInvest(0, 1, out inv));
			Assert.Equal(-slot.GetDeductScore_AFRO(1), inv);
			toType = 7;
			// A target of 7 is clamped to 5 and costs 2330 - 550.
			Assert.Equal(2330 - 550, slot.GetInvestChange_AFRO(ref toType));
			Assert.Equal(5, toType);

			toType = 3;
			Assert.Equal(890 - 2, Plot(3, 2).GetInvestChange_AFRO(ref toType));
			toType = 5;
			// A department's change is base plus one tier minus the score: 2330 + 2500 - 1 = 4829.
			Assert.Equal(2500 - (1 - 2330), Plot(5).GetInvestChange_AFRO(ref toType));
		}

		[Fact]
		public void ConfirmAndRestoreCornerPlots()
		{
			int newScoreLandRise, newType, owner, type;
			MapSlot slot = Plot(1);
			slot.AddScore_AFRO(100, true, out newScoreLandRise, out newType, () => true);
			// The old values hold until ConfirmAll copies the current score, land rise and type.
			Assert.Equal(1, slot.oldScore);
			slot.ConfirmAll();
			Assert.Equal(101, slot.oldScore);
			Assert.Equal(LandRise(slot), slot.oldLandRise);
			Assert.Equal(1, slot.oldType);

			CashCrazy.ScoreVault.SlotOwner[13] = 15;
			CashCrazy.ScoreVault.SlotBuild[13] = 14;
			CashCrazy.ScoreVault.SlotScore[13] = 555;
			CashCrazy.ScoreVault.SlotLandRise[13] = 40;
			var corner = new MapSlot();
			// Restoring a corner build returns false and spawns no building.
			Assert.False(corner.RestoreAll(13, null));
			corner.GetSlotWhoType(out owner, out type);
			Assert.Equal(15, owner);
			Assert.Equal(14, type);
			Assert.Equal(13, corner.GetSlotIndex());
			// Score 555 plus land rise 40.
			Assert.Equal(595, corner.GetSlotScoreLandRise());
			Assert.Equal(555, corner.oldScore);
			Assert.Null(corner.Build);
			Assert.False(corner.IsSlotOthersAsset(0));
		}

		[Fact]
		public void ArcadeScoreGrowsLikeFibonacci()
		{
			Assert.Equal(1, Plot(2, 0).GetSlotScoreLandRise());
			Assert.Equal(8, Plot(2, 5).GetSlotScoreLandRise());
			var slot = new MapSlot();
			int[] scores = new int[6];
			// Each call raises the count by one. oldScore is the score from before the last call,
			// 8.
			for (int i = 0; i < scores.Length; i++) scores[i] = slot.SetSlotTypeOwnerCountScore_BALD(1, 3);
			Assert.Equal(new[] { 1, 2, 3, 5, 8, 13 }, scores);
			Assert.Equal(1, slot.GetSlotWho());
			Assert.Equal(8, slot.oldScore);
		}

		[Fact]
		public void RingAndPlayerNumbersWrap()
		{
			// The ring has 27 slots: -55 + 81 = 26, and 59 - 54 = 5.
			Assert.Equal(26, MapControl.GetSlotNumber(-1));
			Assert.Equal(0, MapControl.GetSlotNumber(27));
			Assert.Equal(26, MapControl.GetSlotNumber(-55));
			Assert.Equal(5, MapControl.GetSlotNumber(59));
			Assert.Equal(1, MapControl.GetPlayerNumber(4));
			// Three players, so 4 wraps to 1. -1, meaning no player, stays -1.
			Assert.Equal(-1, MapControl.GetPlayerNumber(-1));
		}

		[Fact]
		public void RateChangesScaleEveryPrice()
		{
			CashCrazy.BUILD_SCORE.ResetRateTo(1.5f);
			// 550 * 1.5, and below it 2500 * 1.5.
			Assert.Equal(825, CashCrazy.BUILD_SCORE._ARRAY[2]);
			Assert.Equal(3750, CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[5]);
			// RateUp adds to the rate, 1.5 + 0.25. Prices are truncated: 550 * 1.75 = 962.5
			// becomes 962.
			CashCrazy.BUILD_SCORE.RateUp(0.25f);
			Assert.Equal(1.75f, CashCrazy.BUILD_SCORE.GetRate());
			Assert.Equal(962, CashCrazy.BUILD_SCORE._ARRAY[2]);
			Assert.Equal(4375, CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[5]);

			var prices = new CashArray(new[] { 100 });
			prices.ResetRateTo(1.5f);
			// A stored value is kept unscaled and scaled on read, so writing 100 reads back 150.
			prices[0] = 100;
			Assert.Equal(150, prices[0]);
		}

		[Fact]
		public void TutorialTableFollowsTheGameMode()
		{
			var tutorial = new Tutorial();
			CashCrazy.ScoreVault.GameMode = 0;
			Assert.StartsWith("This screen displays the total assets", tutorial[TutorialList.InfomenuTotalAsset].msg);
			Assert.Same(tutorial.items_AFRO[0], tutorial[0]);
			// An index outside the table gives null rather than throwing.
			Assert.Null(tutorial[-1]);
			Assert.Null(tutorial[tutorial.items_AFRO.Length]);
			CashCrazy.ScoreVault.GameMode = 1;
			Assert.Contains("ARCADE", tutorial[0].msg);
			Assert.Equal(-1, tutorial[2].nextIdx);
			Assert.Null(tutorial[tutorial.items_BALD.Length]);
			// -1 also selects the arcade table, as 1 does.
			CashCrazy.ScoreVault.GameMode = -1;
			Assert.Same(tutorial.items_BALD[0], tutorial[0]);
		}
	}
}

/*
 * Holds the state of one board slot: its owner, building type, score, a lastScore value and a
 * land-rise bonus, plus links to its previous and next slot. Two rule sets use it. The _BALD
 * methods grow score along a Fibonacci-like sequence. The _AFRO methods move score between
 * CashCrazy.BUILD_SCORE thresholds, adjust land rise, and price acquisitions by how neighbouring
 * building types affect each other. The old* fields are a snapshot written by ConfirmAll and the
 * setters, and RestoreAll reloads everything from CashCrazy.ScoreVault.
 */
using UnityEngine;

public class MapSlot
{	
	/// <summary>
	/// Land-rise tuning: losses scale by LANDLOSS_MIN_RATE plus landRise/LANDRISE_TOP_DIV, gains
	/// scale by (LANDRISE_TOP - landRise)/LANDRISE_TOP_DIV, and from LANDRISE_TOP up gains are only
	/// a small random amount.
	/// </summary>
	private const float LANDLOSS_MIN_RATE = 0.1f;
	private const float LANDRISE_TOP = 91000f;
	private const float LANDRISE_TOP_DIV = 90000f;
	
	public Location locationBuild;
	public Location locationPlayer;
	public Location locationCamera;
	
	public BuildControl Build = null;
	
	public bool bFinSettled;
	
	private int index;
	private int type;
	private int owner;
	private int score;
	/// <summary>
	/// In _BALD play this is the previous score of the sequence. In _AFRO play it is the upgrade
	/// level of a type-5 slot, reset to 0 when the slot's reported type is not 5.
	/// </summary>
	private int lastScore;
	private int landRise;
	
	private MapSlot prevSlot;
	private MapSlot nextSlot;
	
	public int oldType;
	public int oldOwner;
	public int oldScore;
	public int oldLastScore;
	public int oldLandRise;
	
	
	/// <summary>
	/// Advances score like Fibonacci: from score 1 and lastScore 0, the scores run 1, 2, 3, 5, 8. A
	/// zero score restarts at 1 and 1. The values from before the step go to oldScore and
	/// oldLastScore.
	/// </summary>
	private void NextScore_BALD()
	{
		oldScore = score;
		oldLastScore = lastScore;
		
		if(score == 0)
		{
			lastScore = score = 1;
		}
		else
		{
			int tmpScore = score;
			score = score + lastScore;
			lastScore = tmpScore;
		}
	}
	/// <summary>
	/// Lowers land rise after a loss. When score plus land rise is at or below the lowest build
	/// threshold, only a small random amount is taken. Otherwise the loss is that total minus step,
	/// scaled by a random fraction (higher when bStay), times LANDLOSS_MIN_RATE +
	/// landRise/LANDRISE_TOP_DIV. With landRise 9000 that factor is 0.1 + 0.1 = 0.2. Land rise
	/// never ends below 0.
	/// </summary>
	private void SubLandRise(int step,bool bStay)
	{
		int baseScore = GetSlotScoreLandRise();
		if(baseScore <= CashCrazy.BUILD_SCORE._ARRAY[0])
		{
			if(landRise > 0)
			{
				landRise -= TPMath.RandomInt(1,10);
			}
		}
		else
		{
			step = baseScore - step;
			if(bStay)
			{
				step = (int) (step * TPMath.RandomFloat(0.125f,0.25f));
			}
			else
			{
				step = (int) (step * TPMath.RandomFloat(0.0625f,0.125f));
			}
			// The divisor is a float, so landRise/LANDRISE_TOP_DIV is a fractional ratio, not an
			// integer division.
			landRise -= (int) (step * (LANDLOSS_MIN_RATE + (landRise/LANDRISE_TOP_DIV)));
			
		}
		if(landRise < 0)
		{
			landRise = 0;
		}
	}
	/// <summary>
	/// Raises land rise from an investment: step plus score plus current land rise, scaled by a
	/// random fraction (higher when bStay), times (LANDRISE_TOP - landRise)/LANDRISE_TOP_DIV. The
	/// gain fades as land rise climbs: at 0 the factor is about 1.01, and at 46000 it is 0.5.
	/// </summary>
	private void AddLandRise(int step,bool bStay)
	{
		if(landRise >= LANDRISE_TOP)
		{	
			landRise += TPMath.RandomInt(1,10);
		}
		else
		{
			step = step + score + landRise;
			if(bStay)
			{
				step = (int) (step * TPMath.RandomFloat(0.25f,0.5f));
			}
			else
			{
				step = (int) (step * TPMath.RandomFloat(0.125f,0.25f));
			}
			
			landRise += (int) (step * ((LANDRISE_TOP - landRise)/LANDRISE_TOP_DIV));
		}
	}
	
	
	public void LandFallCausedByLoss(int lossNum,bool bStay)
	{
		SubLandRise(lossNum,bStay);
	}
	/// <summary>
	/// Score a type-5 slot must reach for its next upgrade level. The threshold grows by one
	/// stay-invest step for each level held in lastScore.
	/// </summary>
	public int GetDepartmentUpgradeScore()
	{
		return CashCrazy.BUILD_SCORE._ARRAY[5] + CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[5] * (lastScore + 1);
	}
	/// <summary>
	/// Equals GetDepartmentUpgradeScore() minus score, written in expanded form.
	/// </summary>
	public int GetDepartmentUpgradeNeed()
	{
		return CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[5] - (score - CashCrazy.BUILD_SCORE._ARRAY[5] - CashCrazy.BUILD_SCORE._STAY_INVEST_ARRAY[5] * lastScore);
	}
	/// <summary>
	/// Returns the score change needed to reach toType: a positive value is a cost, a negative one
	/// the refund from GetDeductScore_AFRO. toType is clamped to 0..5, and the caller sees the
	/// clamp. Staying at type 5 gives the amount left to the next upgrade level. Staying at a lower
	/// type gives the shortfall to its threshold, or 0 if the threshold is already met.
	/// </summary>
	public int GetInvestChange_AFRO(ref int toType)
	{
		int answer = 0;
		if(toType > 5)
		{
			toType = 5;
		}
		else if(toType < 0)
		{
			toType = 0;
		}
						
		if(toType > type)
		{
			answer = CashCrazy.BUILD_SCORE._ARRAY[toType] - score;
		}
		else if(toType < type)
		{
			answer = -GetDeductScore_AFRO(toType);
		}
		else if(type == 5)
		{
			answer = GetDepartmentUpgradeNeed();
		}
		else if(score < CashCrazy.BUILD_SCORE._ARRAY[type])
		{
			answer = CashCrazy.BUILD_SCORE._ARRAY[type] - score;
		}
		return answer;
	}
	/// <summary>
	/// Refund for stepping down: two thirds of the score above the target threshold plus a quarter
	/// of land rise, truncated. With score 300, threshold 150 and landRise 40, that is 99.99 + 10 =
	/// 109.99, giving 109.
	/// </summary>
	public int GetDeductScore_AFRO(int toType)
	{
		return (int) ((score - CashCrazy.BUILD_SCORE._ARRAY[toType])* 0.6666f + landRise * 0.25f);
	}
	/// <summary>
	/// Price to take over this slot: its type threshold plus twice score-plus-land-rise, adjusted
	/// by GetSlotSideEffect. Each positive neighbour point adds one more threshold and a quarter of
	/// the total.
	/// </summary>
	public int GetAcquireScore_AFRO()
	{
		int allScore = score + landRise;
		int newNeed;
		int sideEffect;
		
		newNeed = CashCrazy.BUILD_SCORE._ARRAY[type] + allScore * 2;	
		sideEffect = GetSlotSideEffect();
		if(sideEffect > 0)
		{
			newNeed += sideEffect * CashCrazy.BUILD_SCORE._ARRAY[type] + ((int) (allScore * sideEffect * 0.25f));	
		}
		else if(sideEffect < 0)
		{
			// Integer division truncates toward zero, so -1 becomes 0 and a single negative point
			// leaves the price unchanged.
			sideEffect /= 2;
			if(sideEffect != 0)
			{
				// Since sideEffect is negative here, adding the term lowers newNeed, down to the
				// floor below.
				newNeed += sideEffect * CashCrazy.BUILD_SCORE._ARRAY[type] + ((int) (allScore * sideEffect * 0.25f));	
				if(newNeed < CashCrazy.BUILD_SCORE._ARRAY[type])
				{
					newNeed = CashCrazy.BUILD_SCORE._ARRAY[type];
				}	
			}
		}
		
		return newNeed;
	}
	public int GetAcquireProfit_AFRO(int acquirePrice)
	{
		// Scales by a random factor between 0.7 and 1.001, then truncates to int.
		return (int) (acquirePrice * TPMath.RandomFloat(0.7f,1.001f));
	}
	/// <summary>
	/// Highest type whose threshold the score reaches, scanning down from 5; 0 when none is
	/// reached.
	/// </summary>
	public int GetCouldBeType()
	{
		for(int i = 5;i >= 0;i--)
		{
			if(score >= CashCrazy.BUILD_SCORE._ARRAY[i])
			{
				return i;
			}
		}
		return 0;
	}
	/// <summary>
	/// True for refunds and zero changes; a positive cost must not exceed playerScore. Here toType
	/// is passed by value, so the clamp inside GetInvestChange_AFRO stays local.
	/// </summary>
	public bool IsBuildTypeCouldInvest(int playerScore,int toType,out int newInv)
	{
		newInv = GetInvestChange_AFRO(ref toType); 
		if(newInv > 0)
		{
			if(newInv > playerScore)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Adds invested score and reports the resulting type through newType without changing type
	/// itself. Types above 5 take no investment. GetSuccessResult decides the result when a
	/// threshold or upgrade level is crossed, or otherwise when add is not negative.
	/// </summary>
	public bool AddScore_AFRO(int add,bool bStay,out int newScoreLandRise,out int newType,Map_AFRO.INVEST_SUCCESS GetSuccessResult)
	{
		if(type > 5)
		{
			newScoreLandRise = 0;
			newType = type;
			return false;
		}
		
		bool result = false;
		if(add > 0)
		{
			// Land rise is raised using the score from before this investment, since score is
			// updated afterwards.
			AddLandRise(add,bStay);
		}
		score = score + add;
		newScoreLandRise = score + landRise;
		
		if(type < 5)
		{
			newType = type + 1;
			// Climbs past every threshold the new score reaches, then steps back one. From type 2
			// with the thresholds for 3 and 4 met but not 5, newType ends at 5 and is reduced to
			// 4.
			while(newType <= 5 && score >= CashCrazy.BUILD_SCORE._ARRAY[newType])
			{
				result = true;
				newType++;
			}
			if(result)
			{
				newType--;
				if(newType != 5)
				{
					lastScore = 0;
				}
				if(GetSuccessResult())
				{
					return true;
				}
				return false;
			}
		}
		else 
		{
			// A type-5 slot instead gains one upgrade level when it reaches
			// GetDepartmentUpgradeScore.
			if(score >= GetDepartmentUpgradeScore())
			{
				newType = type;
				lastScore++;
				if(GetSuccessResult())
				{
					return true;
				}
				return false;
			}
		}
		
		newType = type;
		if(add >= 0)
		{
			if(GetSuccessResult())
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Takes score out of the slot toward toType and returns the amount through getScore. toType is
	/// clamped to 0..5, and type itself is not changed here. Returns true for a change of type, or
	/// for a type-5 slot whose surplus was stripped when GetSuccessResult agrees.
	/// </summary>
	public bool SubScore_AFRO(ref int toType,out int getScore,out int newScoreLandRise,Map_AFRO.INVEST_SUCCESS GetSuccessResult)
	{
		if(toType > 5)
		{
			toType = 5;
		}
		else if(toType < 0)
		{
			toType = 0;
		}
		
		if(type > 5)
		{
			getScore = newScoreLandRise = 0;
			toType = type;
			return false;
		}
		
		bool result = false;
		if(toType > type)
		{
			getScore = score - CashCrazy.BUILD_SCORE._ARRAY[toType];
			score = CashCrazy.BUILD_SCORE._ARRAY[toType];
			AddLandRise(0,true);
			result = true;
		}
		else if(toType < type)
		{
			if(type <= 0)
			{
				getScore = 0;
				toType = type;
			}
			else
			{
				if(toType < 0)
				{
					toType = type - 1;
				}
				getScore = GetDeductScore_AFRO(toType);
				score = CashCrazy.BUILD_SCORE._ARRAY[toType];
				lastScore = 0;
				// Land rise halves for each level dropped: going from type 4 to type 2 divides it
				// by 4.
				landRise = (int) (landRise/Mathf.Pow(2,type - toType));
				result = true;
			}
		}
		else if(type == 5 && score > CashCrazy.BUILD_SCORE._ARRAY[type])
		{
			getScore = score - CashCrazy.BUILD_SCORE._ARRAY[type];
			score = CashCrazy.BUILD_SCORE._ARRAY[type];
			lastScore = 0;
			AddLandRise(0,true);
			result = GetSuccessResult();
		}
		else
		{
			getScore = 0;
		}
		if(toType != 5)
		{
			lastScore = 0;
		}
		newScoreLandRise = score + landRise;
		
		return result;
	}
	public void ConfirmAll()
	{
		oldOwner = owner;
		oldType = type;
		oldScore = score;
		oldLastScore = lastScore;
		oldLandRise = landRise;
	}
	/// <summary>
	/// Loads this slot from the saved vault arrays and rebuilds its building without animation.
	/// Returns false when no building is made, as for EVENT or PUBLIC.
	/// </summary>
	public bool RestoreAll(int idx,Transform parent)
	{
		index = idx;
		oldOwner = owner		= CashCrazy.ScoreVault.SlotOwner[idx];		
		oldType = type			= CashCrazy.ScoreVault.SlotBuild[idx];		
		oldScore = score		= CashCrazy.ScoreVault.SlotScore[idx];		
		oldLastScore = lastScore= CashCrazy.ScoreVault.LastSlotScore[idx];	
		oldLandRise = landRise	= CashCrazy.ScoreVault.SlotLandRise[idx];	
		
		return newBuildingNoEffect(owner,type,parent);	
	}
	/// <summary>
	/// Starts at score 1 and lastScore 0, then advances initScoreTimes steps; with 2 steps, score
	/// ends at 2 and lastScore at 1.
	/// </summary>
	public void SetIndexTypeOwnerScore_BALD(int idx,int who,int slotType,int initScoreTimes)
	{
		index = idx;
		oldOwner = owner = who;
		oldType = type = slotType;
		lastScore = 0;
		score = 1;

		for(;initScoreTimes > 0;initScoreTimes--)
		{
			NextScore_BALD();
		}
		
		oldLastScore = lastScore;
		oldScore = score;
	}
	/// <summary>
	/// Buildable types 0..5 start at their threshold score with a building placed; higher types get
	/// score 0 and no building.
	/// </summary>
	public void SetIndexTypeOwnerScore_AFRO(int idx,int who,int slotType,Transform parent)
	{
		index = idx;
		oldOwner = owner = who;
		oldType = type = slotType;
		oldLandRise = landRise = 0;
		lastScore = 0;
		if(slotType <= 5)
		{
			score = CashCrazy.BUILD_SCORE._ARRAY[slotType];
			newBuildingNoEffect(who,slotType,parent);
		}
		else
		{
			score = 0;
		}

		oldScore = score;
		oldLastScore = lastScore;
	}
	/// <summary>
	/// Each build in _BALD play advances the score one step and returns the new score.
	/// </summary>
	public int SetSlotTypeOwnerCountScore_BALD(int who,int buildType)
	{
		oldOwner = owner = who;
		oldType = type = buildType;
		NextScore_BALD();
		return score;
	}
	public void SetSideSlots(MapSlot prev,MapSlot next)
	{
		prevSlot = prev;
		nextSlot = next;
	}
	public void GetSideSlots(out MapSlot prev,out MapSlot next)
	{
		prev = prevSlot;
		next = nextSlot;
	}
	public int GetSlotScoreLandRise()
	{
		return score + landRise;
	}
	public void GetSlotScoreLandRise(out int oScore,out int oLandRise)
	{
		oScore = score;
		oLandRise = landRise;
	}
	public void GetSlotWhoScore(out int curOwner,out int curScore)
	{
		curOwner = owner;
		curScore = score;
	}
	public void GetSlotWhoType(out int curOwner,out int curType)
	{
		curOwner = owner;
		curType = type;
	}
	public int GetSlotWho()
	{
		return owner;
	}
	public int GetSlotType()
	{
		return type;
	}
	public int GetSlotIndex()
	{
		return index;
	}
	public bool IsSlotOthersAsset(int who)
	{
		// An unowned slot is never counted as another player's asset.
		return (owner != who) && (owner != CashCrazy.PLAYER.NOBODY);
	}
	public int GetSideEffect_AFRO(MapSlot fromSlot)
	{
		return GetSideEffect_AFRO(fromSlot.GetSlotType());
	}
	/// <summary>
	/// Effect a neighbour of fromType has on this slot. The same type, or this slot being EVENT or
	/// PUBLIC, gives 0; an EVENT or PUBLIC neighbour gives 1; grassland uses its table. Otherwise
	/// the result is -1 when the restraint mask of fromType shares a bit with the mask of this
	/// type, else 1.
	/// </summary>
	public int GetSideEffect_AFRO(int fromType)
	{
		if(fromType == type || type == CashCrazy.BUILD_TYPE.EVENT || type == CashCrazy.BUILD_TYPE.PUBLIC)
		{
			return 0;
		}
		
		if(fromType == CashCrazy.BUILD_TYPE.EVENT || fromType == CashCrazy.BUILD_TYPE.PUBLIC)
		{
			return 1;
		}
		
		if(fromType == CashCrazy.BUILD_TYPE.GRASSLAND)
		{
			//grass land
			return CashCrazy.BUILD_RESTRAIN._GRASSLAND_ARRAY[type];
		}
		if(type == CashCrazy.BUILD_TYPE.GRASSLAND)
		{
			return CashCrazy.BUILD_RESTRAIN._GRASSLAND_ARRAY[fromType];
		}
		if((CashCrazy.BUILD_RESTRAIN._ARRAY[fromType] & CashCrazy.BUILD_RESTRAIN._AND_ARRAY[type]) != 0)
		{
			return -1;
		}
		
		return 1;
	}
	/// <summary>
	/// Mirror of GetSideEffect_AFRO: the effect this slot would have on a building of toType placed
	/// next to it. Here a grassland slot is checked before an EVENT or PUBLIC one.
	/// </summary>
	public int GetSideEffectToType_AFRO(int toType)
	{
		if(toType == type || toType == CashCrazy.BUILD_TYPE.EVENT || toType == CashCrazy.BUILD_TYPE.PUBLIC)
		{
			return 0;
		}
		
		if(type == CashCrazy.BUILD_TYPE.GRASSLAND)
		{
			return CashCrazy.BUILD_RESTRAIN._GRASSLAND_ARRAY[toType];
		}
		if(type == CashCrazy.BUILD_TYPE.EVENT || type == CashCrazy.BUILD_TYPE.PUBLIC)
		{
			return 1;
		}
		if(toType == CashCrazy.BUILD_TYPE.GRASSLAND)
		{
			return CashCrazy.BUILD_RESTRAIN._GRASSLAND_ARRAY[type];
		}
		if((CashCrazy.BUILD_RESTRAIN._ARRAY[type] & CashCrazy.BUILD_RESTRAIN._AND_ARRAY[toType]) != 0)
		{
			return -1;
		}
		return 1;
	}
	public int GetSlotSideEffect()
	{
		// Sums both neighbours, so SetSideSlots must have run first: a null neighbour throws.
		return GetSideEffect_AFRO(prevSlot) + GetSideEffect_AFRO(nextSlot);
	}
	/// <summary>
	/// For a hypothetical build on this slot: sideEffect is what the neighbours would do to it, and
	/// prevEffect and nextEffect are what it would do to each neighbour.
	/// </summary>
	public void GetSlotAssumeSideEffect(int assumeBuild,out int prevEffect,out int nextEffect,out int sideEffect)
	{
		sideEffect = prevSlot.GetSideEffectToType_AFRO(assumeBuild) + nextSlot. GetSideEffectToType_AFRO(assumeBuild);
		prevEffect = prevSlot.GetSideEffect_AFRO(assumeBuild);
		nextEffect = nextSlot.GetSideEffect_AFRO(assumeBuild);
	}
	public int GetSlotAssumeSideEffect(int assumeBuild)
	{
		return prevSlot.GetSideEffectToType_AFRO(assumeBuild) + nextSlot.GetSideEffectToType_AFRO(assumeBuild);
	}
	public bool IsSameOwnerAndBuilding(int who,int newBuildType)
	{
		return (who == owner) && (newBuildType == type);
	}
	/// <summary>
	/// Places a building at its final spot with no construct animation. buildType is reduced modulo
	/// the prefab table length to pick the prefab.
	/// </summary>
	public bool newBuildingNoEffect(int who,int buildType,Transform parent)
	{
		if(buildType == CashCrazy.BUILD_TYPE.EVENT || buildType == CashCrazy.BUILD_TYPE.PUBLIC)
		{
			return false;
		}
		
		int tmpi;
		tmpi = buildType%CashCrazy.BUILD_CONTROL._MAP_ARRAY.Length;
		Build = (BuildControl) TPUnity.New(CashCrazy.BUILD_CONTROL._MAP_ARRAY[tmpi],locationBuild.Position,locationBuild.Rotation,typeof(BuildControl));
		Build.SetTypeWho(tmpi,who);
		Build.OwnerSlot = this;
		
		Build.thisTransform.parent = parent;
		return true;
	}
	/// <summary>
	/// Replaces the building with an animated one spawned 100 units above its spot. An existing
	/// building runs MoveDestruct and the new one waits before constructing; otherwise it
	/// constructs at once. The score also advances one _BALD step.
	/// </summary>
	public TPObject newBuilding_BALD(int who,int buildType,out int newSlotScore,Transform parent)
	{
		int tmpi;
		tmpi = buildType%CashCrazy.BUILD_CONTROL._MAP_ARRAY.Length;
		Vector3 pos;
		
		pos = locationBuild.Position;
		bool bRepose = false;
		if(Build != null)
		{
			Build.MoveDestruct();
			bRepose = true;			
		}
		pos.y += 100;
		Build = (BuildControl) TPUnity.New(CashCrazy.BUILD_CONTROL._MAP_ARRAY[tmpi],pos,locationBuild.Rotation,typeof(BuildControl));
		
		newSlotScore = SetSlotTypeOwnerCountScore_BALD(who,tmpi);
		
		Build.SetTypeWho(tmpi,who);
		Build.OwnerSlot = this;
		
		Build.thisTransform.parent = parent;
		
		if(bRepose)
		{
			Build.WaitAndMoveConstruct();
		}
		else
		{
			Build.MoveConstruct();
		}
		
		return Build;
	}
	/// <summary>
	/// Ownership changes first. Land rise then grows as if the acquisition price were a stay
	/// investment, and a light ring is spawned.
	/// </summary>
	public void acquireBuild_AFRO(int newOwner)
	{
		owner = newOwner;
		AddLandRise(GetAcquireScore_AFRO(),true);
		if(Build != null)
		{
			Build.Acquire(owner);
		}
		newLightRing();
	}
	public void newLightRing()
	{
		TPUnity.New(CashCrazy.SpriteEmitter.BuildLightRingEmitter,locationBuild.Position);	
	}
	public TPObject newBuilding_AFRO(int who,int buildType,Transform parent)
	{
		int tmpi;
		tmpi = buildType%CashCrazy.BUILD_CONTROL._MAP_ARRAY.Length;
		Vector3 pos;
		
		pos = locationBuild.Position;
		bool bRepose = false;
				
		// type and owner take buildType unreduced, while the prefab uses the reduced index.
		type = buildType;
		owner = who;
		if(Build != null)
		{
			Build.MoveDestruct();
			bRepose = true;			
		}
		pos.y += 100;
		Build = (BuildControl) TPUnity.New(CashCrazy.BUILD_CONTROL._MAP_ARRAY[tmpi],pos,locationBuild.Rotation,typeof(BuildControl));
		
		Build.SetTypeWho(tmpi,who);
		Build.OwnerSlot = this;
		Build.thisTransform.parent = parent;
		
		if(bRepose)
		{
			Build.WaitAndMoveConstruct();
		}
		else
		{
			Build.MoveConstruct();
		}
		
		return Build;
	}
	
	public struct Location
	{
		public Quaternion Rotation;
		public Vector3 Position;	
	}
}

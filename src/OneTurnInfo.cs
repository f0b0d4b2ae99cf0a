/*
 * Collects one turn's money flow: fixed amounts plus per-player pass and stay fees, reduced by
 * CalcSummary to a net Summary, with per-player total assets kept alongside.
 */
using UnityEngine;
using DB = TPObject;

public class OneTurnInfo
{
	public int Income;
	public int Cost;
	public int Invested;
	public int Bonus;

	public int[] PassFee;
	public int[] StayFee;
	public long Summary;
	
	public long[] TotalAsset;
	public long SumTotalAsset;
	public int topTotalAssetWho;
	
	public OneTurnInfo()
	{
		//Passfee一共有3個是因為不知道到底有幾個玩家.
		PassFee=new int[CashCrazy.PLAYER_LENGTH];
		StayFee=new int[CashCrazy.PLAYER_LENGTH];
		TotalAsset=new long[CashCrazy.PLAYER_LENGTH];
	}
	
	/// <summary>
	/// Net = Income + Bonus - Cost - Invested - all fees. For example, 500 + 100 - 200 - 150 with
	/// fees of 30 and 20 gives 200.
	/// </summary>
	public void CalcSummary()
	{
		Summary=Income+Bonus-Cost-Invested;
		for(int i=0;i<CashCrazy.PLAYER_LENGTH;i++)
			Summary=Summary-PassFee[i]-StayFee[i];
	}
	
	/// <summary>
	/// Zeroes the amounts and the per-player arrays, but leaves SumTotalAsset and topTotalAssetWho
	/// unchanged.
	/// </summary>
	public void Clean()
	{
		Summary=0;
		Income=Cost=Invested=Bonus=0;
		for(int i=0;i<CashCrazy.PLAYER_LENGTH;i++)
		{
			PassFee[i]=StayFee[i]=0;
			TotalAsset[i]=0;
		}
	}
}

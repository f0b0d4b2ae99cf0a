/*
 * Holds one game's state as public fields: per-player arrays sized by CashCrazy.PLAYER_LENGTH,
 * per-slot arrays sized by MapControl.SLOT_LENGTH, and single values for mode, turn, bonus and
 * build rate. Constructing it also points the four TPBase save and load delegates at CashCrazy's
 * static methods, so every new instance reassigns those shared hooks.
 */
using UnityEngine;
using System;

public class ScoreVault
{
    public const int VALID_VERSION = 273;

    public int Version;         // [Game]GameMode.cs
    public bool bGameStill;
    public int GameMode;     // Afro/Bald
    public int[] Score = new int[CashCrazy.PLAYER_LENGTH];  // [Prop][Game]LandCounter.cs
    public int[] Head = new int[CashCrazy.PLAYER_LENGTH];   // [Prop][Game]HeadCounter.cs

    /// <summary>
    /// Rank starts as 0, 1, 2 with a fixed length of three, not sized by PLAYER_LENGTH like its
    /// neighbours.
    /// </summary>
    public int[] Rank = new int[] { 0, 1, 2 };   // [Prop][Game]RankGenerator.cs

    public int[] SlotNumber = new int[CashCrazy.PLAYER_LENGTH];
    public int[] SlotOwner = new int[MapControl.SLOT_LENGTH];  // [Trick]Dog.cs
    public int[] SlotBuild = new int[MapControl.SLOT_LENGTH];  // [Trick]BuildBase.cs

    public int[] SlotScore = new int[MapControl.SLOT_LENGTH];  // [Prop][Game]LandCounter.cs ImportantScore
    public int[] LastSlotScore = new int[MapControl.SLOT_LENGTH];
    public int[] SlotLandRise = new int[MapControl.SLOT_LENGTH];
    public int FinalPreCount;
    public int FinalCount;

    public int WhoNow;    // [Game]GameState.cs
    public int CornerBonus;       // [Prop][Game]BonusCounter.cs
    public float BuildRate;         // [Prop][Game]BuildRate.cs

    public ScoreVault()
    {
        TPBase.SaveGameData = new TPBase.CALL_0_PARAM(CashCrazy.SaveGameData);
        TPBase.SaveGameSetting = new TPBase.CALL_0_PARAM(CashCrazy.SaveGameSetting);
        TPBase.LoadGameData = new TPBase.CALL_0_PARAM(CashCrazy.LoadGameData);
        TPBase.LoadGameSetting = new TPBase.CALL_0_PARAM(CashCrazy.LoadGameSetting);
    }
}

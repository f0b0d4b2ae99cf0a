using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The menu scenes as the example builds them, played by tapping controls by name.</summary>
	public class MenuTests
	{
		public MenuTests()
		{
			Engine.Reset();
			// Leftover open windows from an earlier test would swallow taps, so they are closed
			// here.
			CashCrazy.bYesNoWindowOpen = CashCrazy.bHelpWindowOpen = CashCrazy.bHelpWindowNoMusic = false;
			CashCrazy.bNewGameStarted = false;
			CashCrazy.bTutorial = true;
			// Full volume makes the slider tap's drop to 0.5 measurable.
			TPBase.MusicVolume = TPBase.SoundVolume = 1f;
		}

		static void Start(string scene)
		{
			Scenes.Register(scene);
			Assert.True(Engine.Start(scene));
			// Settle lets the scene finish starting before anything is tapped.
			Host.Settle();
		}

		static void Tap(params string[] names)
		{
			foreach (string name in names) Assert.True(Host.Tap(name), name + " is not on the screen");
		}

		[Fact]
		public void TitlePlayAndNewGameOpenPlayerSelect()
		{
			Start("title");
			Tap("play");
			// Continue is hidden when no game is saved.
			Assert.Null(Host.Find("Continue"));
			Tap("newgame");
			Assert.Equal("PlayerSelect", Application.loadedLevelName);
		}

		[Fact]
		public void TitleContinueShowsOnlyWithASavedGameAndAsksForItsBoard()
		{
			// A matching version and IsPlaying mark a saved game, and GameMode 1 asks for the
			// arcade board. MissingScene records the scene that was asked for but not registered.
			PlayerPrefs.SetInt("Version", 273);
			PlayerPrefs.SetInt("IsPlaying", 1);
			PlayerPrefs.SetInt("GameMode", 1);
			Start("title");
			Tap("play", "Continue");
			Assert.Equal("bald_mode_map", Engine.MissingScene);
		}

		[Fact]
		public void TitleOptionsChangeSettingsThatQuitSaves()
		{
			Start("title");
			Tap("Options");
			// Options pause time until they are closed.
			Assert.Equal(0f, Time.timeScale);
			Assert.Null(Host.Find("option_exit"));
			Tap("sliderbar", "tutorial_on");
			Assert.Equal(0.5f, TPBase.MusicVolume, 2);
			Assert.NotNull(Host.Find("tutorial_off"));
			Tap("option_x");
			Assert.Equal(1f, Time.timeScale);
			Tap("quit");
			Assert.Equal(CashCrazy.ExitGameString, Host.Find("label").Text);
			Tap("yes");
			Assert.True(Application.QuitRequested);
			// Quitting with yes saves the changed settings.
			Assert.Equal(0, PlayerPrefs.GetInt("bTutorial", 1));
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"), 2);
		}

		[Fact]
		public void TitleAboutAsksBeforeOpeningThePrivacyPolicyAndRating()
		{
			Start("title");
			Tap("about", "policy");
			Assert.Equal(CashCrazy.ToPrivacyPolicyString, Host.Find("label").Text);
			Tap("no");
			// A refused confirmation opens nothing.
			Assert.Empty(Application.OpenedURLs);
			Tap("policy", "yes", "back", "play", "rating", "yes");
			Assert.Equal(2, Application.OpenedURLs.Count);
			Assert.Contains("privacy-policy", Application.OpenedURLs[0]);
			Assert.Contains("store", Application.OpenedURLs[1]);
		}

		[Fact]
		public void TitleBackClosesTheSubmenuThenTheOptionsThenAsksToExit()
		{
			Start("title");
			Tap("about");
			Host.Back();
			Assert.NotNull(Host.Find("play"));
			Tap("Options");
			Host.Back();
			Assert.Equal(1f, Time.timeScale);
			Host.Back();
			Assert.Equal(CashCrazy.ExitGameString, Host.Find("label").Text);
		}

		[Fact]
		public void TitleBannerClosesAfterTenSeconds()
		{
			Start("title");
			Assert.True(CashCrazy.Bannerloaded);
			Engine.Run(8f);
			Assert.True(CashCrazy.Bannerloaded);
			Engine.Run(3f);
			Assert.False(CashCrazy.Bannerloaded);
		}

		[Fact]
		public void PlayerSelectSetsPlayersAndNamesThenNormalClearsTheSave()
		{
			PlayerPrefs.SetInt("IsPlaying", 1);
			Start("title");
			Tap("play", "newgame", "Human", "A.I.#2", "Human#3", "Mad Marcy");
			// Nine backspaces clear the nine letters of the default name. The typed name is cut to
			// 15 characters.
			Engine.Type(new string('\b', 9) + "Annabelle Longname");
			Host.Settle();
			Assert.Equal(new[] { true, false, true }, CashCrazy.PlayerIsHuman);
			Assert.Equal("Annabelle Longn", CashCrazy.PlayerName[0]);
			Tap("Normal");
			Assert.Equal("afro_mode_map", Engine.MissingScene);
			// Starting a normal game clears the saved-game flag.
			Assert.Equal(0, PlayerPrefs.GetInt("IsPlaying"));
		}

		[Fact]
		public void PlayerSelectArcadeAsksForIndustrySelectAndBackReturnsToTitle()
		{
			Start("title");
			Tap("play", "newgame", "pause");
			// The pause menu shows an exit that the title options lack.
			Assert.NotNull(Host.Find("option_exit"));
			Tap("option_x");
			Host.Back();
			Assert.Equal("title", Application.loadedLevelName);
			Tap("play", "newgame", "Arcade");
			Assert.Equal("IndustrySelect", Engine.MissingScene);
		}

		[Fact]
		public void HelpChooserOpensThePagesAndExitReturnsToTheChooser()
		{
			Start("title");
			Tap("Options", "option_help", "afro");
			Assert.Equal("help", Application.loadedLevelName);
			Assert.Equal("1/8", Host.Find("label").Text);
			Tap("next");
			Assert.Equal("2/8", Host.Find("label").Text);
			Tap("exit");
			Assert.Equal("title", Application.loadedLevelName);
			// Exit returns to the title with the help chooser still open.
			Assert.NotNull(Host.Find("bald"));
			Tap("bald");
			Assert.Equal("1/3", Host.Find("label").Text);
		}

		[Fact]
		public void AwardPlayersWalkToTheirRanksAndTheMenuButtonReturnsToTitle()
		{
			CashCrazy.ScoreVault.Rank = new[] { 2, 0, 1 };
			Start("award");
			// Twenty seconds give every player time to reach the slot for its rank.
			Engine.Run(20f);
			foreach (AwardPlayerControl player in new[] { "player0", "player1", "player2" }.Select(GameObject.Find).Select(g => (AwardPlayerControl)g.GetComponent(typeof(AwardPlayerControl))))
				Assert.Equal(player.rankPos[CashCrazy.ScoreVault.Rank[player.Who]], player.transform.position);
			Tap("mainmenu100");
			Assert.Equal("title", Application.loadedLevelName);
		}

		[Fact]
		public void CreditsPagesAdvanceOnTheirOwnAndByButtonsAndLinksOpen()
		{
			Start("credits");
			var credits = (CreditsMenu)GameObject.Find("_Credits").GetComponent(typeof(CreditsMenu));
			Assert.EndsWith("page_Evnolor", credits.PageMaterial.mainTexture.name);
			Tap("facebook");
			Assert.Contains("facebook", Application.OpenedURLs[0]);
			// A page turns on its own within six seconds.
			Engine.Run(6f);
			Assert.EndsWith("page_Staff2", credits.PageMaterial.mainTexture.name);
			Tap("Previous", "Previous");
			Assert.EndsWith("page_IxvoNo", credits.PageMaterial.mainTexture.name);
			Assert.NotNull(Host.Find("web"));
			Host.Back();
			Assert.Equal("title", Application.loadedLevelName);
		}
	}
}

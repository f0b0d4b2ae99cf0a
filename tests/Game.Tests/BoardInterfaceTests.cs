using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The board's screen parts on their own objects: the message line, the info panel, score flyers and the banner.</summary>
	public class BoardInterfaceTests : System.IDisposable
	{
		readonly List<string> log = new List<string>();

		public BoardInterfaceTests()
		{
			Engine.Reset();
			Debug.Output = log.Add;
			CashCrazy.bReport = false;
			CashCrazy.PlaySpeedSelected = 1;
			TPBase.SoundObject = null;
			var sound = new GameObject("SOUND") { active = false };
			sound.AddComponent<AudioSource>();
			TPAudioData audio = sound.AddComponent<TPAudioData>();
			audio.Kind = TPAudioData.KIND.SOUND;
			audio.Clips = new AudioClip[28];
			sound.active = true;
		}

		public void Dispose() { Debug.Output = System.Console.WriteLine; }

		[Fact]
		public void AMessageShownOverAFadeCanStillBeCancelled()
		{
			// the interface's figure is a prefab that is not here: its Awake logs that and goes no further
			var ui = new GameObject("interface") { active = false };
			GameInterface3D gameInterface = ui.AddComponent<GameInterface3D>();
			gameInterface.skin = new GUISkin();
			gameInterface.viewCamera = new GameObject("camera").AddComponent<Camera>();
			ui.active = true;
			gameInterface.ShowMessage("first", false);
			Engine.Run(1f);
			gameInterface.ShowMessage("second", true);
			Engine.Run(1f);
			Assert.NotNull(Host.Find("second"));
			gameInterface.CancelMessage();
			Engine.Run(1f);
			Assert.Null(Host.Find("second"));
		}

		[Fact]
		public void TheNextButtonShowsTotalAssetsThenClosesEvenWithoutInfo()
		{
			CashCrazy.PlayerIsHuman[0] = true;
			CashCrazy.Map = new GameObject("map") { active = false }.AddComponent<Map_AFRO>();
			var g = new GameObject("info");
			InfoMenu info = g.AddComponent<InfoMenu>();
			info.skin = new GUISkin();
			info.Players = new GameInterface3DPlayer[2];
			info.ShowInfo(null);
			Engine.Run(0.2f);
			Assert.True(Host.Tap("next"));
			Assert.DoesNotContain(log, line => line.StartsWith("ERROR"));
			Assert.True(Host.Tap("next"));
			Assert.Null(((Map_AFRO)CashCrazy.Map).InfoMenu);
			CashCrazy.Map = null;
		}

		[Fact]
		public void AnIdleFlyerJoiningAWaitingCloneHoldsItUntilItMerges()
		{
			var numbers = new GameObject("numbers") { active = false };
			NumberTextureVault vault = numbers.AddComponent<NumberTextureVault>();
			for (int i = 0; i < 10; i++) vault.Number[i] = new Texture2D();
			vault.Comma = vault.Minus = vault.Plus = vault.Dot = vault.Multiple = new Texture2D();
			numbers.active = true;
			var barObject = new GameObject("bar") { active = false };
			barObject.AddComponent<GUITexture>();
			ScoreBarControl bar = barObject.AddComponent<ScoreBarControl>();
			barObject.active = true;

			var flyer = new GameObject("flyer");
			ScoreModifyControl original = flyer.AddComponent<ScoreModifyControl>();
			original.thisPrefab = flyer;
			original.barScoreBelong = bar;
			original.bAFROMode = true;
			original.material = new Material();
			int arrived = 0;
			original.SetArriveCallback(who => arrived++);
			Engine.Frame();

			// the original flies on its own; a second score while it is on the way goes to a clone, which waits
			original.MovePlusToBar_AFRO(10, Vector2.zero);
			Engine.Run(2.6f);
			original.MovePlusToBar_AFRO(20, Vector2.zero);
			Engine.Run(2.2f);
			Assert.Equal(1, arrived);
			// the original, back and idle, follows the waiting clone, which now waits until the original has merged
			original.MovePlusToBar_AFRO(30, Vector2.zero);
			Engine.Run(1.5f);
			Assert.Equal(1, arrived);
			Engine.Run(2f);
			Assert.Equal(2, arrived);
		}

		[Fact]
		public void TheBoardsBannerClosesAfterFiveSecondsOfCalls()
		{
			Time.deltaTime = 1f;
			for (int call = 0; call < 5; call++)
			{
				Map_AFRO.CloseBannerAd();
				Map_BALD.CloseBannerAd();
			}
			Assert.DoesNotContain("[muneris] CloseAds", log);
			Map_AFRO.CloseBannerAd();
			Map_BALD.CloseBannerAd();
			Assert.Equal(2, log.FindAll(line => line == "[muneris] CloseAds").Count);
		}
	}
}

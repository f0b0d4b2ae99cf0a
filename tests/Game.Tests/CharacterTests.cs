using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Heads, animations and the industry board, on objects with the children their Awake looks up.</summary>
	public class CharacterTests
	{
		/// <summary>
		/// Animations and found objects are static engine state, so each test starts from a reset
		/// engine.
		/// </summary>
		public CharacterTests() { Engine.Reset(); }

		/// <summary>An inactive character: Awake waits until the test has set the fields and activates it.</summary>
		static GameObject Character(string name)
		{
			var g = new GameObject(name) { active = false };
			// Each child holds a target_body renderer. These are the heads that Awake collects.
			foreach (string child in new[] { "character_00", "character_01", "character_02" })
			{
				var c = new GameObject(child);
				c.transform.parent = g.transform;
				var body = new GameObject("target_body");
				body.AddComponent<MeshRenderer>();
				body.transform.parent = c.transform;
			}
			g.AddComponent<Animation>();
			return g;
		}

		[Fact]
		public void InterfaceShowsTheNewHeadWithAHairBurst()
		{
			var emitters = new GameObject("emitters") { active = false };
			SpriteEmitterPrefabs prefabs = emitters.AddComponent<SpriteEmitterPrefabs>();
			prefabs.HairExplodeEmitter = new GameObject("hair");
			prefabs.HairExplodeEmitter.AddComponent<HairExplodeEmitter>();
			// The emitter prefabs are activated first so they are in place before any head change
			// asks for a burst.
			emitters.active = true;

			GameObject g = Character("player");
			GameInterface3DPlayer player = g.AddComponent<GameInterface3DPlayer>();
			g.active = true;
			var ui = new GameObject("interface") { active = false };
			GameInterface3D gameInterface = ui.AddComponent<GameInterface3D>();
			gameInterface.Player = player;

			gameInterface.ConfirmChangeHead(2);
			// Head 2 is the second child, character_01.
			GameObject head = g.transform.Find("character_01/target_body").gameObject;
			Assert.Same(head, player.GetCurrentHead());
			// The burst is a clone of the prefab parented to the new head.
			Assert.Same(head.transform, GameObject.Find("hair(Clone)").transform.parent);
			Assert.Equal(CashCrazy.PLAYER.ANIM_IDLE, player.animation.playing.name);
		}

		[Fact]
		public void AwardWinnerWithMoreThanOneHeadJumpsAgain()
		{
			CashCrazy.ScoreVault.Head = new[] { 3, 1, 0 };
			CashCrazy.ScoreVault.Rank = new[] { 0, 0, 1 };
			var players = new AwardPlayerControl[2];
			for (int who = 0; who < 2; who++)
			{
				GameObject g = Character("award" + who);
				players[who] = g.AddComponent<AwardPlayerControl>();
				players[who].Who = who;
				players[who].rankPos = new[] { Vector3.up, -Vector3.right, Vector3.right };
				g.active = true;
			}
			// Each award player takes its head from the vault by its Who index.
			Assert.Equal(3, players[0].Head);
			Assert.Equal(1, players[1].Head);
			// After 9 seconds the winner is still idle. Its second jump comes before 12 seconds.
			Engine.Run(9f);
			Assert.Equal(CashCrazy.PLAYER.ANIM_IDLE, players[0].animation.playing.name);
			Engine.Run(3f);
			Assert.Equal(Vector3.up, players[0].transform.position);
			Assert.Equal(CashCrazy.PLAYER.ANIM_JUMP, players[0].animation.playing.name);
			// A player with head 1 stays idle.
			Assert.Equal(CashCrazy.PLAYER.ANIM_IDLE, players[1].animation.playing.name);
		}

		[Fact]
		public void IndustryBoardTurnedToFullCircleSelectsTheFirstItem()
		{
			// Drag input needs a camera, and it needs player 0 to be human.
			new GameObject("camera").AddComponent<Camera>();
			CashCrazy.PlayerIsHuman[0] = true;
			var g = new GameObject("menu") { active = false };
			BuildMenu3D menu = g.AddComponent<BuildMenu3D>();
			menu.skin = new GUISkin();
			menu.Board = new GameObject("board").AddComponent<BuildMenu3DBoard>();
			menu.Items = new GameObject[6];
			for (int i = 0; i < 6; i++) menu.Items[i] = new GameObject("item" + i);
			g.active = true;
			Engine.Frame();
			menu.Enable(true);

			// 900 pixels to the left turn the board to 300 degrees, the last item
			Engine.Drag(new Vector2(1000f, 160f), new Vector2(100f, 160f), 10);
			// The drag works out to three pixels per degree. Six items at 60 degrees each put 300
			// degrees on index 5.
			Engine.Run(1f);
			Assert.Equal(5, menu.selectIndex);
			// 180 more pixels make exactly 360 degrees
			Engine.Drag(new Vector2(300f, 160f), new Vector2(120f, 160f), 10);
			// The angle wraps at 360, back to the first item.
			Engine.Run(1f);
			Assert.Equal(0, menu.selectIndex);
		}
	}
}

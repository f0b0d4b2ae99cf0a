/*
 * Gives the stub engine one builder per scene name, and must run before Engine.Start so the first
 * scene can be built. Each builder runs when the engine loads its scene. It places the kept
 * objects if the scene is title or the run's first scene, then a main camera, then that scene's
 * script objects with their fields filled with new empty objects. Place makes an object holding
 * one component, and WithChildren makes a named tree with a renderer on each leaf.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds the start objects of each scene the game loads that can be built without the engine's scene
/// and prefab files, with the Inspector fields their scripts read. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
	/// <summary>Registers every scene builder; the first scene also holds what the game keeps across scenes.</summary>
	public static void Register(string first)
	{
		Add("title", first, Title);
		Add("Loading", first, () => Place<TPLoading>("_Loading"));
		Add("PlayerSelect", first, PlayerSelect);
		Add("help", first, () => Place<HelpSceneControl>("_Help").skin = Skin());
		Add("award", first, Award);
		Add("credits", first, Credits);
	}

	/// <summary>
	/// Wraps each builder so that every scene gets the same steps ahead of its own objects: kept
	/// objects, then camera, then the scene.
	/// </summary>
	static void Add(string name, string first, Action build)
	{
		Engine.RegisterScene(name, () =>
		{
			// Title builds the kept objects each time it loads. So does the scene a run starts in,
			// when that is not title. Objects kept from an earlier load are still there when this
			// runs, so a reload makes second copies beside them.
			if (name == "title" || name == first) Kept();
			// The camera is made before the scene's objects so that Camera.main, read while
			// building PlayerSelect, already finds it. Engine.Load sends Awake to the new objects
			// only after the builder returns, so every field set below is in place before the
			// scripts wake.
			Camera();
			build();
		});
	}

	/// <summary>The game control and the three sound players: the first of each stays, later copies remove themselves.</summary>
	static void Kept()
	{
		Place<TPGameControl>("_GameControl");
		foreach (TPAudioData.KIND kind in Enum.GetValues(typeof(TPAudioData.KIND)))
		{
			TPAudioData audio = Place<TPAudioData>(kind.ToString());
			audio.gameObject.AddComponent<AudioSource>();
			audio.Kind = kind;
			// Play and PlayOne index this array directly, so clip numbers 0 to 27 work and any
			// other number throws.
			audio.Clips = new AudioClip[28];
			for (int i = 0; i < audio.Clips.Length; i++) audio.Clips[i] = new AudioClip { name = "clip " + i };
		}
	}

	static Camera Camera()
	{
		return new GameObject("Main Camera").AddComponent<Camera>();
	}

	static T Place<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static GUISkin Skin()
	{
		return new GUISkin();
	}

	static GameObject WithChildren(string name, params string[] paths)
	{
		var g = new GameObject(name);
		foreach (string path in paths)
		{
			Transform parent = g.transform;
			foreach (string part in path.Split('/'))
			{
				// A part that an earlier path of the same call already made is reused. For
				// example, "a/b" and "a/c" give one a with the two children b and c.
				Transform child = parent.Find(part);
				if (child == null)
				{
					child = new GameObject(part).transform;
					child.parent = parent;
				}
				parent = child;
			}
			// Only the last part of each path gets a renderer. Host.PrintScreen lists only objects
			// with an enabled renderer, so these leaves show up on the printed screen and their
			// parents do not.
			parent.gameObject.AddComponent<MeshRenderer>();
		}
		return g;
	}

	static Material[] Materials()
	{
		return new[] { new Material(), new Material(), new Material() };
	}

	static void Title()
	{
		StartTitle title = Place<StartTitle>("_Title");
		title.funSkin = Skin();
		title.optionSkin = Skin();
		title.House = WithChildren("House", "house");
		title.Restaurant = WithChildren("Restaurant", "restaurant");
		title.MunerisObj = new GameObject("Muneris");
		BuildMaterial materials = Place<BuildMaterial>("_BuildMaterial");
		materials.EMPTY = Materials();
		materials.CARPARK = Materials();
		materials.HOUSE = Materials();
		materials.RESTAURANT = Materials();
		materials.OFFICE = Materials();
		materials.DEPARTMENT = Materials();
		Place<HelpControl>("_HelpControl").skin = Skin();
		Place<AndroidButtonManager>("_AndroidButtonManager");
	}

	static void PlayerSelect()
	{
		PlayerSelectMenu menu = Place<PlayerSelectMenu>("_PlayerSelect");
		menu.skin = Skin();
		menu.optionSkin = Skin();
		menu.playerss = new[] { new GameObject("player0"), new GameObject("player1"), new GameObject("player2") };
		menu.background = Place<MeshRenderer>("background");
		// This is the camera that Add placed before calling this builder.
		menu.mainCamera = UnityEngine.Camera.main;
		Place<HelpControl>("_HelpControl").skin = Skin();
	}

	static void Award()
	{
		Place<AwardMenu>("_Award").skin = Skin();
		for (int who = 0; who < 3; who++)
		{
			// Each of the three players gets three character trees, and each tree ends in a
			// target_body that carries a renderer.
			GameObject g = WithChildren("player" + who, "character_00/target_body", "character_01/target_body", "character_02/target_body");
			g.AddComponent<Animation>();
			AwardPlayerControl player = g.AddComponent<AwardPlayerControl>();
			player.Who = who;
			player.rankPos = new[] { new Vector3(0f, 3f, 0f), new Vector3(-3f, 2f, 0f), new Vector3(3f, 1f, 0f) };
		}
	}

	static void Credits()
	{
		CreditsMenu credits = Place<CreditsMenu>("_Credits");
		credits.skin = Skin();
		credits.PageMaterial = new Material();
		credits.PhotoMaterial = new Material();
	}
}

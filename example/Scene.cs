using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: builds what the game's scene and prefabs hold, wires their fields as Unity's
/// loading does, then activates the scene. Art and sound are blank placeholders.
/// </summary>
public static class Scene
{
	public static void Load()
	{
		Screen.width = 720;
		Screen.height = 1280;
		GameObject scene = Child(null, "Scene");

		CGame game = Add<CGame>(scene, "CGame");
		game.p_MenuLayer = Add<MenuLayer>(null, "MenuLayer");
		game.p_MenuLayer.p_MainMenuGUI = Add<MainMenuGUI>(null, "MainMenuGUI");
		GameObject btnPlay = game.p_MenuLayer.p_MainMenuGUI.btnPlay.gameObject;
		btnPlay.AddComponent<Animation>()["ButtonRotatorAnim"].length = 2;
		btnPlay.AddComponent<ButtonRotator>();
		game.p_MenuLayer.p_HUD = Add<HUD>(null, "HUD");
		game.p_MenuLayer.p_HUD.lblStage.gameObject.AddComponent<Animation>()["StageAnim"].length = 1;
		game.p_PopupLayer = Add<PopupLayer>(null, "PopupLayer");
		game.p_PopupLayer.p_PauseGUI = Add<PauseGUI>(null, "PauseGUI");
		game.p_PopupLayer.p_PauseGUI.lbl_pause_title.Text = "PAUSE";
		game.p_PopupLayer.p_ResultsGUI = Add<ResultsGUI>(null, "ResultsGUI");
		game.p_PopupLayer.p_Options = Add<Options>(null, "Options");

		Gamelogic logic = Add<Gamelogic>(scene, "Gamelogic");
		logic.mapGenerator = Add<MapGenerator>(scene, "Map");
		logic.mapGenerator.p_Tile = Add<Tile>(null, "Tile");
		logic.mapGenerator.p_Tile.gameObject.AddComponent<Renderer>();
		logic.mapGenerator.difficulties = new List<Difficulty>
		{
			// The menu's track: every row fits the robots' start order, which never swaps there.
			Level(6, 0, "RGB R.B .G.", "RG. ..B R.."),
			Level(6, 20, "... R.. ... .G.", "... ..B ... B..", "... .R. ..."),
			Level(7, 20, "... .R. ... B..", "... ..G ...", "... G.. ... ..R"),
			Level(8, 25, "... ..R ... .B.", "... G.. ...", "... .G. ... R.."),
			Level(9, 30, "... G.. ... ..R", "... .B. ...", "... R.. ... ..B")
		};
		// The tutorial: each coloured row is one swap away from the one before.
		logic.mapGenerator.tutorial = Level(6, 6, "... GRB ... GBR ... BGR");

		logic.player = Add<BotController>(scene, "Robots");
		logic.player.bots = new[] { Robot(logic.player, "Red", new Color(1, 0, 0)), Robot(logic.player, "Green", new Color(0, 1, 0)), Robot(logic.player, "Blue", new Color(0, 0, 1)) };
		GameObject camera = Child(logic.player.gameObject, "Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraManager>();

		logic.recordIndicator = Add<RecordIndicator>(scene, "RecordIndicator");
		logic.recordIndicator.gameObject.AddComponent<Animation>()["RecordFX"].length = 1;
		logic.stageIndicatorText = new[] { Add<SpriteText>(scene, "StageMarker1"), Add<SpriteText>(scene, "StageMarker2") };
		logic.stageIndicator = logic.stageIndicatorText.Select(label => label.transform).ToArray();
		logic.gameOverTileIndicators = new[] { "Red", "Green", "Blue" }.Select(color => WrongTile(scene, color)).ToArray();

		SoundManager sound = Add<SoundManager>(scene, "SoundManager");
		sound.clips = Enum.GetNames(typeof(SoundManager.eSoundClip)).Select(name => AudioClip.Create(name, 4410, 1, 44100, false, false)).ToArray();
		sound.music = AudioClip.Create("music", 44100 * 8, 1, 44100, false, false);
		Add<MusicAnalyzer>(scene, "MusicAnalyzer");

		for (int i = 0; i < 3; i++)
		{
			EnvBlock block = Add<EnvBlock>(scene, "EnvBlock" + i);
			block.transform.position = new Vector3(0, -2, 30 * i);
			block.elements = Enumerable.Range(0, 4).Select(e => Add<Renderer>(block.gameObject, "Element" + e).transform).ToArray();
		}
		for (int i = 0; i < 6; i++)
			Add<Renderer>(scene, "FloatingCube" + i).gameObject.AddComponent<FloatingCube>();

		scene.SetActive(true);
	}

	/// <summary>
	/// Each sample is its rows, near to far, separated by spaces.
	/// </summary>
	static Difficulty Level(float speed, int length, params string[] samples)
	{
		return new Difficulty { speed = speed, length = length, samples = samples.Select(rows => new Sample { rows = rows.Split(' ') }).ToList() };
	}

	static GameObject Robot(BotController player, string name, Color color)
	{
		GameObject bot = Child(player.gameObject, name);
		Animation animation = bot.AddComponent<Animation>();
		animation["start"].length = 1.69f;
		foreach (string clip in new[] { "leap_left", "leap_right", "jump_left_1", "jump_left_2", "jump_left_3", "jump_right_1", "jump_right_2", "jump_right_3" })
			animation[clip].length = 0.667f;
		animation["die_1"].length = animation["die_2"].length = 1.5f;
		animation["stop_left"].length = animation["stop_right"].length = 0.5f;
		Renderer body = Add<Renderer>(bot, "Body");
		body.material.color = color;
		body.gameObject.AddComponent<BotElement>();
		return bot;
	}

	static GameObject WrongTile(GameObject scene, string color)
	{
		Renderer indicator = Add<Renderer>(scene, "WrongTile" + color);
		indicator.gameObject.AddComponent<GameOverTile_anim>();
		return indicator.gameObject;
	}

	/// <summary>
	/// A new object with the component; with no parent it is a prefab, inactive and out of the
	/// scene. Every unset public button, label, object, transform or renderer field gets a child
	/// object named after the field, as the prefab would hold.
	/// </summary>
	static T Add<T>(GameObject parent, string name) where T : Component, new()
	{
		GameObject go = Child(parent, name);
		T component = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			if (f.GetValue(component) != null)
				continue;
			if (f.FieldType == typeof(UIButton))
				f.SetValue(component, Add<UIButton>(go, f.Name));
			else if (f.FieldType == typeof(SpriteText))
				f.SetValue(component, Add<SpriteText>(go, f.Name));
			else if (f.FieldType == typeof(Renderer))
				f.SetValue(component, Add<Renderer>(go, f.Name));
			else if (f.FieldType == typeof(Transform))
				f.SetValue(component, Child(go, f.Name).transform);
			else if (f.FieldType == typeof(GameObject))
				f.SetValue(component, Child(go, f.Name));
		}
		return component;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
			go.SetActive(false);
		else
			go.transform.parent = parent.transform;
		return go;
	}
}

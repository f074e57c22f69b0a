using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the scene, runs frames at 30 per second and plays by typed commands, printing
/// what the screen shows after each.
/// </summary>
public static class Program
{
	public const float FRAME = 1 / 30f;
	const string HELP = "commands: wait SECONDS, tap BUTTON, swipe left|right, key escape, background, quit";

	public static void Main()
	{
		Start();
		Console.WriteLine(Describe());
		Console.WriteLine(HELP);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine(Do(line) ? Describe() : HELP);
		}
	}

	/// <summary>
	/// Loads the scene and runs its first frame; the platform then signs the player in.
	/// </summary>
	public static void Start()
	{
		PlayerLoop.UnloadScene();
		Scene.Load();
		Frames(1);
		PluginManager.social.SignIn();
	}

	/// <summary>
	/// Carries out one typed command; false when it is not understood.
	/// </summary>
	public static bool Do(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
					return false;
				Frames((int)Math.Round(seconds / FRAME));
				return true;
			case "tap":
				UIButton button = UnityEngine.Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.name == arg);
				if (button == null)
					return false;
				button.Tap();
				Frames(1);
				return true;
			case "swipe":
				if (arg != "left" && arg != "right")
					return false;
				// A drag of 100 pixels on that half of the screen.
				float x = Screen.width * (arg == "left" ? 0.3f : 0.7f);
				Input.mousePosition = new Vector3(x, Screen.height * 0.5f, 0);
				Input.mouseHeld = Input.mousePressed = true;
				Frames(1);
				Input.mousePosition = new Vector3(x + (arg == "left" ? -100 : 100), Screen.height * 0.5f, 0);
				Frames(1);
				Input.mouseHeld = false;
				Frames(1);
				return true;
			case "key":
				if (arg != "escape")
					return false;
				Input.keyDown = KeyCode.Escape;
				Frames(1);
				return true;
			case "background":
				PlayerLoop.PauseApplication(true);
				Frames(1);
				PlayerLoop.PauseApplication(false);
				Frames(1);
				return true;
		}
		return false;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			PlayerLoop.RunFrame(FRAME);
	}

	/// <summary>
	/// The state, score, the robots' lanes, the next rows ahead, and the live labels and buttons.
	/// </summary>
	public static string Describe()
	{
		Gamelogic logic = Gamelogic.instance;
		string lanes = string.Concat(Enumerable.Range(0, 3).Select(i => Letter(logic.player.GetBotType(i))));
		string rows = string.Join(" ", Enumerable.Range(1, 5).Select(k => logic.mapGenerator.GetRowAtDistance(logic.distance + k * MapGenerator.ROW_LENGTH))
			.Where(row => row != null).Select(row => string.Concat(row.tiles.Select(tile => Letter(tile.type)))));
		string time = Time.timeScale == 1 ? "" : "  time x" + Time.timeScale.ToString("0.###", CultureInfo.InvariantCulture);
		HUD hud = CGame.menuLayer.hud;
		if (hud != null && (hud.leftTutorial.activeInHierarchy || hud.rightTutorial.activeInHierarchy))
			time += "  hint " + (hud.leftTutorial.activeInHierarchy ? "left" : "right");
		string labels = string.Join(" ", UnityEngine.Object.FindObjectsOfType<SpriteText>().Where(l => l.Text.Length > 0).Select(l => l.name + "=\"" + l.Text.Replace("\n", ", ") + "\""));
		string buttons = string.Join(" ", UnityEngine.Object.FindObjectsOfType<UIButton>().Select(b => b.name));
		return "state " + logic.State + "  score " + logic.score + "  lanes " + lanes + "  ahead " + rows + time
			+ "\n  labels: " + labels + "\n  buttons: " + buttons;
	}

	static char Letter(eTileType type)
	{
		return ".RGB"[(int)type];
	}
}

/*
 * Runs the game as a text console. It points PlayerPrefs at a file, registers the scenes and loads
 * Menu. Each typed line then goes through Command, which turns it into a key press, a click or a
 * list selection. Run advances the game by fixed 0.02 s frames through Host.Frame, and View prints
 * the current scene. View picks a printer by the loaded scene's name, and each printer reads the
 * live components and turns positions and colours into text, with ColorName putting colours into
 * words. A rejected command prints its error and runs no frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: loads the menu, then on each typed command (a key name, "click NAME", "select NAME
/// ITEM", "quit") runs 1.5 s of frames and prints what a player would see.
/// </summary>
public static class Program
{
	/// <summary>
	/// Seconds per simulated frame; Run(1.5f) gives Math.Round(1.5 / 0.02) = 75 frames.
	/// </summary>
	public const float Step = 0.02f;

	public static void Main()
	{
		PlayerPrefs.path = Environment.GetEnvironmentVariable("PREFS_FILE");
		if (PlayerPrefs.path == null)
		{
			string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "grid-puzzle");
			Directory.CreateDirectory(dir);
			PlayerPrefs.path = Path.Combine(dir, "prefs.txt");
		}
		Scenes.Register();
		Application.LoadLevel("Menu");
		Run(1.5f);
		Console.Write(View());
		string line;
		// The loop ends when the game sets Host.quit, when input reaches its end (ReadLine gives
		// null), or on the line "quit".
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit") break;
			if (line.Length == 0) continue;
			// A line that names no key, object or item is reported and skipped, so no frames run
			// and the view is not printed again.
			string error = Command(line);
			if (error != null)
			{
				Console.WriteLine(error);
				continue;
			}
			Run(1.5f);
			Console.Write(Host.quit ? "Bye.\n" : View());
		}
	}

	public static void Run(float seconds)
	{
		// The bound is checked again before every frame, so a frame that sets Host.quit stops the
		// run early.
		for (int i = 0; i < Math.Round(seconds / Step) && !Host.quit; i++) Host.Frame(Step);
	}

	/// <summary>
	/// Presses a key, clicks an object or picks a list item for the next frame; an error text when
	/// there is no such key, object or item.
	/// </summary>
	public static string Command(string line)
	{
		// The "click " and "select " prefixes are tried before key names, so these words never
		// reach the KeyCode match.
		if (line.StartsWith("click "))
		{
			GameObject target = GameObject.Find(line.Substring(6));
			if (target == null) return "Nothing called " + line.Substring(6) + " is on screen.";
			Input.Click(target);
			return null;
		}
		if (line.StartsWith("select "))
		{
			// The split gives at most two parts, so an item may contain spaces: "select Resolution
			// 800 x 600" gives "Resolution" and "800 x 600".
			string[] parts = line.Substring(7).Split(new[] { ' ' }, 2);
			GameObject target = GameObject.Find(parts[0]);
			UIPopupList list = target == null ? null : target.GetComponent<UIPopupList>();
			// One message covers a missing object, an object without a popup list, a missing item
			// text and an item the list does not hold.
			if (list == null || parts.Length < 2 || !list.items.Contains(parts[1])) return "No list " + parts[0] + " with that item.";
			list.selection = parts[1];
			return null;
		}
		foreach (string name in Enum.GetNames(typeof(KeyCode)))
		{
			// Key names match without regard to case, so "uparrow" presses KeyCode.UpArrow.
			if (!name.Equals(line, StringComparison.OrdinalIgnoreCase)) continue;
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name));
			return null;
		}
		return "Unknown command: " + line;
	}

	public static string View()
	{
		// Scenes without a case below, such as Credits, print only this header and the music line.
		StringBuilder s = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		switch (Application.loadedLevelName)
		{
			case "Menu": MenuView(s); break;
			case "Main": MainView(s); break;
			case "Settings": SettingsView(s); break;
			case "End":
				Transform player = GameObject.FindGameObjectWithTag("Player").transform;
				s.AppendLine("The player spins (" + player.eulerAngles.x.ToString("0") + " degrees) and drifts (z " + player.position.z.ToString("0.00") + ").");
				break;
		}
		GameObject music = GameObject.Find("MusicManager");
		// The music line appears only while an object named MusicManager exists.
		if (music)
		{
			MusicManager mm = music.GetComponent<MusicManager>();
			s.AppendLine("Music: " + (mm.IsPlaying() ? "track " + mm.currentTrack + " (" + mm.GetCurrentTrackName() + ")" : "none") + (mm.Mute ? ", muted" : ""));
		}
		return s.ToString();
	}

	static void MenuView(StringBuilder s)
	{
		MenuManager menu = Camera.main.GetComponent<MenuManager>();
		s.AppendLine("World " + menu.currentWorld + " (indicator " + ColorName(menu.worldIndicator.renderer.material.color) + ")");
		// Ten selectors are printed, with a line break after the fifth, giving two rows of five
		// such as "1:played  2:unlocked".
		for (int i = 1; i <= 10; i++)
			s.Append(i + ":" + GameObject.Find("LevelSelector_" + i).GetComponent<LevelSelectCube>().LevelState.ToString().ToLower() + (i == 5 ? "\n" : "  "));
		s.AppendLine();
		s.AppendLine("Arrows: previous " + (menu.previousWorldSelector.Activated ? "on" : "off") + ", next " + (menu.nextWorldSelector.Activated ? "on" : "off"));
	}

	static void MainView(StringBuilder s)
	{
		GameController gc = GameObject.Find("GameManager").GetComponent<GameController>();
		Dictionary<long, char> tiles = new Dictionary<long, char>();
		int minCol = int.MaxValue, maxCol = int.MinValue, minRow = int.MaxValue, maxRow = int.MinValue;
		string[] tags = { "Teleport", "Power", "Haste", "Ghost", "Stored", "Antimatter", "Door", "Wall", "Enemy", "Player" };
		List<GameObject> shown = new List<GameObject>();
		GameObject exit = GameObject.Find("Exit(Clone)");
		if (exit) shown.Add(exit);
		// The exit comes first and Player last, so where objects share a tile the later one
		// overwrites the earlier and the player is drawn on top.
		foreach (string tag in tags) shown.AddRange(GameObject.FindGameObjectsWithTag(tag));
		foreach (GameObject go in shown)
		{
			char c = go == exit ? 'X' : Symbol(go);
			// Picked-up items (symbol ' ') and anything raised above y = 1 are left off the grid.
			if (c == ' ' || go.transform.position.y > 1) continue;
			// The column counts tile widths from originX, rounded to the nearest tile.
			int col = (int)Math.Round((go.transform.position.x - gc.originX) / gc.xWidth);
			// Rows count down from the top edge of the level, so larger z is printed higher. With
			// levelHeight 10, zWidth 1 and originZ -20, z = -15 gives row (10 - 20 + 15) / 1 = 5.
			int row = (int)Math.Round((gc.levelHeight * gc.zWidth + gc.originZ - go.transform.position.z) / gc.zWidth);
			// The key packs row and column into one number, and keys stay distinct while columns
			// lie in 0..999.
			tiles[(long)row * 1000 + col] = c;
			minCol = Math.Min(minCol, col); maxCol = Math.Max(maxCol, col);
			minRow = Math.Min(minRow, row); maxRow = Math.Max(maxRow, row);
		}
		// The grid spans only the rows and columns that hold something, and empty tiles show '.'.
		// If nothing was placed, the minimum stays above the maximum and no rows print.
		for (int row = minRow; row <= maxRow; row++)
		{
			for (int col = minCol; col <= maxCol; col++)
			{
				char c;
				s.Append(tiles.TryGetValue((long)row * 1000 + col, out c) ? c : '.');
			}
			s.AppendLine();
		}
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		// The negative-screen flag is read from the second entry of Camera.allCameras. In Main,
		// BuildMain creates the UI Camera, which carries NegativeEffect, right after the main
		// camera.
		if (player) s.AppendLine("Player: " + ColorName(player.renderer.material.color) + (Camera.allCameras[1].GetComponent<NegativeEffect>().enabled ? ", antimatter (negative screen)" : ""));
		s.Append("Globes " + gc.globesCollected.text);
		// The power counters are printed only while the haste counter is active in the hierarchy.
		if (gc.hasteCounter.gameObject.activeInHierarchy)
		{
			s.Append("   Haste " + Counter(gc.hasteCounter) + "   Ghost " + Counter(gc.ghostCounter) + "   Stored " + Counter(gc.storedPowerCount));
			if (gc.turnsRemaining.enabled) s.Append("   " + Counter(gc.turnsRemaining));
		}
		s.AppendLine();
		foreach (GameObject tutorial in GameObject.FindGameObjectsWithTag("Tutorial"))
			s.AppendLine("Tutorial: " + tutorial.renderer.material.mainTexture.name);
		GUIManager gm = gc.gm;
		if (gm.BannerVisible) s.AppendLine("Banner: " + gm.bannerLabel.text);
		if (gm.DialogVisible)
			s.AppendLine("Dialog: " + gm.dialogText.text + "   [Next_Button " + (gm.dialogNextBtn.isEnabled ? "on" : "off") + "] [Prev_Button " + (gm.dialogPrevBtn.isEnabled ? "on" : "off") + "] [Menu button]");
	}

	static string Counter(UILabel label)
	{
		string colour = ColorName(label.color);
		// A counter's colour is added only when it differs from white, for example "3 (red)".
		return label.text + (colour == "white" ? "" : " (" + colour + ")");
	}

	// One character a tile: # wall, @ player, 1-5 enemy, A-E locked door (a-e open), X exit,
	// o globe, h haste, g ghost, s stored power, m antimatter, T teleport (t while off).
	static char Symbol(GameObject go)
	{
		switch (go.tag)
		{
			case "Wall": return '#';
			case "Player": return '@';
			// The enemy level becomes a digit: Level 3 gives '3'.
			case "Enemy": return (char)('0' + go.GetComponent<Enemy>().Level);
			case "Door":
				Door door = go.GetComponent<Door>();
				// A door's power level picks the letter: PowerLevel 2 gives 'B' when locked and
				// 'b' when open.
				return (char)((door.Locked ? 'A' : 'a') + door.PowerLevel - 1);
			case "Teleport": return go.GetComponent<Teleport>().Activated ? 'T' : 't';
		}
		if (!go.collider.enabled) return ' ';  // picked up
		switch (go.tag)
		{
			case "Power": return 'o';
			case "Haste": return 'h';
			case "Ghost": return 'g';
			case "Stored": return 's';
			// MainView only passes objects with the listed tags, so the only tag left here is
			// Antimatter.
			default: return 'm';
		}
	}

	static void SettingsView(StringBuilder s)
	{
		SettingsScreen screen = Camera.main.GetComponent<SettingsScreen>();
		s.AppendLine("Resolutions: " + string.Join(", ", screen.rezList.items) + "   selected " + screen.rezList.selection);
		s.AppendLine("Fullscreen " + (screen.fullscreen.isChecked ? "on" : "off") + "   Music " + (screen.music.isChecked ? "on" : "off"));
		GameObject languages = GameObject.Find("Language");
		// The languages line appears only once the Language object has been activated, because
		// Unity's GameObject.Find skips inactive objects.
		if (languages) s.AppendLine("Languages: " + string.Join(", ", languages.GetComponent<UIPopupList>().items) + "   current " + Localization.instance.currentLanguage);
	}

	public static string ColorName(Color c)
	{
		string[] names = { "white", "grey", "red", "yellow", "green", "blue", "purple", "cyan", "black" };
		Color[] colors = { Color.white, Color.grey, Color.red, Color.yellow, Color.green, Color.blue, new Color(0.5f, 0, 0.83f), Color.cyan, Color.black };
		// A colour with alpha below 0.5 counts as see-through before any comparison.
		if (c.a < 0.5f) return "see-through";
		for (int i = 0; i < names.Length; i++)
			if (Math.Abs(c.r - colors[i].r) + Math.Abs(c.g - colors[i].g) + Math.Abs(c.b - colors[i].b) < 0.1f) return names[i];
		return c.ToString();
	}
}

// The engine host's part: loads the scene, runs frames, turns typed commands into what a player
// does on the phone, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the engine one command at a time. Start loads the scene, and Execute parses a typed line
/// and turns it into UI calls, touches or key presses, then runs frames so the result appears. Show
/// walks the scene to print what is visible. The static quit flag is the only state shared with the
/// caller.
/// </summary>
public static class GameHost
{
	/// <summary>
	/// The help text returned for an unknown command and printed by the console start; keep it in
	/// step with the cases in Execute.
	/// </summary>
	public const string Commands = "click NAME (or a button's caption), doubleclick NAME, drag NAME ONTO, pick POPUP ITEM, type INPUT TEXT, swipe DX DY [SECONDS], tap X Y, tap NAME [NAME ...], key KEY[+KEY], wait SECONDS, pause SECONDS, show, quit";
	const float startSeconds = 1f;	//frames run after loading, so the first screen has settled
	const float settleSeconds = 1f;	//frames run after each command, so its result shows (a popup can wait 0.5 s for another to close, then grow in 0.5 s)
	/// <summary>
	/// The default swipe length when no SECONDS is given; with the engine's frame time it fixes how
	/// many touch events a swipe sends.
	/// </summary>
	const float swipeSeconds = 0.2f;

	/// <summary>
	/// Set by the quit command; the console loop stops reading input once it is true.
	/// </summary>
	public static bool quit;

	/// <summary>
	/// The order is: reset, point saves at saveDir (created if absent), seed, then build the
	/// prefabs before the scene that refers to them, all between BeginLoad and EndLoad, and finally
	/// run startSeconds of frames.
	/// </summary>
	public static void Start(string saveDir, int seed)
	{
		Engine.Reset();
		Directory.CreateDirectory(saveDir);
		Engine.PersistentDataPath = saveDir;
		Engine.Seed(seed);
		quit = false;
		Engine.BeginLoad();
		WorldPrefabs.Build();
		SceneBuilder.Build();
		Engine.EndLoad();
		Wait(startSeconds);
	}

	public static void Wait(float seconds)
	{
		// Seconds become a whole number of frames, rounded. If a frame were 1/60 s, 0.5 s gives 30
		// frames and 0.004 s gives 0, so a very short wait runs no frame at all.
		int frames = Mathf.RoundToInt(seconds / Engine.FrameTime);
		for(int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
	}

	public static string Execute(string line)
	{
		// The first word, lower-cased, picks the command. The rest keeps its case and inner
		// spaces, because names and typed text may contain them: "Click  Play Button" gives
		// "click" and "Play Button".
		line = line.Trim();
		int space = line.IndexOf(' ');
		string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		// Any exception thrown while acting becomes an "error: ..." reply, so one bad command does
		// not end the session.
		try
		{
			switch(command)
			{
			case "click": return Click(rest, 1);
			case "doubleclick": return Click(rest, 2);
			case "drag": return Drag(rest);
			case "pick": return Pick(rest);
			case "type": return Type(rest);
			case "swipe": return Swipe(rest);
			case "tap": return Tap(rest);
			case "key": return Key(rest);
			// pause and wait share their number check and refuse negative or unreadable seconds.
			// pause hands the seconds to Engine.Pause and then settles; wait only runs frames and
			// replies with nothing.
			case "pause":
			case "wait":
				float seconds;
				if(!Number(rest, out seconds) || seconds < 0f)
				{
					return command + " needs a number of seconds";
				}
				if(command == "pause")
				{
					Engine.Pause(seconds);
					return Done("the app was in the background for " + seconds + " s");
				}
				Wait(seconds);
				return "";
			case "show": return Show();
			case "quit":
				// quit notifies every object and raises the flag, but runs no further frames.
				Engine.SendToAll("OnApplicationQuit");
				quit = true;
				return "";
			default:
				return "unknown command '" + command + "'. Commands: " + Commands;
			}
		}
		catch(Exception e)
		{
			return "error: " + e.Message;
		}
	}

	// What a command that acted prints, once the frames that show its result have run
	static string Done(string output)
	{
		// Failing commands return their message directly without coming here, so they run no
		// frames.
		Wait(settleSeconds);
		return output;
	}

	// --------------------------------------------------------------- UI commands

	// Two taps a frame apart make a double tap
	static string Click(string name, int taps)
	{
		// Each refusal returns before any frame runs. The causes are no object found, an object
		// that is inactive or shrunk to zero scale, or UICamera.Click answering false.
		GameObject go = Find(name);
		if(go == null)
		{
			return NotFound(name);
		}
		if(!OnScreen(go))
		{
			return go.name + " is not on screen";
		}
		if(!UICamera.Click(go))
		{
			return go.name + " takes no clicks";
		}
		// The first tap was sent above. Each further tap follows one frame later, so taps = 2
		// gives exactly two clicks one frame apart. The answer of a later click is not checked.
		for(int i = 1; i < taps; i++)
		{
			Engine.Frame();
			UICamera.Click(go);
		}
		return Done("clicked " + go.name);
	}

	static string Drag(string rest)
	{
		GameObject item = null;
		GameObject onto = null;
		// Both names may contain spaces, so each space is tried as the split, left to right, until
		// both halves find objects. For "Stone A Slot 1", the split after "Stone" is tried first
		// and wins if "Stone" and "A Slot 1" both exist.
		foreach(int split in Spaces(rest))
		{
			item = Find(rest.Substring(0, split));
			onto = Find(rest.Substring(split + 1));
			if(item != null && onto != null)
			{
				break;
			}
		}
		// When no split matches, item and onto hold the last try's results, so both are tested
		// again here.
		if(item == null || onto == null)
		{
			return "drag NAME ONTO: found no two objects in '" + rest + "' (type show to see what is on screen)";
		}
		// Only the dragged item must be on screen; the target is not checked.
		if(!OnScreen(item))
		{
			return item.name + " is not on screen";
		}
		return UICamera.Drag(item, onto) ? Done("dragged " + item.name + " onto " + onto.name) : item.name + " could not be dragged";
	}

	static string Pick(string rest)
	{
		// The popup is named by the shortest prefix, cut at a space, whose object has a
		// UIPopupList on it or below it; everything after that space is the item. Once such a
		// popup is found, a failed pick is reported with its items and no longer split is tried.
		foreach(int split in Spaces(rest))
		{
			GameObject go = Find(rest.Substring(0, split));
			UIPopupList popup = go != null ? go.GetComponentInChildren<UIPopupList>() : null;
			if(popup != null)
			{
				string item = rest.Substring(split + 1);
				if(popup.Pick(item))
				{
					return Done("picked " + item + " in " + go.name);
				}
				return go.name + " has no item '" + item + "' to pick" + (popup.items.Count > 0 ? " (items: " + string.Join(" | ", popup.items) + ")" : "");
			}
		}
		return "pick needs a popup list and an item: pick POPUP ITEM";
	}

	static string Type(string rest)
	{
		// With end = true the text's length is the last split, so "type NameInput" with no text
		// still finds the input. Then split equals rest.Length, and the value becomes an empty
		// string.
		foreach(int split in Spaces(rest, true))
		{
			GameObject go = Find(rest.Substring(0, split));
			UIInput input = go != null ? go.GetComponentInChildren<UIInput>() : null;
			if(input != null)
			{
				string text = split < rest.Length ? rest.Substring(split + 1) : "";
				// The value is set directly; no key events are sent.
				input.value = text;
				return Done("typed '" + text + "' into " + go.name);
			}
		}
		return "type needs a text input: type INPUT TEXT";
	}

	// Split points of "a b c": after a, after a b (and the end, when the text may be empty)
	static List<int> Spaces(string text, bool end = false)
	{
		// The indices of each space, in order: "a b c" gives [1, 3], and [1, 3, 5] when end is
		// set.
		List<int> splits = new List<int>();
		for(int i = 0; i < text.Length; i++)
		{
			if(text[i] == ' ')
			{
				splits.Add(i);
			}
		}
		if(end)
		{
			splits.Add(text.Length);
		}
		return splits;
	}

	// --------------------------------------------------------------- Touch and keys

	static string Swipe(string rest)
	{
		// Empty entries are dropped, so repeated spaces are harmless. Exactly two or three numbers
		// are accepted, and a given duration must be above zero.
		string[] words = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float dx, dy;
		float seconds = swipeSeconds;
		if(words.Length < 2 || words.Length > 3 || !Number(words[0], out dx) || !Number(words[1], out dy)
			|| (words.Length == 3 && (!Number(words[2], out seconds) || seconds <= 0f)))
		{
			return "swipe needs pixels and optional seconds: swipe DX DY [SECONDS]";
		}

		string from = "the screen centre";
		// The swipe starts at the screen centre unless a stone is waiting to play; then it starts
		// at that stone's screen position.
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		RockControllerScript stone = ActiveStone();
		if(stone != null)
		{
			start = ScreenPoint(stone.transform.position);
			from = StoneLabel(stone);
		}
		// The swipe becomes one touch event per frame: Began at the start, steps - 1 Moved points
		// evenly along the way, and Ended at start + (dx, dy). With 12 steps and dx 120, the Moved
		// points lie 10, 20 ... 110 px out. Math.Max keeps at least one step, so a tiny duration
		// still gives Began then Ended.
		int steps = Math.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime));
		Touch(TouchPhase.Began, start);
		for(int i = 1; i < steps; i++)
		{
			Touch(TouchPhase.Moved, new Vector2(start.x + dx * i / steps, start.y + dy * i / steps));
		}
		Touch(TouchPhase.Ended, new Vector2(start.x + dx, start.y + dy));
		return Done("swiped " + dx + "," + dy + " in " + seconds + " s from " + from);
	}

	// tap X Y, or tap NAME; several names tap one after another, a frame apart, as fast as a finger
	static string Tap(string rest)
	{
		string[] words = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		// Exactly two numbers form a screen point; anything else is read as names.
		if(words.Length == 2 && Number(words[0], out x) && Number(words[1], out y))
		{
			TapAt(new Vector2(x, y));
			return Done("tapped " + x + "," + y);
		}
		// If the whole text names one world object (a name with spaces), it is tapped as one name.
		// Otherwise each word is a name. An empty text stays one empty name, so the loop reaches
		// the usage message.
		string[] names = WorldObject(rest) != null || words.Length == 0 ? new string[] { rest } : words;
		List<string> tapped = new List<string>();
		foreach(string name in names)
		{
			Transform target = WorldObject(name);
			// A loot object that is no longer in Loot (its collider off after pickup) counts as
			// gone. So tapping the same loot name twice reports "no other NAME".
			if(target == null || target.GetComponent<ResourceObjectController>() != null && !Loot().Contains(target.gameObject))
			{
				string missing = rest.Length == 0 ? "tap needs a screen point or a name: tap X Y | tap NAME [NAME ...]" : target != null ? "no other " + name + " to tap" : NotFound(name);
				// Taps made before the failure did happen, so their frames settle and the reply
				// lists them ahead of the message.
				return tapped.Count == 0 ? missing : Done("tapped " + string.Join(", ", tapped) + "; " + missing);
			}
			// The tap lands where the main camera draws the object's position.
			Vector2 point = ScreenPoint(target.position);
			TapAt(point);
			tapped.Add(name + " at " + Mathf.RoundToInt(point.x) + "," + Mathf.RoundToInt(point.y));
		}
		return Done("tapped " + string.Join(", ", tapped));
	}

	static void TapAt(Vector2 point)
	{
		// One frame with the touch down and one with it lifted, at the same point and with no
		// Moved phase.
		Touch(TouchPhase.Began, point);
		Touch(TouchPhase.Ended, point);
	}

	static string Key(string rest)
	{
		// Every name is parsed before any key is pressed, so one bad name presses nothing.
		// "leftshift+e" gives LeftShift and E, because case is ignored.
		List<KeyCode> keys = new List<KeyCode>();
		foreach(string word in rest.Split('+'))
		{
			KeyCode key;
			if(!Enum.TryParse(word.Trim(), true, out key))
			{
				return "unknown key '" + word.Trim() + "' (Unity KeyCode names: Escape, E, LeftShift+E, Keypad1 ...)";
			}
			keys.Add(key);
		}
		foreach(KeyCode key in keys)
		{
			Engine.PressKey(key);
		}
		// All the keys are pressed before this single frame runs, so a combination arrives
		// together; the settle frames follow.
		Engine.Frame();
		return Done("pressed " + rest);
	}

	static void Touch(TouchPhase phase, Vector2 point)
	{
		// Each phase gets a frame of its own, so scripts see Began, Moved and Ended on separate
		// frames.
		Engine.SetTouch(phase, point);
		Engine.Frame();
	}

	static bool Number(string word, out float value)
	{
		// The invariant culture keeps "0.5" meaning one half whatever the machine's locale;
		// exponents such as "1e2" are accepted too.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static Vector2 ScreenPoint(Vector3 world)
	{
		// The depth from WorldToScreenPoint is dropped, leaving only pixel x and y.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector2(p.x, p.y);
	}

	// The stone a swipe launches, found as TouchControllerScript finds it
	static RockControllerScript ActiveStone()
	{
		GameControllerScript game = Game();
		if(game == null)
		{
			return null;
		}
		// Player 0 plays the red list and any other id plays blue. The active rock id indexes that
		// list, and an index out of range or a missing stone gives null.
		List<RockControllerScript> side = game.GetPlayerID() == 0 ? game.redRocks : game.blueRocks;
		int index = game.GetCurrentActiveRockID();
		if(side == null || index < 0 || index >= side.Count || side[index] == null)
		{
			return null;
		}
		return side[index];
	}

	// blue1..blue5 / red1..red5 name the stones in battle; other names are objects in the scene
	static Transform WorldObject(string name)
	{
		GameControllerScript game = Game();
		string lower = name.ToLowerInvariant();
		foreach(string side in new string[] { "blue", "red" })
		{
			int n;
			// Matching is case-blind: "Blue3" gives side blue and n = 3, which is blueRocks[2]. A
			// number past the list returns null at once rather than falling through to the scene
			// search, while "bluebird" does fall through because it has no number.
			if(game != null && lower.StartsWith(side) && int.TryParse(lower.Substring(side.Length), out n))
			{
				List<RockControllerScript> rocks = side == "blue" ? game.blueRocks : game.redRocks;
				return rocks != null && n >= 1 && n <= rocks.Count && rocks[n - 1] != null ? rocks[n - 1].transform : null;
			}
		}
		// Loot still waiting is searched before the general lookup, so a name shared with
		// collected loot resolves to one that can still be tapped.
		foreach(GameObject item in Loot())
		{
			if(Named(item, name))
			{
				return item.transform;
			}
		}
		GameObject go = Find(name);
		return go != null ? go.transform : null;
	}

	// The loot waiting to be tapped (a picked-up one turns its collider off as it flies to the chest)
	static List<GameObject> Loot()
	{
		List<GameObject> loot = new List<GameObject>();
		// Only loot below the SceneController object counts.
		GameObject scene = GameObject.Find("SceneController");
		if(scene != null)
		{
			foreach(ResourceObjectController item in scene.GetComponentsInChildren<ResourceObjectController>())
			{
				if(item.GetComponent<Collider>().enabled)
				{
					loot.Add(item.gameObject);
				}
			}
		}
		return loot;
	}

	// --------------------------------------------------------------- Finding objects

	// NAME, or a path a/b/c: c with b above it and a above that. Active and on-screen objects win.
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim().Split('/');
		// A part above the last may also be the caption of a button on that object: "Puzzle Mode/LeaderboardButton"
		GameObject[] captioned = new GameObject[parts.Length];
		for(int i = 0; i < parts.Length - 1; i++)
		{
			captioned[i] = Captioned(parts[i]);
		}
		// The rank prefers on-screen (2) over active but hidden (1) over inactive (0). On a tie,
		// the first match in SceneObjects order stays.
		GameObject best = null;
		int bestRank = -1;
		foreach(GameObject go in Engine.SceneObjects())
		{
			// The last part must name the object itself, and the earlier parts are matched against
			// its ancestors, starting with the parent. With a single name the index is -1, and
			// Above accepts at once.
			if(!Named(go, parts[parts.Length - 1]) || !Above(go.transform.parent, parts, captioned, parts.Length - 2))
			{
				continue;
			}
			int rank = OnScreen(go) ? 2 : go.activeInHierarchy ? 1 : 0;
			if(rank > bestRank)
			{
				best = go;
				bestRank = rank;
			}
		}
		// When nothing matches, the whole trimmed text is tried as a button caption, so a button
		// can be reached by its label alone.
		return best != null ? best : Captioned(path.Trim());
	}

	// A button on screen whose caption is the text, for buttons that share a name (stage buttons)
	static GameObject Captioned(string text)
	{
		// Only on-screen buttons are considered, and the first in SceneObjects order whose caption
		// matches wins. A fresh set means no label is excluded, and the marks Caption makes are
		// discarded.
		foreach(GameObject go in Engine.SceneObjects())
		{
			if(go.GetComponent<UIButton>() != null && OnScreen(go))
			{
				UILabel caption = Caption(go.transform, new HashSet<UILabel>());
				// The comparison is exact and case-sensitive, made after Text trims the caption
				// and joins its lines with " / ".
				if(caption != null && Text(caption.text) == text)
				{
					return go;
				}
			}
		}
		return null;
	}

	static bool Above(Transform t, string[] parts, GameObject[] captioned, int index)
	{
		// The walk goes up from the parent and uses up parts right to left. Ancestors that match
		// nothing are skipped, so "a/c" matches c any number of levels below a. It fails only when
		// it passes the root with parts left. For [Puzzle Mode, LeaderboardButton], an ancestor
		// named Puzzle Mode, or the parent of the button captioned Puzzle Mode, satisfies index 0.
		for(; index >= 0; t = t.parent)
		{
			if(t == null)
			{
				return false;
			}
			if(Named(t.gameObject, parts[index]) || captioned[index] != null && captioned[index].transform.parent == t)
			{
				index--;
			}
		}
		return true;
	}

	// An instance of a prefab answers to the prefab's name too (Unity calls it "name(Clone)")
	static bool Named(GameObject go, string name)
	{
		name = name.Trim();
		// Only the wanted name is trimmed; the comparison stays exact and case-sensitive.
		return go.name == name || go.name == name + "(Clone)";
	}

	static string NotFound(string name)
	{
		return "no object named '" + name + "' (type show to see what is on screen)";
	}

	static bool OnScreen(GameObject go)
	{
		// An object counts as off screen when it is inactive, or when it or any ancestor has a
		// near-zero x or y scale; the popups are hidden this way. Its position is not checked.
		if(!go.activeInHierarchy)
		{
			return false;
		}
		for(Transform t = go.transform; t != null; t = t.parent)
		{
			if(ZeroScale(t))
			{
				return false;
			}
		}
		return true;
	}

	static bool ZeroScale(Transform t)
	{
		Vector3 s = t.localScale;
		// The z scale is ignored, and a negative scale is judged by its size.
		return Math.Abs(s.x) < 0.001f || Math.Abs(s.y) < 0.001f;
	}

	static GameControllerScript Game()
	{
		// The controller is looked up by object name on each call, so this is null when no object
		// of that name exists.
		GameObject go = GameObject.Find("GameController");
		return go != null ? go.GetComponent<GameControllerScript>() : null;
	}

	// --------------------------------------------------------------- show

	public static string Show()
	{
		// Each root object starts its own walk, so sections and drop lists never span roots. The
		// used set is shared, so a label printed as one button's caption is not listed again.
		StringBuilder sb = new StringBuilder();
		HashSet<GameObject> sections = Sections();
		HashSet<UILabel> used = new HashSet<UILabel>();
		foreach(GameObject go in Engine.SceneObjects())
		{
			if(go.transform.parent == null)
			{
				Walk(go.transform, sb, "", sections, used, new List<string>());
			}
		}
		ShowBattle(sb);
		ShowSounds(sb);
		return sb.ToString().TrimEnd('\n');
	}

	// The panels and popups that head their widgets in show's listing
	static HashSet<GameObject> Sections()
	{
		// Every entry of UIController.allUIElements, its menuButtons holder, and each object
		// carrying one of the listed popup or overlay scripts becomes a section heading.
		HashSet<GameObject> sections = new HashSet<GameObject>();
		foreach(GameObject go in Engine.SceneObjects())
		{
			UIController ui = go.GetComponent<UIController>();
			if(ui != null)
			{
				if(ui.allUIElements != null)
				{
					sections.UnionWith(ui.allUIElements);
				}
				if(ui.menuButtons != null)
				{
					sections.Add(ui.menuButtons);
				}
			}
			if(go.GetComponent<GeneralPopupScript>() != null || go.GetComponent<RewardScript>() != null || go.GetComponent<DictionaryPopupScript>() != null
				|| go.GetComponent<EndMatchPopup>() != null || go.GetComponent<TenshotPopup>() != null || go.GetComponent<InGameUIScript>() != null
				|| go.GetComponent<TutorialController>() != null || go.GetComponent<ResourceUpdaterScript>() != null)
			{
				sections.Add(go);
			}
		}
		return sections;
	}

	// Widgets are listed under the nearest panel or popup above them, with the drop targets last
	static void Walk(Transform t, StringBuilder sb, string indent, HashSet<GameObject> sections, HashSet<UILabel> used, List<string> drops)
	{
		GameObject go = t.gameObject;
		// Checking activeSelf is enough here: the walk stops at the first inactive or zero-scaled
		// object, so nothing beneath it is printed.
		if(!go.activeSelf || ZeroScale(t))
		{
			return;
		}
		UIDragDropContainer container = go.GetComponent<UIDragDropContainer>();
		Collider area = go.GetComponent<Collider>();
		if(container != null)
		{
			// a locked target shows (off); a bag counts its empty cells (disabled items)
			int free = 0;
			// Disabled items anywhere below count: a bag holding three cells, one of them
			// disabled, prints "(1 free cells)".
			foreach(UIDragDropItem cell in go.GetComponentsInChildren<UIDragDropItem>())
			{
				free += cell.enabled ? 0 : 1;
			}
			// Drop targets are collected rather than printed, and the nearest section prints them
			// as one "drop onto:" line after its widgets.
			drops.Add(go.name + (area == null || area.enabled ? "" : " (off)") + (free > 0 ? " (" + free + " free cells)" : ""));
		}
		if(sections.Contains(go))
		{
			// A section writes into its own buffer, which is appended under an "== name ==" header
			// only if something inside printed, so empty panels vanish. Nested sections indent two
			// spaces more.
			StringBuilder inner = new StringBuilder();
			List<string> innerDrops = new List<string>();
			Widget(go, inner, indent + "  ", used);
			foreach(Transform child in t)
			{
				Walk(child, inner, indent + "  ", sections, used, innerDrops);
			}
			if(innerDrops.Count > 0)
			{
				inner.Append(indent).Append("  drop onto: ").Append(string.Join(", ", innerDrops)).Append('\n');
			}
			if(inner.Length > 0)
			{
				sb.Append(indent).Append("== ").Append(go.name).Append(" ==\n").Append(inner);
			}
			return;
		}
		Widget(go, sb, indent, used);
		foreach(Transform child in t)
		{
			Walk(child, sb, indent, sections, used, drops);
		}
	}

	static void Widget(GameObject go, StringBuilder sb, string indent, HashSet<UILabel> used)
	{
		// Button, drag item, popup list, input and progress bar each print at most one line and
		// return. Otherwise the label and sprite checks below may each add a line for the same
		// object.
		UIWidget widget = go.GetComponent<UIWidget>();
		// An object with no UIWidget counts as visible.
		bool visible = widget == null || widget.isVisible;
		UIButton button = go.GetComponent<UIButton>();
		if(button != null && visible)
		{
			UILabel caption = Caption(go.transform, used);
			string text = caption != null ? Text(caption.text) : "";
			sb.Append(indent).Append('[').Append(go.name).Append(']');
			// The caption is printed only when it adds something: empty text, or text equal to the
			// object's name, is left out.
			if(text.Length > 0 && text != go.name)
			{
				sb.Append(" \"").Append(text).Append('"').Append(Red(caption));
			}
			sb.Append(button.isEnabled ? "\n" : " (off)\n");
			return;
		}
		UIDragDropItem drag = go.GetComponent<UIDragDropItem>();
		if(drag != null && visible)
		{
			// A disabled drag item prints nothing; those are the empty cells counted at their
			// container.
			if(drag.enabled)
			{
				UISprite sprite = go.GetComponent<UISprite>();
				UILabel caption = Caption(go.transform, used);
				sb.Append(indent).Append('<').Append(go.name).Append('>');
				if(sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
				{
					sb.Append(' ').Append(sprite.spriteName);
				}
				if(caption != null)
				{
					sb.Append(" \"").Append(Text(caption.text)).Append('"');
				}
				// Only the nearest container above the item is named.
				for(Transform t = go.transform.parent; t != null; t = t.parent)
				{
					if(t.GetComponent<UIDragDropContainer>() != null)
					{
						sb.Append(" in ").Append(t.gameObject.name);
						break;
					}
				}
				sb.Append('\n');
			}
			return;
		}
		UIPopupList popup = go.GetComponent<UIPopupList>();
		if(popup != null)
		{
			sb.Append(indent).Append('{').Append(go.name).Append("} ").Append(popup.value)
				.Append("  (items: ").Append(string.Join(" | ", popup.items)).Append(")\n");
			// The popup's and the input's own labels are marked used, so the walk does not print
			// them again as plain labels.
			if(popup.textLabel != null)
			{
				used.Add(popup.textLabel);
			}
			return;
		}
		UIInput input = go.GetComponent<UIInput>();
		if(input != null)
		{
			sb.Append(indent).Append(go.name).Append(" input: \"").Append(input.value).Append("\"\n");
			if(input.label != null)
			{
				used.Add(input.label);
			}
			return;
		}
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if(bar != null && visible)
		{
			// The value is printed as a whole percent: 0.456 becomes 46%.
			sb.Append(indent).Append(go.name).Append(": ").Append(Mathf.RoundToInt(bar.value * 100f)).Append("%\n");
			return;
		}
		// The cast gives null when the widget is of another type, so the label check is skipped.
		UILabel label = widget as UILabel;
		// A label at font size 0 (a banner before it grows) draws nothing
		if(label != null && visible && label.fontSize > 0 && !used.Contains(label) && label.text.Trim().Length > 0)
		{
			sb.Append(indent).Append(go.name).Append(": ").Append(Text(label.text)).Append(Red(label)).Append('\n');
		}
		// a stone's stars: one "star" sprite on, named by the count (Stars1..Stars5)
		UISprite icon = widget as UISprite;
		if(icon != null && visible && icon.spriteName == "star")
		{
			sb.Append(indent).Append(go.name).Append('\n');
		}
		// a battle point pip: "battle point1" while the point is there, "battle point0" when spent
		if(icon != null && visible && icon.spriteName.StartsWith("battle point"))
		{
			sb.Append(indent).Append(go.name).Append(": ").Append(icon.spriteName).Append('\n');
		}
		// a reward icon (chest, victory): its sprite names what was won, its label below the count
		if(go.GetComponent<RewardSpriteData>() != null && visible)
		{
			sb.Append(indent).Append("RewardIcon: ").Append(icon.spriteName).Append('\n');
		}
		// a stage card's icons: energy, key or lock, and the enemies
		if(icon != null && visible && icon.spriteName.Length > 0 && NGUITools.FindInParents<BattleMenuButton>(go) != null)
		{
			sb.Append(indent).Append(go.name).Append(": ").Append(icon.spriteName).Append('\n');
		}
	}

	static string Red(UILabel label)
	{
		// Only exact red is marked; any other colour adds nothing.
		return label.color == Color.red ? " (red)" : "";
	}

	// The first visible label on a button or below it (not below another button)
	static UILabel Caption(Transform t, HashSet<UILabel> used)
	{
		// The search is depth-first: the object's own label, then each child in order, skipping
		// subtrees headed by another button. The label found is added to used, so within one Show
		// two buttons never share a caption.
		if(!t.gameObject.activeSelf || ZeroScale(t))
		{
			return null;
		}
		UILabel label = t.GetComponent<UILabel>();
		if(label != null && label.isVisible && !used.Contains(label) && label.text.Trim().Length > 0)
		{
			used.Add(label);
			return label;
		}
		foreach(Transform child in t)
		{
			if(child.GetComponent<UIButton>() != null)
			{
				continue;
			}
			UILabel found = Caption(child, used);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}

	static string Text(string text)
	{
		// Carriage returns are dropped and lines are joined with " / ": "Level 3\r\nReady" becomes
		// "Level 3 / Ready".
		return text.Trim().Replace("\r", "").Replace("\n", " / ");
	}

	// Each stone of a battle with its hit points, and the loot waiting to be tapped
	static void ShowBattle(StringBuilder sb)
	{
		GameControllerScript game = Game();
		if(game == null)
		{
			return;
		}
		StringBuilder stones = new StringBuilder();
		// The "to play" mark is given only while the state reads "Your Turn".
		RockControllerScript active = game.GetState() == "Your Turn" ? ActiveStone() : null;
		// Player 1 owns blue and player 0 owns red, the same choice ActiveStone makes.
		Stones(stones, "blue", game.blueRocks, active, game.GetPlayerID() == 1);
		Stones(stones, "red", game.redRocks, active, game.GetPlayerID() == 0);
		// With no stones on either side there is no battle section, and the texts and loot are
		// skipped too.
		if(stones.Length == 0)
		{
			return;
		}
		sb.Append(game.GetState().Length > 0 ? "== Battle (" + game.GetState() + ") ==\n" : "== Battle ==\n").Append(stones);

		List<string> texts = new List<string>();
		foreach(GameObject go in Engine.SceneObjects())
		{
			if(go.GetComponent<GUITextController>() != null && go.activeInHierarchy)
			{
				texts.Add(go.GetComponent<TextMesh>().text);
			}
		}
		if(texts.Count > 0)
		{
			sb.Append("  texts: ").Append(string.Join(", ", texts)).Append('\n');
		}

		List<string> loot = new List<string>();
		foreach(GameObject item in Loot())
		{
			// "(Clone)" is removed so the printed name is one that tap accepts; Named matches the
			// clone again.
			loot.Add(item.name.Replace("(Clone)", ""));
		}
		if(loot.Count > 0)
		{
			sb.Append("  loot (tap NAME): ").Append(string.Join(", ", loot)).Append('\n');
		}
	}

	static void Stones(StringBuilder sb, string side, List<RockControllerScript> rocks, RockControllerScript active, bool mine)
	{
		if(rocks == null)
		{
			return;
		}
		for(int i = 0; i < rocks.Count; i++)
		{
			RockControllerScript rock = rocks[i];
			if(rock == null)
			{
				continue;
			}
			// Stones are numbered from 1 by list position, even past skipped null slots, so the
			// numbers match WorldObject's blueN and redN.
			sb.Append("  ").Append(side).Append(i + 1).Append(mine ? " (yours) " : " ");
			if(rock.rockData != null)
			{
				sb.Append(Controllers.GetDescriptions().GetName(rock.rockData.rockIndex, true))
					.Append(" lv ").Append(rock.rockData.GetCurrentLevel());
			}
			sb.Append("  HP ").Append(rock.hitpoints).Append('/').Append(rock.maxHealth);
			Vector2 point = ScreenPoint(rock.transform.position);
			sb.Append("  at ").Append(Mathf.RoundToInt(point.x)).Append(',').Append(Mathf.RoundToInt(point.y));
			// A dead stone is marked dead even when it is the active one.
			if(!rock.isAlive())
			{
				sb.Append("  dead");
			}
			else if(rock == active)
			{
				sb.Append("  <- to play");
			}
			sb.Append('\n');
		}
	}

	// What can be heard now: the music and the sounds still playing
	static void ShowSounds(StringBuilder sb)
	{
		List<string> sounds = new List<string>();
		foreach(GameObject go in Engine.SceneObjects())
		{
			foreach(AudioSource source in go.GetComponents<AudioSource>())
			{
				// Every playing source is listed, so one clip playing on two sources appears
				// twice.
				if(source.isPlaying)
				{
					sounds.Add(source.clip.name);
				}
			}
		}
		if(sounds.Count > 0)
		{
			sb.Append("sounds: ").Append(string.Join(", ", sounds)).Append('\n');
		}
	}

	static string StoneLabel(RockControllerScript stone)
	{
		GameControllerScript game = Game();
		// A stone not found in the blue list is labelled red, with its 1-based index as in show's
		// listing.
		int blue = game.blueRocks != null ? game.blueRocks.IndexOf(stone) : -1;
		return blue >= 0 ? "blue" + (blue + 1) : "red" + (game.redRocks.IndexOf(stone) + 1);
	}
}

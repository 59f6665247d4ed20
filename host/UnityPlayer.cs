// Stand-in for the Unity player on an Android phone: loads the first scene, runs the frames, turns
// typed commands into taps, swipes and the back key, and prints what the screen shows.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UnityPlayer {
	public static void Boot(string dataPath, SystemLanguage language, int seed) {
		Launch(dataPath, language, seed);
		Wait(0.5f);
	}

	// A fresh world with the scenes and prefabs registered and the first scene asked for.
	public static void Launch(string dataPath, SystemLanguage language, int seed) {
		StandIn.Reset();
		StandIn.DataPath = dataPath;
		StandIn.Language = language;
		Random.InitState(seed);
		Screen.SetResolution(720, 1280, true);
		Prefabs.Register();
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Intro");
	}

	public static void Wait(float seconds) {
		int frames = Mathf.RoundToInt(seconds / StandIn.FrameTime);
		for (int i = 0; i < frames; i++) {
			StandIn.Frame();
		}
	}

	// Runs one typed command; returns false when the input asks to stop.
	public static bool Command(string line, StringBuilder output) {
		string[] words = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0]) {
		case "quit":
			return false;
		case "tap":
			if (words.Length < 2 || !Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1)) {
				output.AppendLine("no button " + (words.Length > 1 ? words[1] : "") + " to tap");
			}
			break;
		case "swipe":
			if (words.Length < 2 || !Swipe(words[1])) {
				output.AppendLine("swipe up|down|left|right");
			}
			break;
		case "back":
			Back();
			break;
		case "wait":
			Wait(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
			break;
		default:
			output.AppendLine("commands: tap NAME [N], swipe up|down|left|right, back, wait SECONDS, quit");
			return true;
		}
		output.Append(ScreenText());
		return true;
	}

	// Taps the Nth button of that name that a tap reaches, then lets a tenth of a second pass.
	public static bool Tap(string name, int n = 1) {
		foreach (Button b in Reachable()) {
			if (b.gameObject.name == name && --n == 0) {
				b.onClick.Invoke();
				Wait(0.1f);
				return true;
			}
		}
		return false;
	}

	// The active buttons under the canvas in drawing order, less those drawn before the last active
	// panel or popup: each covers the whole screen.
	static List<Button> Reachable() {
		List<Button> buttons = new List<Button>();
		GameObject canvas = GameObject.FindGameObjectWithTag("CANVAS_MAIN");
		if (canvas == null) return buttons;
		foreach (Component c in canvas.GetComponentsInChildren<Component>()) {
			if (c is Cover) buttons.Clear();
			else if (c is Button) buttons.Add((Button)c);
		}
		return buttons;
	}

	// The Android back key held for one frame, then a tenth of a second.
	public static void Back() {
		StandIn.HoldKey(KeyCode.Escape);
		Wait(0.1f);
	}

	// A finger put down at the screen's centre and lifted 200 pixels away, then the time of a step.
	public static bool Swipe(string dir) {
		Vector3 d;
		switch (dir) {
		case "up": d = new Vector3(0, 200, 0); break;
		case "down": d = new Vector3(0, -200, 0); break;
		case "left": d = new Vector3(-200, 0, 0); break;
		case "right": d = new Vector3(200, 0, 0); break;
		default: return false;
		}
		TouchController touch = (TouchController)Object.FindObjectOfType(typeof(TouchController));
		if (touch == null) return false;
		Vector3 center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
		StandIn.SetMousePosition(center);
		touch.OnPointerDown(new PointerEventData { position = center });
		StandIn.SetMousePosition(center + d);
		touch.OnPointerUp(new PointerEventData { position = center + d });
		Wait(0.3f);
		return true;
	}

	// The active texts under the canvas, the buttons to tap, the looping sounds and, in play, a board.
	public static string ScreenText() {
		StringBuilder sb = new StringBuilder();
		GameObject canvas = GameObject.FindGameObjectWithTag("CANVAS_MAIN");
		if (canvas == null) return "(" + Application.loadedLevelName + ")\n";
		foreach (Text t in canvas.GetComponentsInChildren<Text>()) {
			string text = Regex.Replace(t.text ?? "", "<[^>]*>", "").Replace("\n", " / ").Trim();
			if (text.Length > 0) sb.AppendLine(t.gameObject.name + ": " + text);
		}
		List<string> buttons = new List<string>();
		foreach (Button b in Reachable()) {
			buttons.Add(b.gameObject.name);
		}
		sb.AppendLine("buttons: " + string.Join(" ", buttons));
		foreach (Object o in Object.FindObjectsOfType(typeof(AudioSource))) {
			AudioSource a = (AudioSource)o;
			if (a.loop && a.isPlaying && a.clip != null) sb.AppendLine("sound: " + a.clip.name + " (volume " + a.volume + ")");
		}
		Stage stage = (Stage)Object.FindObjectOfType(typeof(Stage));
		int state = Singleton<AppData>.Instance.GetState();
		if (stage != null && (state == 1 || state == 2 || state == 4)) Board(stage, sb);
		return sb.ToString();
	}

	// P player, E enemy, I item, c coin, m mine, b bomb, . shown point, blank hidden point.
	static void Board(Stage stage, StringBuilder sb) {
		AppData app = Singleton<AppData>.Instance;
		int w = app.GetSquareCountX(), h = app.GetSquareCountY();
		char[,] cells = new char[w, h];
		foreach (MatrixPoint mp in stage.m_matrix.m_matrixArr) {
			if (mp != null && mp.m_indexX < w && mp.m_indexY < h) cells[mp.m_indexX, mp.m_indexY] = mp.GetIsShow() ? '.' : ' ';
		}
		foreach (Bomb b in stage.m_itemBombArr) Mark(cells, b, 'b');
		foreach (Mine m in stage.m_itemGroundArr) Mark(cells, m, 'm');
		foreach (Coin co in stage.m_coinArr) Mark(cells, co, 'c');
		Destination des = stage.GetDestination();
		if (des != null) Mark(cells, des, 'I');
		foreach (Enermy e in stage.m_enermyArr) Mark(cells, e, 'E');
		Player p = stage.GetPlayer();
		if (p != null && p.gameObject.activeSelf) Mark(cells, p, 'P');
		List<string> weapons = new List<string>();
		if (p != null) {
			if (p.m_gunObject.activeSelf) weapons.Add("gun");
			if (p.m_sawObject.activeSelf) weapons.Add("saw");
			if (p.m_laser_pPObject.activeSelf) weapons.Add("P laser");
			if (p.m_laser_lObject.activeSelf) weapons.Add("L laser");
		}
		sb.AppendLine("item: " + (des != null && des.m_itemType != null ? des.m_itemType.m_name : "-")
			+ "  enemies: " + stage.m_enermyArr.Count + "  trail: " + stage.m_lineBoard.transform.childCount + "  coins: " + stage.m_coinArr.Count
			+ "  weapons: " + (weapons.Count > 0 ? string.Join(", ", weapons) : "-"));
		sb.AppendLine("+" + new string('-', w) + "+");
		for (int y = 0; y < h; y++) {
			sb.Append('|');
			for (int x = 0; x < w; x++) sb.Append(cells[x, y] == '\0' ? ' ' : cells[x, y]);
			sb.AppendLine("|");
		}
		sb.AppendLine("+" + new string('-', w) + "+");
	}

	// The grid cell nearest to a position in the stage's space.
	public static (int, int) Cell(Vector3 localPosition) {
		AppData app = Singleton<AppData>.Instance;
		return (Mathf.RoundToInt((localPosition.x - app.GetStartPointX()) / app.GetScale()),
			Mathf.RoundToInt((-localPosition.y - app.GetStartPointY()) / app.GetScale()));
	}

	static void Mark(char[,] cells, Component c, char mark) {
		if (c == null) return;
		var (x, y) = Cell(c.transform.localPosition);
		if (x >= 0 && y >= 0 && x < cells.GetLength(0) && y < cells.GetLength(1)) cells[x, y] = mark;
	}
}

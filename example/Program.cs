// The engine's part of the game: builds each scene's objects in code, as the scene files would,
// passes typed button clicks (handler names) to the scripts and prints what is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the scene files and the player. It builds every scene's objects, turns a typed
/// handler name into a click on its button, and renders the active objects as text. All its members
/// are static and share the buttons table, which is rebuilt on each scene load.
/// </summary>
public static class Host {

	// Each button's object by its handler, and the panels that cover it when shown.
	static Dictionary<string, (GameObject button, string[] covers)> buttons = new Dictionary<string, (GameObject, string[])>();

	/// <summary>
	/// Each non-empty input line is a handler name. After it the screen is printed again, or a
	/// refusal if the button is hidden or covered; end of input ends the loop.
	/// </summary>
	static void Main () {
		Start();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length > 0) {
				Console.WriteLine("> " + line);
				Console.WriteLine(Click(line) ? Screen() : line + " のボタンは押せない");
			}
		}
	}

	public static void Start () {
		// build must be set before Load, which calls it at once. Run then plays Title's Start,
		// which queues City, until City is loaded and started.
		Engine.build = Build;
		Engine.Load("Title");
		Run();
	}

	// Runs frames until no coroutine, start or scene load is left.
	public static void Run () {
		// At least one frame runs, so behaviours added since the last frame get their Start called
		// even when nothing else is waiting.
		do {
			Engine.Frame();
		} while (Engine.Busy);
	}

	// Calls the handler on the behaviour that has it, as its button would, if the button is shown.
	public static bool Click (string handler) {
		if (!Shown(handler)) {
			return false;
		}
		// Behaviours yields only active objects, in scene order, and GetMethod with no flags sees
		// public methods only. The first match gets the call, and First throws if none has it.
		MonoBehaviour target = Engine.Behaviours().First(m => m.GetType().GetMethod(handler) != null);
		target.GetType().GetMethod(handler).Invoke(target, null);
		// Lets whatever the handler started, coroutines or a scene load, finish before the caller
		// reads the screen.
		Run();
		return true;
	}

	public static string Screen () {
		List<string> lines = new List<string> { "--- " + Engine.scene + " ---" };
		foreach (GameObject o in Engine.Active()) {
			string path = o.name;
			// Walks up the parents, so the shop cursor prints as City/Shop/カーソル.
			for (Transform t = o.transform.parent; t != null; t = t.parent) {
				path = t.gameObject.name + "/" + path;
			}
			// Buttons are listed on their parent's line, only while shown, with their own Text
			// appended as a label when they have one.
			string shown = string.Join(" ", buttons.Where(b => b.Value.button.transform.parent == o.transform && Shown(b.Key)).Select(b => {
				Text label = b.Value.button.GetComponent<Text>();
				return "[" + b.Key + (label == null ? "" : " " + label.text) + "]";
			}));
			Text text = o.GetComponent<Text>();
			if (shown.Length > 0) {
				lines.Add(path + ": " + shown);
			}
			// A button's text is printed only as a label above; other texts get a line each, with
			// line breaks turned into spaces.
			if (text != null && !IsButton(o)) {
				lines.Add(path + "「" + text.text.Replace("\n", " ") + "」");
			}
		}
		return string.Join("\n", lines);
	}

	// The button is active and no panel that covers it is shown.
	static bool Shown (string handler) {
		// Wait and Fade cover every button. Find sees only active objects, so a cover counts only
		// while it is shown; an unknown handler gives false.
		return buttons.TryGetValue(handler, out var b) && b.button.activeInHierarchy && !b.covers.Concat(new[] { "Wait", "Fade" }).Any(c => GameObject.Find(c) != null);
	}

	static bool IsButton (GameObject o) {
		return buttons.Values.Any(b => b.button == o);
	}

	static void Build (string scene) {
		// The previous scene's handlers go first, so they can't be clicked after a load. A scene
		// with no case, such as Ending, gets just an empty root of that name.
		buttons.Clear();
		switch (scene) {
		case "Title":
			GameObject title = new GameObject("Title");
			title.AddComponent<Database>();
			title.AddComponent<Title>();
			break;
		case "City":
			BuildCity();
			break;
		case "Dungeon":
			BuildDungeon();
			break;
		default:
			new GameObject(scene);
			break;
		}
	}

	static void BuildCity () {
		GameObject root = new GameObject("City");
		AudioSource audio = root.AddComponent<AudioSource>();
		City city = root.AddComponent<City>();
		Adventure adventure = root.AddComponent<Adventure>();
		Shop shop = root.AddComponent<Shop>();
		root.AddComponent<Save>();
		city.SE = adventure.SE = shop.SE = new AudioClip();
		adventure.audioSource = shop.audioSource = audio;
		city.status = Label(root, "ステータス");
		city.save = Label(root, "メッセージ");
		Button(root, "ショップ", "OnShop");
		Button(root, "セーブ", "OnSave");
		Button(root, "冒険", "OnAdventure");
		Button(root, "ステータス表示", "OnStatus");

		// Shop finds its buy button by the path Shop/決定 under this root, so these names must stay
		// as they are.
		GameObject shopPanel = Panel(root, "Shop");
		for (int x = 1; x <= 6; x++) {
			Button(shopPanel, "" + x, "OnItem" + x);
		}
		Button(shopPanel, "決定", "OnBuy");
		shop.obj = new GameObject("カーソル", shopPanel);
		shop.Item = Label(shopPanel, "品物");

		GameObject select = new GameObject("Select", Panel(root, "Save"));
		Button(select, "はい", "YesSave");
		Button(select, "いいえ", "NoSave");

		// Likewise the Adventure script looks up Adventure/決定 under the root.
		GameObject adventurePanel = Panel(root, "Adventure");
		for (int x = 1; x <= 6; x++) {
			Button(adventurePanel, "" + x, "OnMove" + x);
		}
		Button(adventurePanel, "決定", "OnOK");
		adventure.obj = new GameObject("カーソル", adventurePanel);
		adventure.Map = Label(adventurePanel, "説明");

		StatusPanel(root);
		// Wait and Fade start hidden; while a script shows either, Shown refuses every click.
		Panel(root, "Wait");
		Panel(root, "Fade");
	}

	static void BuildDungeon () {
		GameObject root = new GameObject("Dungeon");
		AudioSource audio = root.AddComponent<AudioSource>();
		Dungeon dungeon = root.AddComponent<Dungeon>();
		Battle battle = root.AddComponent<Battle>();
		dungeon.audioSource = battle.audioSource = audio;
		// Arrays of blank assets, so the scripts' index lookups find an element; nothing is drawn
		// or played.
		dungeon.SE = Blank<AudioClip>(8);
		dungeon.DBGM = Blank<AudioClip>(6);
		dungeon.BBGM = Blank<AudioClip>(3);
		dungeon.DBack = Blank<Sprite>(7);
		dungeon.DDrop = Blank<Sprite>(2);
		dungeon.DEnemy = Blank<Sprite>(25);
		battle.BSE = Blank<AudioClip>(6);
		battle.State = Blank<Sprite>(3);
		dungeon.BackImag = new GameObject("背景", root).AddComponent<SpriteRenderer>();
		GameObject enemy = new GameObject("Enemy", root);
		dungeon.EmenyImag = enemy.AddComponent<SpriteRenderer>();
		dungeon.Enemy = battle.Enemy = enemy;
		dungeon.Drop = new GameObject("Drop", root);
		dungeon.DropImag = dungeon.Drop.AddComponent<Image>();
		dungeon.dungeonroot = Label(root, "距離");
		dungeon.status = Label(root, "ステータス");
		dungeon.dungeondrop = Label(root, "メッセージ");
		// Moving, healing and going back are covered by the Battle panel, so they can't be clicked
		// during a fight. 回復 also gets a Text that Dungeon writes and Screen shows as its label.
		Button(root, "進む", "OnMove", "Battle");
		dungeon.heel = Button(root, "回復", "OnHeel", "Battle").AddComponent<Text>();
		Button(root, "帰る", "OnBack", "Battle");
		Button(root, "ステータス表示", "OnStatus");

		StatusPanel(root);
		GameObject back = Panel(root, "Back");
		Button(back, "はい", "YesBack");
		Button(back, "いいえ", "NoBack");
		GameObject heel = Panel(root, "Heel");
		Button(heel, "はい", "YesHeel");
		Button(heel, "いいえ", "NoHeel");

		GameObject battlePanel = Panel(root, "Battle");
		Button(battlePanel, "攻撃", "OnAtack");
		Button(battlePanel, "スキル", "OnSkill");
		Button(battlePanel, "防御", "OnDefense");
		battle.Battletxt = Label(battlePanel, "戦闘");
		GameObject skill = Panel(root, "Skill");
		// Slot x gets handler OnSkill(x + 1) and Battle.Skill[x], so slot 0 is OnSkill1. All start
		// hidden until Battle shows them.
		for (int x = 0; x < 6; x++) {
			GameObject button = Button(skill, "" + (x + 1), "OnSkill" + (x + 1));
			button.SetActive(false);
			battle.Skill[x] = button.AddComponent<Text>();
		}
		Button(skill, "決定", "OnDo");
		battle.obj = new GameObject("カーソル", skill);
		battle.PStateImag = Panel(root, "自分ステート").AddComponent<SpriteRenderer>();
		battle.EStateImag = Panel(root, "敵ステート").AddComponent<SpriteRenderer>();
		Panel(root, "Wait");
		Panel(root, "Fade");
	}

	// The "Status" panel, hidden, with the "Window" that Status writes into.
	static void StatusPanel (GameObject root) {
		// The Status script sits on Window itself, so its GetComponent<Text> finds Window's text.
		GameObject window = new GameObject("Window", Panel(root, "Status"));
		window.AddComponent<Text>();
		window.AddComponent<Status>();
	}

	static GameObject Panel (GameObject parent, string name) {
		GameObject panel = new GameObject(name, parent);
		panel.SetActive(false);
		return panel;
	}

	static GameObject Button (GameObject parent, string name, string handler, params string[] covers) {
		GameObject button = new GameObject(name, parent);
		// Keyed by handler, so a later button with the same handler replaces the earlier one.
		// covers is an empty array when none are given.
		buttons[handler] = (button, covers);
		return button;
	}

	static Text Label (GameObject parent, string name) {
		return new GameObject(name, parent).AddComponent<Text>();
	}

	/// <summary>
	/// Each element is a new T, so no element is null.
	/// </summary>
	static T[] Blank<T> (int length) where T : new() {
		return Enumerable.Range(0, length).Select(x => new T()).ToArray();
	}
}

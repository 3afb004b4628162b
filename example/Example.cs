// The start: plays the engine's part for the scripts. It builds each scene's objects in code (no
// scene files), loads scenes, runs frames and passes on clicks, keys and contacts typed one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public static class Example {
	/// <summary>
	/// Length of every frame the example runs, in seconds; each key, click and hit is followed by
	/// one such frame.
	/// </summary>
	const float Step = 0.1f;
	/// <summary>
	/// The shop and the game's rocket each get one inactive child per name in this order, so one
	/// index names the same rocket in both scenes.
	/// </summary>
	static readonly string[] RocketNames = { "Yamato", "Destiny", "Galactica HS-89", "Serenity", "Neva Bug shuttle" };

	public static void Main()
	{
		Engine.Build = Build;
		Engine.Load("Loading");
		string line;
		// Reads until input ends or quit is set, either by the quit command or by a script calling
		// Application.Quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Run(string line)
	{
		// Repeated spaces vanish in the split and rest rejoins the words with single spaces, so
		// "show Main   Camera" looks for "Main Camera".
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string rest = string.Join(" ", words.Skip(1));
		try {
			switch (words[0]) {
			case "click":
				Click(words);
				break;
			case "key":
				// Key names match case-insensitively, so "key p" presses P. Only the frame right
				// after sees the key, since Frame clears keys once Update has run.
				Engine.Press(Enum.Parse<KeyCode>(rest, true));
				Engine.Frame(Step);
				break;
			case "wait":
				// The frame count is the time divided by Step, rounded: "wait 1" runs 10 frames,
				// "wait 0.04" rounds 0.4 to none, and a negative time runs none.
				for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Step); i > 0; i--)
					Engine.Frame(Step);
				break;
			case "hit":
				Hit(rest);
				break;
			case "show":
				// An empty name prints every root with its subtree; otherwise it prints each
				// object with that exact name, inactive ones included.
				foreach (GameObject o in Engine.Objects.Where(o => rest == "" ? o.transform.parent == null : o.name == rest).ToList())
					Show(o, 0);
				break;
			case "prefs":
				if (File.Exists(PlayerPrefs.File))
					Console.Write(File.ReadAllText(PlayerPrefs.File));
				break;
			case "quit":
				Engine.quit = true;
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		} catch (Exception e) {
			// Click invokes scripts through reflection, which wraps what they throw;
			// InnerException prints the script's own message. A click with too few words also ends
			// here, as an index error.
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
	}

	// Нажатие кнопки: публичный метод компонента активного объекта, затем кадр.
	static void Click(string[] words)
	{
		// Find skips objects that are inactive in the hierarchy, so buttons on a hidden popup
		// cannot be clicked.
		GameObject o = GameObject.Find(words[1]);
		if (!o) {
			Console.WriteLine("no active object " + words[1]);
			return;
		}
		Button button = o.GetComponent<Button>();
		// Only a disabled Button blocks a click; an object with no Button takes it.
		if (button != null && !button.enabled) {
			Console.WriteLine(words[1] + " is disabled");
			return;
		}
		// All words after the method name form one argument, so "click MenuManager btnLevel 4"
		// passes "4", and only methods with no parameter or one parameter can match.
		string[] args = words.Skip(3).Any() ? new[] { string.Join(" ", words.Skip(3)) } : new string[0];
		foreach (MonoBehaviour c in o.GetComponents<MonoBehaviour>()) {
			// Only public methods are found; a name with several public overloads makes GetMethod
			// throw, which prints as an error.
			MethodInfo m = c.GetType().GetMethod(words[2]);
			if (m == null || m.GetParameters().Length != args.Length)
				continue;
			// The text is converted to each parameter's type in the invariant culture, so "true"
			// becomes a bool and "4" an int.
			m.Invoke(c, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			Engine.Frame(Step);
			// The first component, in the order they were added, that has a matching method takes
			// the click; the rest are not tried.
			return;
		}
		Console.WriteLine("no method " + words[2] + " on " + words[1]);
	}

	// Ракета касается объекта.
	static void Hit(string name)
	{
		GameObject rocket = GameObject.Find("Rocket");
		GameObject other = GameObject.Find(name);
		if (!rocket || !other || other.GetComponent<Collider>() == null) {
			Console.WriteLine("the rocket cannot touch " + name);
			return;
		}
		// Both objects' components get OnTriggerEnter with the other's Collider; only the touched
		// object's collider is checked above.
		Engine.Contact(rocket, other);
		Engine.Frame(Step);
	}

	static void Show(GameObject o, int depth)
	{
		string line = new string(' ', depth * 2) + o.name + (o.activeSelf ? ", active" : ", inactive");
		Vector3 p = o.transform.position, r = o.transform.eulerAngles;
		if (p.x != 0 || p.y != 0 || p.z != 0)
			line += ", position " + p;
		if (r.x != 0 || r.y != 0 || r.z != 0)
			line += ", rotation " + r;
		foreach (Component c in o.GetComponents<Component>())
			line += ", " + Describe(c);
		Console.WriteLine(line);
		// Children are found by scanning every object for this transform as parent, so inactive
		// subtrees print too.
		foreach (GameObject child in Engine.Objects.Where(x => x.transform.parent == o.transform).ToList())
			Show(child, depth + 1);
	}

	static string Describe(Component c)
	{
		string name = c.GetType().Name;
		if (c is Behaviour b && !b.enabled)
			name += " disabled";
		switch (c) {
		case Text t:
			return name + " \"" + t.text + "\"";
		case Image i:
			// A missing sprite prints "-", and fill keeps at most two decimals: 0.456 prints 0.46
			// and 1 prints 1.
			return name + " " + (i.sprite ? i.sprite.name : "-") + " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
		case Renderer r:
			return name + " " + r.sharedMaterial;
		case AudioSource a:
			return name + (a.isPlaying ? " playing" : "");
		default:
			return name;
		}
	}

	// Сцены: "Menu", каждое имя на "Game" — одна игровая сцена, остальное — загрузка.
	public static void Build(string scene)
	{
		Console.WriteLine("scene " + scene);
		// Engine.Load calls this after every old object is gone, so only what is built here exists
		// in the scene.
		if (scene == "Menu")
			Menu();
		else if (scene.StartsWith("Game"))
			Game();
		else
			Loading();
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var o = new GameObject(name);
		if (parent != null)
			o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Names are numbered from 1: ("StarOpened", 3) gives StarOpened1 to StarOpened3, the names the
	/// tests look up.
	/// </summary>
	static GameObject[] Objs(string name, int count, GameObject parent, bool active)
	{
		return Enumerable.Range(1, count).Select(i => Obj(name + i, parent, active)).ToArray();
	}

	static void Loading()
	{
		FakeLoading loading = Add<FakeLoading>("Loading");
		loading.ProgressBar = Add<Image>("ProgressBar", loading.gameObject);
		loading.Progress = Add<Text>("Progress", loading.gameObject);
	}

	static void Menu()
	{
		MenuManager menu = Add<MenuManager>("MenuManager");
		// Only the main menu page starts visible; TextLoadingLevel sits under the levels popup and
		// hides with it.
		GameObject main = menu.PopupMainMenu = Obj("PopupMainMenu");
		GameObject levels = menu.PopupLevels = Obj("PopupLevels", null, false);
		menu.PopupOptions = Obj("PopupOptions", null, false);
		menu.TextLoading = Obj("TextLoading", null, false);
		menu.TextLoadingLevel = Obj("TextLoadingLevel", levels, false);
		menu.BuyAShuttle = Obj("BuyAShuttle", main, false);
		menu.SoundEnabled = new Sprite("SoundEnabled");
		menu.SoundDisabled = new Sprite("SoundDisabled");
		menu.ImageSoundButton = Add<Image>("btnSound", main);
		menu.ImageSoundButton.sprite = menu.SoundEnabled;

		menu.PanelLevels = Obj("PanelLevels", levels);
		LevelButton button = Add<LevelButton>("btnLevel1", menu.PanelLevels);
		button.gameObject.AddComponent<Image>();
		button.gameObject.AddComponent<Button>();
		button.LevelNumber = 1;
		button.TextLevelNumber = Add<Text>("TextLevelNumber", button.gameObject);
		button.TextLevelNumber.text = "1";
		button.SpriteButtonOpened = new Sprite("LevelOpened");
		button.SpriteButtonLocked = new Sprite("LevelLocked");
		button.StarsOpened = Objs("StarOpened", 3, button.gameObject, false);
		button.StarsLocked = Objs("StarLocked", 3, button.gameObject, true);
		menu.LevelButton = button.gameObject;
		menu.LevelCont = new[] { Obj("LevelPage1", levels), Obj("LevelPage2", levels, false) };
		menu.Next = Obj("Next", levels);
		menu.Previus = Obj("Previus", levels);

		// Pages are indexed 0 Earth, 1 Mars, 2 Moon; each buy marker and planet button sits under
		// its page and shows only with it.
		menu.PlanetCont = new[] { Obj("PageEarth", main), Obj("PageMars", main, false), Obj("PageMoon", main, false) };
		menu.MarsBuy = Obj("MarsBuy", menu.PlanetCont[1], false);
		menu.MoonBuy = Obj("MoonBuy", menu.PlanetCont[2], false);
		menu.MarsBtn = Add<Button>("btnMars", menu.PlanetCont[1]);
		menu.MoonBtn = Add<Button>("btnMoon", menu.PlanetCont[2]);
		menu.NextPl = Obj("NextPl", main);
		menu.PreviusPl = Obj("PreviusPl", main);
		menu.CameraMain = Add<Camera>("Main Camera");
		menu.CameraAudioListener = menu.CameraMain.gameObject.AddComponent<AudioListener>();
		menu.LevelMax = 6;

		Shop shop = Add<Shop>("Shop");
		shop.Rockets = RocketNames.Select(n => Obj(n, shop.gameObject, false)).ToArray();
		shop.PriceT = Add<Text>("Price", shop.gameObject);
		shop.Money = Add<Text>("Money", shop.gameObject);
		shop.Moneylvl = Add<Text>("MoneyLevels", levels);
		shop.Purchased = Obj("Purchased", shop.gameObject, false);
		shop.NextButton = Obj("btnNextRocket", shop.gameObject);
		shop.PreviusButton = Obj("btnPreviusRocket", shop.gameObject);
		shop.ComplexStaff = Obj("ComplexStaff", shop.gameObject);
		shop.RocketName = Add<Text>("RocketName", shop.gameObject);
	}

	static void Game()
	{
		GameManager game = Add<GameManager>("CanvasGame");
		GameObject canvas = game.gameObject;
		game.PopupPause = Obj("PopupPause", canvas, false);
		game.PopupWin = Obj("PopupWin", canvas, false);
		game.PopupLose = Obj("PopupLose", canvas, false);
		game.PopupShop = Obj("PopupShop", canvas, false);
		game.StarsEnabled = Objs("StarEnabled", 3, game.PopupWin, true);
		game.StarsDisabled = Objs("StarDisabled", 3, game.PopupWin, false);
		game.TextScores = Add<Text>("TextScores", canvas);
		game.money = Add<Text>("TextMoney", game.PopupWin);
		game.CameraMain = Add<Camera>("Main Camera");
		game.CameraAudioListener = game.CameraMain.gameObject.AddComponent<AudioListener>();

		WinLoseTrigger rocket = Add<WinLoseTrigger>("Rocket");
		rocket.gameObject.AddComponent<Collider>();
		rocket.strelka = Obj("Arrow", rocket.gameObject);
		rocket.Rocket = RocketNames.Select(n => Obj(n, rocket.gameObject, false)).ToArray();
		// Materials come in Earth, Mars, Moon order; ThisMat is the Earth object's renderer, which
		// takes the Moon material when Moon is saved.
		rocket.Mat = new[] { new Material("Earth"), new Material("Mars"), new Material("Moon") };

		GameObject station = Obj("Station");
		station.tag = "Station";
		// The station is 40 up and 30 ahead of the rocket at the origin; the tests check the
		// arrow's pitch against this.
		station.transform.position = new Vector3(0, 40, 30);
		station.AddComponent<Collider>();
		GameObject earth = Obj("Earth");
		earth.tag = "Earth";
		earth.transform.position = new Vector3(0, -20, 0);
		earth.AddComponent<Collider>();
		rocket.ThisMat = earth.AddComponent<MeshRenderer>();

		Add<LANRIDORFlurry>("LANRIDORFlurry");
		Add<GBNHZshow>("GBNHZshow");
		MeshRenderer water = Add<MeshRenderer>("Water");
		water.sharedMaterial = new Material("Water");
		water.sharedMaterial.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
		water.sharedMaterial.SetFloat("_WaveScale", 0.118f);
		water.gameObject.AddComponent<WaterBasic>();
		Add<rotate>("Satellite");
		Add<Destroyer>("Flash");
		Add<AudioSource>("SoundClick");
	}
}

// The host's part, as Unity's scene and prefab files and its player hold it: the four scenes of
// the build and the Resources prefabs (objects, components, serialized fields set by name), the
// typed commands, and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start must run before Command or Print. It registers the prefabs and the four scene builders
/// with Engine and loads the first one. Each builder makes its scene's objects and passes them to
/// the scripts' fields through Set.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set to true by the Application.quitting handler and cleared by Start; the main loop and the
	/// wait command both stop on it.
	/// </summary>
	public static bool quit;

	static Scenes()
	{
		// With the invariant culture, float.TryParse in Command reads "0.8" as 0.8, and Print's
		// 0.## formats write a dot, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Subscribed once, in the static constructor, so repeated Start calls add no second
		// handler.
		Application.quitting += () => quit = true;
	}

	public static void Start()
	{
		// Reset comes before anything is registered. Tests call Start again as a relaunch, and the
		// start count and volume kept in PlayerPrefs survive it.
		Engine.Reset();
		quit = false;
		Prefab("Bullet", "Untagged").AddComponent<Bullet>().GetComponent<Collider>().isTrigger = true;
		// One prefab per ConcreteSlime value, named after the kind plus "Model" (BlueModel to
		// DangerModel) and tagged Slime; Round loads them back by the same names, in enum order.
		foreach (ConcreteSlime kind in Enum.GetValues<ConcreteSlime>())
		{
			GameObject slime = Prefab(kind + "Model", "Slime");
			slime.AddComponent<Rigidbody>();
			slime.AddComponent<Slime>();
		}
		Prefab("Donuts", "Donuts");
		// The order here gives the scenes their indices: 0 Start, 1 Menu, 2 Loading, 3 Scene.
		// RoundTests loads index 3, and Load(0) opens the splash.
		Engine.scenes.Add(("Start", Splash));
		Engine.scenes.Add(("Menu", Menu));
		Engine.scenes.Add(("Loading", Loading));
		Engine.scenes.Add(("Scene", Round));
		Engine.Load(0);
	}

	static void Splash()
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<UIResizer>();
		// Values go in uncast, so their types must match the fields exactly, hence 0.005f rather
		// than 0.005.
		Set(canvas.AddComponent<StartLoading>(), "backGround", UI<Image>("Background"), "loadingText", Label("LoadingText", "Loading..."),
			"circleLoad", UI<Image>("CircleLoad"), "animSpeed", 0.005f);
		new GameObject("AdsManager").AddComponent<AdsManager>();
		new GameObject("AdsetusManager").AddComponent<AdsetusManager>();
	}

	static void Menu()
	{
		Menu_1 menu = UI<Image>("Menu").gameObject.AddComponent<Menu_1>();
		menu.gameObject.AddComponent<UIResizer>();
		Set(menu, "start", Wire("Start", menu.StartGame), "options", Wire("Options", menu.Options), "quit", Wire("Quit", menu.Quit),
			"logo", UI<Image>("Logo"), "optionPanel", UI<Image>("OptionPanel"), "musicLevel", UI<Slider>("MusicLevel"),
			"volumeText", Label("VolumeText", "Volume"), "graphic", UI<Toggle>("Graphic"), "blur", UI<Toggle>("Blur"), "mute", UI<Toggle>("Mute"),
			"musicPlayer", new GameObject("Music").AddComponent<AudioSource>());
	}

	static void Loading()
	{
		GameObject loading = new GameObject("Loading");
		loading.AddComponent<UIResizer>();
		Slider bar = UI<Slider>("LoadBar");
		bar.maxValue = 100;
		Set(loading.AddComponent<LoadGameScene>(), "loadingText", Label("LoadingText", "Loading..."), "loadBar", bar, "animSpeed", 0.005f,
			"clip", new AudioClip { name = "Theme" }, "checkConnection", UI<Image>("CheckConnection"));
	}

	static void Round()
	{
		Stick move = UI<Stick>("Move"), rotate = UI<Stick>("Rotate");
		// Both sticks are 160 wide, so Command's drag scales its unit offsets by 80 around each
		// stick's position: Move at (120,120), Rotate at (680,120).
		move.GetComponent<RectTransform>().sizeDelta = rotate.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 160);
		move.GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 120);
		rotate.GetComponent<RectTransform>().anchoredPosition = new Vector2(680, 120);
		GameObject player = Solid("Player", "Player", new Vector3(0, 1, 0), new Vector3(1, 1, 1));
		player.AddComponent<Rigidbody>();
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0, 0.4f, 0);
		Set(camera.gameObject.AddComponent<CameraRotation>(), "stick", rotate, "rotation", 30f);
		GameObject dead = UI<Image>("Dead").gameObject;
		dead.SetActive(false);
		UIController ui = new GameObject("UI").AddComponent<UIController>();
		Player hero = player.AddComponent<Player>();
		Set(hero, "stick", move, "rotate", rotate, "camera", camera, "text", Label("Number", "0"), "donutsNumber", Label("Donuts", "0"),
			"dead", dead, "health", UI<Image>("Health"), "ui", ui);
		SlimeManager manager = new GameObject("Manager").AddComponent<SlimeManager>();
		Set(manager, "slimeArray", Enum.GetValues<ConcreteSlime>().Select(kind => Resources.Load<GameObject>(kind + "Model")).ToArray(),
			"donuts", Resources.Load<GameObject>("Donuts"));
		Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
		spawner.transform.position = new Vector3(0, 1, 0);
		Set(spawner, "first", Corner(-19), "second", Corner(19), "player", hero, "manager", manager);
		// The ground and the walls sit at ±20.5, just outside the corners at ±19 that bound where
		// the spawner places slimes.
		Solid("Ground", "Ground", new Vector3(0, -0.5f, 0), new Vector3(42, 1, 42));
		Solid("NorthWall", "Wall", new Vector3(0, 1, 20.5f), new Vector3(42, 4, 1));
		Solid("SouthWall", "Wall", new Vector3(0, 1, -20.5f), new Vector3(42, 4, 1));
		Solid("EastWall", "Wall", new Vector3(20.5f, 1, 0), new Vector3(1, 4, 42));
		Solid("WestWall", "Wall", new Vector3(-20.5f, 1, 0), new Vector3(1, 4, 42));
		Image results = UI<Image>("Results"), pause = UI<Image>("PausePanel");
		// Labels made with a parent disappear from the screen when that panel is hidden, since
		// Print only lists objects active in the hierarchy.
		Label("Paused", "Paused", pause);
		Set(ui, "panel", results.gameObject, "text", Label("Timer", "4:00"), "copySlime", Label("SlimesResult", "", results),
			"copyDonuts", Label("DonutsResult", "", results), "result", Label("Score", "", results), "record", Label("Record", "", results),
			"player", hero, "pausePanel", pause.gameObject, "dead", dead, "manager", manager);
		results.gameObject.SetActive(false);
		pause.gameObject.SetActive(false);
		Wire("Pause", ui.Pause);
		Wire("Continue", ui.Continue);
		Wire("Restart", ui.Restart);
		Wire("Menu", ui.toMenu);
	}

	static GameObject Prefab(string name, string tag)
	{
		// Built like any solid, then taken out of Engine.objects so the template itself is neither
		// printed nor counted. It is kept in Resources.prefabs under its name for the
		// Resources.Load calls.
		GameObject prefab = Solid(name, tag, new Vector3(), new Vector3(1, 1, 1));
		Engine.objects.Remove(prefab);
		Resources.prefabs[name] = prefab;
		return prefab;
	}

	static GameObject Solid(string name, string tag, Vector3 position, Vector3 size)
	{
		GameObject solid = new GameObject(name) { tag = tag };
		solid.transform.position = position;
		solid.AddComponent<Collider>().size = size;
		return solid;
	}

	static GameObject Corner(float at)
	{
		GameObject corner = new GameObject("Corner");
		corner.transform.position = new Vector3(at, 1, at);
		return corner;
	}

	static T UI<T>(string name, Component parent = null) where T : Component, new()
	{
		GameObject ui = new GameObject(name);
		ui.AddComponent<RectTransform>().parent = parent?.transform;
		return ui.AddComponent<T>();
	}

	static Text Label(string name, string text, Component parent = null)
	{
		Text label = UI<Text>(name, parent);
		label.text = text;
		return label;
	}

	static Button Wire(string name, UnityAction call)
	{
		Button button = UI<Image>(name).gameObject.AddComponent<Button>();
		button.onClick.AddListener(call);
		return button;
	}

	static void Set(object target, params object[] fields)
	{
		// fields alternates name and value: ("stick", rotate, "rotation", 30f) sets two fields.
		// Each name is looked up as a public or private instance field of the target's runtime
		// type; a name that is not found makes GetField return null and SetValue throw.
		for (int i = 0; i < fields.Length; i += 2)
			target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// n parses every word after the verb, with unreadable words as 0. In "drag Move 0 1", n is
		// [0,0,1]: n[0] stands in for the name and the offsets are n[1] and n[2]. Verbs without a
		// name, such as wait, read n[0].
		float[] n = words.Skip(1).Select(w => float.TryParse(w, out float f) ? f : 0).ToArray();
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		switch (words.FirstOrDefault())
		{
			case "wait":
				// Each second becomes 30 steps: wait 0.5 runs 15 frames of 1/30 s. Quitting ends
				// the loop early.
				for (int i = (int)Math.Round(n[0] * 30); i > 0 && !quit; i--)
					Engine.Frame(1 / 30f);
				break;
			case "click":
				// Without a Button, every live click handler gets the event with the target as the
				// raycast hit, and each handler decides whether that object is its own; MenuTests
				// use this to click the option panel or the menu beside it.
				if (target.GetComponent<Button>() != null)
					target.GetComponent<Button>().onClick.Invoke();
				else
					foreach (IPointerClickHandler handler in Engine.Live<IPointerClickHandler>())
						handler.OnPointerClick(new PointerEventData { pointerCurrentRaycast = new RaycastResult { gameObject = target } });
				Engine.Frame(1 / 30f);
				break;
			case "drag":
				RectTransform stick = target.GetComponent<RectTransform>();
				// Offsets are in stick half-widths from the stick's anchored position: drag Move 0
				// 1 sends (120,200), the top of a 160-wide stick at (120,120).
				target.GetComponent<IDragHandler>().OnDrag(new PointerEventData { position = stick.anchoredPosition + new Vector2(n[1], n[2]) * (stick.sizeDelta.x / 2) });
				break;
			case "release":
				target.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
				break;
			case "tap":
				Input.mousePosition = new Vector3(n[0], n[1], 0);
				Input.mouseDown = true;
				Engine.Frame(1 / 30f);
				break;
			case "slide":
				target.GetComponent<Slider>().value = n[1];
				break;
			case "screen":
				// Sizes are cut to whole pixels; the frame that follows lets the screens lay
				// themselves out again.
				Screen.width = (int)n[0];
				Screen.height = (int)n[1];
				Engine.Frame(1 / 30f);
				break;
		}
	}

	public static void Print()
	{
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
		{
			RectTransform rect = go.GetComponent<RectTransform>();
			string at = rect == null ? null : $"{go.name} at {rect.anchoredPosition.x:0.##},{rect.anchoredPosition.y:0.##}: ";
			if (go.GetComponent<Text>() is Text text)
				Console.WriteLine(at + text.text);
			if (go.GetComponent<Slider>() is Slider slider)
				Console.WriteLine($"{at}{slider.value:0.##}");
			if (go.GetComponent<Image>() is Image image)
				Console.WriteLine($"{at}fill {image.fillAmount:0.##} alpha {image.color.a:0.##}");
			if (go.GetComponent<Collider>() != null)
			{
				Vector3 p = go.transform.position;
				// Solids show their world position and a yaw brought into 0 to 360: -90 prints as
				// 270, and 450 as 90.
				Console.WriteLine($"{go.name} at {p.x:0.##},{p.y:0.##},{p.z:0.##} turned {(go.transform.eulerAngles.y % 360 + 360) % 360:0.##}");
			}
		}
	}
}

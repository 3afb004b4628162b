// Stand-in for the Unity engine, not the engine: the player loop that the example drives (load a
// scene, run a frame, press a key, report a contact), with time, input, saved values and the
// application calls that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		// Строит объекты сцены по её имени; задаёт пример.
		public static Action<string> Build;
		public static bool quit;
		internal static string pending;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> dying = new List<GameObject>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<Component> awoken = new HashSet<Component>();
		static HashSet<Component> started = new HashSet<Component>();

		public static IEnumerable<GameObject> Objects
		{
			get { return objects; }
		}

		public static void Load(string name)
		{
			pending = null;
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear();
			dying.Clear();
			awoken.Clear();
			started.Clear();
			Build(name);
			Wake();
		}

		// Кадр длиной dt: Update всем включённым компонентам активных объектов, затем уходят
		// уничтоженные и загружается запрошенная сцена.
		public static void Frame(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Wake();
			foreach (Component c in Live())
				if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
					Send(c, "Update");
			keys.Clear();
			foreach (GameObject o in dying)
				Remove(o);
			dying.Clear();
			if (pending != null)
				Load(pending);
		}

		public static void Press(KeyCode key)
		{
			keys.Add(key);
		}

		public static void Contact(GameObject a, GameObject b)
		{
			foreach (Component c in a.components.ToArray())
				Send(c, "OnTriggerEnter", b.GetComponent<Collider>());
			foreach (Component c in b.components.ToArray())
				Send(c, "OnTriggerEnter", a.GetComponent<Collider>());
		}

		// Сначала Awake всем, потом Start всем, и так же для новых или включённых позже.
		static void Wake()
		{
			foreach (Component c in Live())
				if (awoken.Add(c))
					Send(c, "Awake");
			foreach (Component c in Live()) {
				if (awoken.Add(c))
					Send(c, "Awake");
				if (c is Behaviour b && b.enabled && started.Add(c))
					Send(c, "Start");
			}
		}

		static List<Component> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
		}

		static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(c, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static void Remove(GameObject o)
		{
			o.destroyed = true;
			objects.Remove(o);
			o.transform.parent = null;
			foreach (Transform child in o.transform.children.ToArray())
				Remove(child.gameObject);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { W, L, P, M }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	// Значения хранятся в простом файле в рабочей папке, строка на ключ.
	public static class PlayerPrefs
	{
		public const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get {
				if (values == null) {
					values = new Dictionary<string, int>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File)) {
							string[] pair = line.Split('=');
							values[pair[0]] = int.Parse(pair[1]);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			return Values.TryGetValue(key, out int value) ? value : 0;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Save()
		{
			System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		// Действует после текущего кадра.
		public static void LoadLevel(string name)
		{
			Engine.pending = name;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}

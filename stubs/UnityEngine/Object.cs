// Stand-in for the Unity engine, not the engine: objects, components and transforms, with only the
// members that the scripts and the example use.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		internal Object Clone()
		{
			return (Object)MemberwiseClone();
		}

		// Как в движке: уничтоженный объект равен false.
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		// Объект уходит в конце кадра.
		public static void Destroy(Object o)
		{
			// This stub takes only GameObjects: destroying a component fails the cast, while Unity
			// removes just that component.
			Engine.dying.Add((GameObject)o);
		}

		// Копирует объект с компонентами и детьми; поля копий, указывавшие внутрь оригинала,
		// указывают на соответствующие части копии.
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			// The copy keeps the original's parent, where Unity's one-argument Instantiate puts it
			// at the root. Its Awake also waits for the next frame instead of running during the
			// call.
			GameObject clone = original.Copy(map, original.transform.parent);
			clone.name = original.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c)
					for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object v = f.GetValue(c);
							if (v is Object[] array) {
								var copy = (Object[])array.Clone();
								for (int i = 0; i < copy.Length; i++)
									if (copy[i] != null && map.TryGetValue(copy[i], out Object mapped))
										copy[i] = mapped;
								f.SetValue(c, copy);
							} else if (v is Object single && map.TryGetValue(single, out Object mapped))
								f.SetValue(c, mapped);
						}
			return clone;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// This stub only sets the flag; Unity would also run OnEnable or OnDisable on the
			// components.
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default;
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag);
		}

		internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			map[this] = go;
			map[transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			go.transform.eulerAngles = transform.eulerAngles;
			foreach (Component c in components) {
				var copy = (Component)c.Clone();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Copy(map, go.transform);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag)
		{
			return gameObject.CompareTag(tag);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		// Дети следуют за родителем.
		public Vector3 position
		{
			// This stub adds only the parent's position; Unity also applies the parent's rotation
			// and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			eulerAngles = eulerAngles + new Vector3(x, y, z);
		}

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			float deg = 180 / System.MathF.PI;
			eulerAngles = new Vector3(-System.MathF.Atan2(d.y, System.MathF.Sqrt(d.x * d.x + d.z * d.z)) * deg, System.MathF.Atan2(d.x, d.z) * deg, 0);
		}
	}
}

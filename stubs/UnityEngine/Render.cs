// Stand-in for the Unity engine, not the engine: materials, renderers, colliders, camera, sound and
// sprites hold their values and draw or play nothing; the attributes only mark the scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Material(string name)
		{
			this.name = name;
		}

		public float GetFloat(string property)
		{
			return floats.TryGetValue(property, out float value) ? value : 0;
		}

		public void SetFloat(string property, float value)
		{
			floats[property] = value;
		}

		public Vector4 GetVector(string property)
		{
			return vectors.TryGetValue(property, out Vector4 value) ? value : default;
		}

		public void SetVector(string property, Vector4 value)
		{
			vectors[property] = value;
		}

		public override string ToString()
		{
			return string.Join(" ", new[] { name }.Concat(floats.Select(p => p.Key + "=" + p.Value)).Concat(vectors.Select(p => p.Key + "=" + p.Value)));
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;

		public Material material
		{
			// This stub gives the shared material itself, where Unity's material getter hands the
			// renderer its own copy, so changes here alter the shared material too.
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
	}

	public class Camera : Behaviour
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class ExecuteInEditModeAttribute : Attribute
	{
	}
}

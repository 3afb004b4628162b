// Stand-in for the Unity engine's UI, not the engine: the values that the scripts set, drawn nowhere.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
	}
}

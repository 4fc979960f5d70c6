// Stand-in for Unity's UI module (not here): texts, buttons and images, drawn by the start's screen print.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = string.Empty;
	}

	public class Button : Component {
	}

	public class Image : Component {
		public Sprite sprite;
	}
}

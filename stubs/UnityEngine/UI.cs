// Stand-in for the Unity engine's UI components: only the members that the scripts, the example host
// and the tests call.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
		public float value;
	}

	/// <summary>Holds its value between 0 and 1.</summary>
	public class Scrollbar : Behaviour {
		float position;
		public float value {
			get { return position; }
			set { position = Mathf.Clamp01(value); }
		}
	}
}

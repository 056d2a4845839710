// Stand-in for Unity's sound, pictures, camera, GUI and gizmos (UnityEngine), written from the calls
// in src/. Clips, textures and movies are blank placeholders with a name and a length; nothing is
// rendered or heard, but what the GUI and the gizmos draw is recorded for the host.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	// Plays its clip from Play until the clip's length has passed, or Stop.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float rolloffFactor = 1;
		float startTime;
		bool playing;

		public void Play() {
			playing = true;
			startTime = Time.time;
		}

		public void Stop() {
			playing = false;
		}

		public bool isPlaying {
			get { return playing && clip != null && Time.time - startTime < clip.length; }
		}
	}

	public class Texture : Object {
		public Texture(string name) {
			this.name = name;
		}
	}

	public class Texture2D : Texture {
		public Texture2D(string name) : base(name) {
		}
	}

	public class MovieTexture : Texture {
		public AudioClip audioClip;
		public float duration;
		float startTime;
		bool playing;

		public MovieTexture(string name, float duration, AudioClip audioClip) : base(name) {
			this.duration = duration;
			this.audioClip = audioClip;
		}

		public void Play() {
			playing = true;
			startTime = Time.time;
		}

		public bool isPlaying {
			get { return playing && Time.time - startTime < duration; }
		}
	}

	public class Shader : Object {
		public static Shader Find(string name) {
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object {
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(Shader shader) {
			this.shader = shader;
			name = shader.name;
		}

		public Material(Material source) {
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			name = source.name;
		}
	}

	public class Renderer : Component {
		public bool castShadows = true;
		public Material material = new Material(Shader.Find("Diffuse"));

		// Each copy has its own material.
		internal override void Copied() {
			material = new Material(material);
		}
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		public static Camera main {
			get {
				GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
				return tagged.Length > 0 ? tagged[0].GetComponent<Camera>() : null;
			}
		}

		// From the camera through the screen point, with the vertical field of view.
		public Ray ScreenPointToRay(Vector3 position) {
			float half = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (position.x / Screen.width * 2 - 1) * half * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * half;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class GUIStyle {
	}

	public class GUIContent {
		public string text;

		public GUIContent(string text) {
			this.text = text;
		}
	}

	public static class GUI {
		public static void Label(Rect position, GUIContent content, GUIStyle style) {
			Engine.labels.Add(content.text);
		}
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public static class Gizmos {
		public static Color color = Color.white;

		static string Name(Color c) {
			return c.r == 1 && c.g == 0 && c.b == 0 ? "red" : c.r == 0 && c.g == 1 && c.b == 0 ? "green" : "(" + c.r + ", " + c.g + ", " + c.b + ")";
		}

		public static void DrawLine(Vector3 from, Vector3 to) {
			Engine.gizmos.Add("line " + Name(color) + " " + from + " " + to);
		}

		public static void DrawIcon(Vector3 center, string name) {
			Engine.gizmos.Add("icon " + name + " " + center);
		}

		public static void DrawSphere(Vector3 center, float radius) {
			Engine.gizmos.Add("sphere " + Name(color) + " " + center + " " + radius);
		}
	}
}

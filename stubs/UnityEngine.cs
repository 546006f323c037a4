// Stand-in for the Unity engine: only the members that the game's scripts call, and Engine, the
// host's side, to build scenes and run frames. Nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Sprite { }
	public class AudioClip { }
	public class TextAsset { public string text; }

	public class GameObject {
		public string name;
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject (string name, GameObject parent = null) {
			this.name = name;
			transform = new Transform { gameObject = this };
			if (parent == null) {
				Engine.roots.Add(this);
			} else {
				transform.parent = parent.transform;
				parent.transform.children.Add(transform);
			}
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unity also calls OnEnable or OnDisable on the object's behaviours when this changes its
		/// state; this stub only sets the flag.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		// Only active objects of the loaded scene are found, at any depth.
		public static GameObject Find (string name) { return Engine.Active().FirstOrDefault(o => o.name == name); }
	}

	public class Transform {
		public GameObject gameObject;
		public Transform parent;
		public List<Transform> children = new List<Transform>();
		public Vector3 localPosition, position;

		// Follows a child path such as "Adventure/決定", inactive children included.
		public Transform Find (string path) {
			Transform found = this;
			foreach (string part in path.Split('/')) {
				found = found?.children.FirstOrDefault(c => c.gameObject.name == part);
			}
			return found;
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Starts the named IEnumerator method of this behaviour, private ones too, and runs it at
		// once up to its first yield.
		public void StartCoroutine (string methodName) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.Resume(new Engine.Routine { body = (IEnumerator)method.Invoke(this, null) });
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public void Play () { }
		public void Stop () { }
		public void PlayOneShot (AudioClip clip) { }
	}

	/// <summary>
	/// Waits count game time, which Engine.Frame advances by a fixed 0.05 per frame, not real time
	/// as in Unity: WaitForSeconds(1) resumes on the 20th frame after it is yielded.
	/// </summary>
	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		public bool isDone;
		public float progress;
	}

	public static class Resources {
		// The text of the file of that name in the Resources folder beside the game, or null.
		public static object Load (string path) {
			// Unity returns null for a missing asset. Here a missing Resources folder throws from
			// Directory.GetFiles, and a file with any extension is read as text.
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { text = File.ReadAllText(file) };
		}
	}

	public static class Application {
		/// <summary>
		/// A settable field here, which the tests reassign; in Unity persistentDataPath is a
		/// read-only property.
		/// </summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "dungeon-rpg");
		static Application () { Directory.CreateDirectory(persistentDataPath); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range (int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// Inclusive of both ends as in Unity, but only in steps of a millionth of the span.
		/// </summary>
		public static float Range (float min, float max) { return min + (max - min) * random.Next(1000001) / 1000000f; }
	}

	public static class Mathf {
		public static int Clamp (int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
		public static float Pow (float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine(message); }
	}

	// The host's side: the loaded scene, game time and the frame loop.
	public static class Engine {
		public const float step = 0.05f;
		public static float time;
		public static string scene;
		// Builds the objects of the named scene, as the engine loads a scene file.
		public static Action<string> build;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static string pending;
		internal static AsyncOperation loading;
		static List<Routine> routines = new List<Routine>();

		internal class Routine {
			public IEnumerator body;
			public float until;
		}

		public static void Load (string name) {
			roots.Clear();
			routines.Clear();
			scene = name;
			build(name);
		}

		public static IEnumerable<GameObject> Active () { return roots.SelectMany(o => Active(o)); }

		static IEnumerable<GameObject> Active (GameObject o) {
			return o.activeSelf ? new[] { o }.Concat(o.transform.children.SelectMany(c => Active(c.gameObject))) : Enumerable.Empty<GameObject>();
		}

		public static IEnumerable<MonoBehaviour> Behaviours () { return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()); }

		// Coroutines, frames or a scene load still to come.
		public static bool Busy { get { return routines.Count > 0 || pending != null || Behaviours().Any(b => !b.started); } }

		internal static void Resume (Routine routine) {
			routines.Remove(routine);
			if (routine.body.MoveNext()) {
				WaitForSeconds wait = routine.body.Current as WaitForSeconds;
				routine.until = wait == null ? 0 : time + wait.seconds;
				routines.Add(routine);
			}
		}

		static bool Ready (Routine routine) {
			AsyncOperation async = routine.body.Current as AsyncOperation;
			return async != null ? async.isDone : time >= routine.until - step / 2;
		}

		public static void Frame () {
			time += step;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList()) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours().ToList()) {
				Call(b, "Update");
			}
			foreach (Routine routine in routines.ToList()) {
				if (routines.Contains(routine) && Ready(routine)) {
					Resume(routine);
				}
			}
			// A scene load replaces the scene at the end of the frame.
			if (pending != null) {
				string name = pending;
				pending = null;
				Load(name);
				loading.isDone = true;
				loading.progress = 1f;
			}
		}

		static void Call (MonoBehaviour b, string name) {
			b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text = string.Empty; }
	public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (string sceneName) { LoadSceneAsync(sceneName); }

		public static AsyncOperation LoadSceneAsync (string sceneName) {
			Engine.pending = sceneName;
			return Engine.loading = new AsyncOperation();
		}
	}
}

// Stand-in for the rest of the Unity engine that the game's scripts call (Time, Screen, Debug, Application,
// WWW, audio, physics bodies and colliders, GUI buttons, attributes), and EngineLoop, the host's side of it:
// advancing a frame, the scene registry and clicks on GUI buttons. Sounds print what they play; the device's
// browser, which Application.OpenURL opens, is a host too: the address is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Scene builders by name, filled by the host, for Application.LoadLevel
		/// </summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static string pendingScene;
		internal static int frame;
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		public static IEnumerable<GameObject> roots
		{
			get { return GameObject.all.Where(g => g.transform.parent == null).ToList(); }
		}

		/// <summary>
		/// The GUI buttons drawn in the last frame
		/// </summary>
		public static IEnumerable<string> buttons
		{
			get { return GUI.captions.ToList(); }
		}

		/// <summary>
		/// Clicks the GUI button of that caption: GUI.Button returns true for it once
		/// </summary>
		public static void Click(string caption)
		{
			GUI.clicked = caption;
		}

		/// <summary>
		/// A message method with that many parameters, private too, from the type or its bases
		/// </summary>
		public static MethodInfo FindMessage(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
				messages[key] = m;
			}
			return m;
		}

		/// <summary>
		/// Advances one frame by dt seconds: Start, Update, bodies, coroutines, OnGUI, destroys and a pending scene load
		/// </summary>
		public static void Step(float dt)
		{
			frame++;
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour b in Live().Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (MonoBehaviour b in Live().Where(b => b.started))
				b.Call("Update");
			foreach (Rigidbody body in Active<Rigidbody>())
				body.transform.position += body.velocity * dt;
			foreach (Coroutine r in routines.ToArray())
			{
				if (r.stopped || !r.owner)
					routines.Remove(r);
				else if (r.ready)
					r.Resume();
			}
			GUI.captions.Clear();
			foreach (MonoBehaviour b in Live())
				b.Call("OnGUI");
			GUI.clicked = null;
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
			{
				doomed.Remove(d);
				d.Key.Kill();
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject g in GameObject.all.ToArray())
					g.Kill();
				doomed.Clear();
				scenes[scene]();
			}
		}

		static List<T> Active<T>() where T : Component
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		static List<MonoBehaviour> Live()
		{
			return Active<MonoBehaviour>().Where(b => b.enabled).ToList();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum SystemLanguage
	{
		Unknown,
		English,
		Turkish,
	}

	public static class Application
	{
		/// <summary>
		/// The language of the process's UI culture
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				string name = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return Enum.TryParse(new CultureInfo(name).EnglishName, out language) ? language : SystemLanguage.Unknown;
			}
		}

		/// <summary>
		/// At the end of the frame every object is destroyed and the named scene is built
		/// </summary>
		public static void LoadLevel(string name)
		{
			EngineLoop.pendingScene = name;
		}

		public static void LoadLevelAsync(string name)
		{
			LoadLevel(name);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	/// <summary>
	/// An HTTP GET through HttpClient and its default proxy (the http_proxy setting)
	/// </summary>
	public class WWW
	{
		readonly Task request;

		public WWW(string url)
		{
			text = string.Empty;
			request = Task.Run(async () =>
			{
				try
				{
					using (var client = new HttpClient())
					{
						HttpResponseMessage response = await client.GetAsync(url);
						text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			});
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string text { get; private set; }
		public string error { get; private set; }

		public static string EscapeURL(string s)
		{
			return s == null ? null : Uri.EscapeDataString(s);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void Play() { Debug.Log("Sound: " + name + " plays"); }
		public void Stop() { Debug.Log("Sound: " + name + " stops"); }
		public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + name + " plays " + clip.name); }
	}

	public enum ForceMode
	{
		Force,
		Impulse,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		/// <summary>
		/// An impulse changes the velocity of this unit mass at once; each frame moves the body by it
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse)
				velocity += force;
		}
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public bool isTrigger;
	}

	public static class GUI
	{
		internal static readonly List<string> captions = new List<string>();
		internal static string clicked;

		/// <summary>
		/// Draws a button; true once after the host clicks the button of that caption
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			captions.Add(text);
			if (text != clicked)
				return false;
			clicked = null;
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}
}

// Stand-in for the Unity engine: not Unity, only the least engine that lets the scripts in src/ run.
// Frames advance game time in fixed steps; the renderer is a line printed for each visible change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Run(gameObject, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Run(gameObject, Delay(methodName, time));
		}

		IEnumerator Delay(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.kept.Add(target);
		}
	}

	public class GameObject : Object
	{
		public readonly string name;
		public bool activeSelf { get; private set; }
		internal readonly List<Component> components = new List<Component>();

		/// <summary>
		/// Objects made while a scene is built belong to it; the active ones wake once it is built.
		/// </summary>
		public GameObject(string name, bool active = true)
		{
			this.name = name;
			activeSelf = active;
			Engine.Objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf)
			{
				return;
			}
			activeSelf = value;
			Engine.Print(name + (value ? " shown" : " hidden"));
			if (value)
			{
				Engine.Wake(this);
			}
			else
			{
				Engine.Sleep(this);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}
	}

	/// <summary>
	/// The engine's loop: scenes by build index, the frames, the coroutines and the renderer's lines.
	/// </summary>
	public static class Engine
	{
		public const float Step = 0.05f;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly HashSet<Object> kept = new HashSet<Object>();
		internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		static readonly List<Routine> routines = new List<Routine>();
		static List<(string name, Action build)> scenes;
		static double now;
		static int frame, pendingLevel;
		internal static int loadedLevel;
		internal static bool mouseUp;

		class Routine
		{
			public GameObject owner;
			public IEnumerator body;
			public double due;
			public int frame;
		}

		/// <summary>
		/// Drops every object and starts again at time 0 with these scenes, then loads scene 0.
		/// </summary>
		public static void Start(params (string name, Action build)[] buildScenes)
		{
			kept.Clear();
			Drop();
			routines.Clear();
			prefs.Clear();
			scenes = buildScenes.ToList();
			now = 0;
			frame = 0;
			Load(0);
		}

		public static void Print(string message)
		{
			Console.WriteLine(now.ToString("0.00").PadLeft(6) + "  " + message);
		}

		public static void Tap()
		{
			mouseUp = true;
			Frame();
		}

		public static void Frame()
		{
			frame++;
			foreach (MonoBehaviour behaviour in Active().Where(b => b.gameObject.activeSelf))
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
				Call(behaviour, "Update");
			}
			foreach (Routine routine in routines.ToArray())
			{
				if (routines.Contains(routine) && routine.frame < frame && now >= routine.due - 0.0001)
				{
					routines.Remove(routine);
					Resume(routine);
				}
			}
			foreach (MonoBehaviour behaviour in Active().Where(b => b.started))
			{
				Call(behaviour, "LateUpdate");
			}
			mouseUp = false;
			if (pendingLevel >= 0)
			{
				Load(pendingLevel);
			}
			now += Step;
		}

		internal static void LoadLevel(int index)
		{
			pendingLevel = index;
		}

		static void Load(int index)
		{
			pendingLevel = -1;
			Drop();
			int first = Objects.Count;
			scenes[index].build();
			loadedLevel = index;
			Print("scene " + index + " " + scenes[index].name + " loaded");
			foreach (GameObject o in Objects.Skip(first).Where(o => o.activeSelf).ToList())
			{
				Wake(o);
			}
			SceneManager.Loaded(new Scene { name = scenes[index].name });
		}

		static void Drop()
		{
			foreach (GameObject o in Objects.Where(o => !kept.Contains(o)).ToList())
			{
				Objects.Remove(o);
				if (o.activeSelf)
				{
					Sleep(o);
				}
			}
		}

		static List<MonoBehaviour> Active()
		{
			return Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Wake(GameObject o)
		{
			foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>())
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Call(behaviour, "Awake");
				}
				Call(behaviour, "OnEnable");
			}
		}

		/// <summary>
		/// A hidden or dropped object's coroutines, Invoke calls and callbacks stop.
		/// </summary>
		internal static void Sleep(GameObject o)
		{
			routines.RemoveAll(r => r.owner == o);
			foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>())
			{
				Call(behaviour, "OnDisable");
			}
		}

		internal static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>
		/// Runs a coroutine to its first yield; it resumes in a later frame, after a WaitForSeconds's
		/// time. A null owner's coroutine is never stopped.
		/// </summary>
		public static void Run(GameObject owner, IEnumerator body)
		{
			Resume(new Routine { owner = owner, body = body });
		}

		/// <summary>
		/// Calls the action on the next frame, unless the owner is hidden or dropped first.
		/// </summary>
		public static void Later(GameObject owner, Action action)
		{
			Run(owner, Next(action));
		}

		static IEnumerator Next(Action action)
		{
			yield return null;
			action();
		}

		static void Resume(Routine routine)
		{
			if (routine.body.MoveNext())
			{
				routine.due = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
				routine.frame = frame;
				routines.Add(routine);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message.ToString());
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			get { return Engine.Step; }
		}
	}

	public static class Input
	{
		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && Engine.mouseUp;
		}
	}

	public static class PlayerPrefs
	{
		public static bool HasKey(string key)
		{
			return Engine.prefs.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return Engine.prefs.GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value)
		{
			Engine.prefs[key] = value;
		}
	}

	public static class Application
	{
		public static int loadedLevel
		{
			get { return Engine.loadedLevel; }
		}

		/// <summary>
		/// The load takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.LoadLevel(index);
		}
	}

	/// <summary>
	/// The text that both Text and GUIText show.
	/// </summary>
	public class TextComponent : Component
	{
		string shown;

		public string text
		{
			get { return shown; }
			set
			{
				shown = value;
				Engine.Print(gameObject.name + " text: " + value);
			}
		}
	}

	public class GUIText : TextComponent
	{
	}

	public class CanvasRenderer
	{
		float alpha = 1;

		public float GetAlpha()
		{
			return alpha;
		}

		public void SetAlpha(float alpha)
		{
			this.alpha = alpha;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : TextComponent
	{
	}

	public class Image : Component
	{
		public readonly CanvasRenderer canvasRenderer = new CanvasRenderer();

		/// <summary>
		/// Fades the renderer's alpha to the target over the duration, a step each frame.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Engine.Print(gameObject.name + " fades to " + alpha + " over " + duration + " s");
			Engine.Run(gameObject, Fade(canvasRenderer.GetAlpha(), alpha, duration));
		}

		IEnumerator Fade(float from, float to, float duration)
		{
			for (float t = 0; t < duration; )
			{
				yield return null;
				t = Math.Min(t + Time.deltaTime, duration);
				canvasRenderer.SetAlpha(from + (to - from) * t / duration);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single
	}

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static void Loaded(Scene scene)
		{
			sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
		}
	}
}

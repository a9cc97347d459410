// Stand-in for the Unity engine's player loop and its static services (Time, Screen, Input, Physics,
// Application, coroutines, GUI, GUILayout, Gizmos, Debug). Engine is the host's side: the scene's objects,
// the level registry that stands in for scene files, the one frame call, and what a frame drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => Engine.frame * deltaTime;
		/// <summary>
		/// A fixed 0.02 every frame in this stub, whereas Unity's deltaTime varies from frame to
		/// frame.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 760 by 430 in this stub, whereas Unity reports the real window size.
		/// </summary>
		public static int width = 760;
		public static int height = 430;
		public static bool showCursor = true;
	}

	// Fed once a frame by the host; Down, Up and anyKeyDown are edges against the previous frame.
	public static class Input
	{
		private static HashSet<string> held = new HashSet<string>();
		private static HashSet<string> previous = new HashSet<string>();
		private static IDictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; private set; }

		public static void Feed(IEnumerable<string> names, IDictionary<string, float> axisValues, Vector3 mouse)
		{
			previous = held;
			held = new HashSet<string>(names);
			axes = axisValues;
			mousePosition = mouse;
		}

		/// <summary>
		/// Returns the fed value as it is, whereas Unity smooths keyboard axes over several frames.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !previous.Contains(buttonName);
		public static bool GetKeyUp(string name) => previous.Contains(name) && !held.Contains(name);
		public static bool anyKeyDown => held.Any(name => !previous.Contains(name));
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

		// The nearest solid box whose object's layer is in the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			bool found = false;
			foreach (Collider box in Engine.Colliders().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
				float[] low = { box.min.x, box.min.y, box.min.z }, high = { box.max.x, box.max.y, box.max.z }, normal = new float[3];
				// Because enter starts at 0, a ray whose origin lies inside a box hits it at
				// distance 0 with a zero normal. Unity does not detect colliders that contain the
				// ray's origin.
				float enter = 0f, exit = float.PositiveInfinity;
				int face = -1;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (v[i] == 0f)
					{
						if (o[i] < low[i] || o[i] > high[i])
							exit = -1f;
						continue;
					}
					float t1 = (low[i] - o[i]) / v[i], t2 = (high[i] - o[i]) / v[i];
					if (Math.Min(t1, t2) > enter)
					{
						enter = Math.Min(t1, t2);
						face = i;
					}
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > exit || enter > nearest)
					continue;
				if (face >= 0)
					normal[face] = -Math.Sign(v[face]);
				nearest = enter;
				found = true;
				hitInfo = new RaycastHit { point = origin + d * enter, normal = new Vector3(normal[0], normal[1], normal[2]) };
			}
			return found;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) => Engine.pendingLevel = name;

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Engine.pendingLevel = levelName;
			return Engine.pendingOperation = new AsyncOperation();
		}

		public static void Quit() => Engine.quit = true;
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Runs to each yield: null waits a frame, WaitForSeconds its time, a Coroutine its end, an
	// AsyncOperation its load. It ends with its script.
	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private object wait;
		private float until;
		private int lastFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Step()
		{
			lastFrame = Engine.frame;
			done = owner.destroyed || !routine.MoveNext();
			wait = done ? null : routine.Current;
			if (wait is WaitForSeconds seconds)
				until = Time.time + seconds.seconds;
		}

		internal bool Ready()
		{
			done |= owner.destroyed;
			if (done || lastFrame == Engine.frame)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= until;
			if (wait is Coroutine other)
				return other.done;
			if (wait is AsyncOperation operation)
				return operation.isDone;
			return true;
		}
	}

	public enum ScaleMode { StretchToFill }

	// One GUI or gizmo draw of the frame, with GUI.color's (or Gizmos.color's) alpha.
	public record Draw(string kind, string text, string style, string controlName, float alpha);

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static Matrix4x4 matrix;
		public static GUISkin skin;
		internal static string nextControlName;

		public static void Label(Rect position, string text) => Engine.Record("label", text, null);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Engine.Record("texture", null, null);
		public static void SetNextControlName(string name) => nextControlName = name;
		public static void FocusControl(string name) => Engine.focused = name;
	}

	// Layout groups place nothing here; buttons draw but are never clicked.
	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Label(string text, string style) => Engine.Record("label", text, style);

		public static bool Button(string text)
		{
			Engine.Record("button", text, null);
			return false;
		}
	}

	public static class Gizmos
	{
		public static Color color = new Color(1, 1, 1, 1);

		public static void DrawCube(Vector3 center, Vector3 size) => Engine.draws.Add(new Draw("cube", center + " " + size, null, null, color.a));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static readonly List<Draw> draws = new List<Draw>();
		public static string focused;
		public static bool quit;
		internal static int frame;
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// One frame: Awake and Start of new scripts, Update, coroutines, triggers, OnGUI and OnDrawGizmos,
		// then the level asked for.
		public static void Frame()
		{
			frame++;
			List<MonoBehaviour> scripts = Scripts();
			// Awake runs at the start of the next frame here, whereas Unity calls it inside
			// AddComponent or when the object is created.
			foreach (MonoBehaviour script in scripts.Where(s => !s.awoken))
			{
				script.awoken = true;
				Send(script, "Awake");
			}
			foreach (MonoBehaviour script in scripts.Where(s => !s.started && !s.destroyed))
			{
				script.started = true;
				if (Send(script, "Start") is IEnumerator routine)
					script.StartCoroutine(routine);
			}
			foreach (MonoBehaviour script in scripts.Where(s => !s.destroyed))
				Send(script, "Update");
			foreach (Coroutine coroutine in coroutines.ToList().Where(c => c.Ready()))
				coroutine.Step();
			coroutines.RemoveAll(c => c.done);
			// Here any collider, even a static one, sets off a trigger. Unity needs a Rigidbody or
			// CharacterController on one side.
			foreach (Collider trigger in Colliders().Where(c => c.isTrigger))
			{
				HashSet<Collider> now = Colliders().Where(c => c.gameObject != trigger.gameObject && Overlap(trigger, c)).ToHashSet();
				foreach (Collider other in now.Except(trigger.touching))
					trigger.gameObject.SendMessage("OnTriggerEnter", other);
				foreach (Collider other in trigger.touching.Except(now))
					trigger.gameObject.SendMessage("OnTriggerExit", other);
				trigger.touching = now;
			}
			draws.Clear();
			// Focus is cleared before each OnGUI pass, so it shows only a FocusControl call made
			// during this frame. Unity keeps keyboard focus until it is changed.
			focused = null;
			foreach (MonoBehaviour script in Scripts())
			{
				Send(script, "OnGUI");
				Send(script, "OnDrawGizmos");
			}
			if (pendingLevel != null)
				Load(pendingLevel);
		}

		// Clears the scene, whose coroutines end with it, and builds the level from the registry.
		public static void Load(string level)
		{
			pendingLevel = null;
			objects.ToList().ForEach(Destroy);
			coroutines.Clear();
			Application.loadedLevelName = level;
			levels[level]();
			if (pendingOperation != null)
				pendingOperation.isDone = true;
			pendingOperation = null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			coroutine.Step();
			if (!coroutine.done)
				coroutines.Add(coroutine);
			return coroutine;
		}

		// Finds the message by name, public or not, and calls it.
		internal static object Send(MonoBehaviour script, string message, params object[] args)
		{
			if (!messages.TryGetValue((script.GetType(), message), out MethodInfo method))
				messages[(script.GetType(), message)] = method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
			return method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Destroy(Object o)
		{
			o.destroyed = true;
			if (o is GameObject gameObject)
			{
				objects.Remove(gameObject);
				gameObject.components.ForEach(c => c.destroyed = true);
			}
			else if (o is Component component)
				component.gameObject.components.Remove(component);
		}

		internal static void Record(string kind, string text, string style)
		{
			draws.Add(new Draw(kind, text, style, GUI.nextControlName, GUI.color.a));
			GUI.nextControlName = null;
		}

		internal static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		internal static List<Collider> Colliders() => objects.SelectMany(o => o.components).OfType<Collider>().ToList();

		private static bool Overlap(Collider a, Collider b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
	}
}

// Stand-in for the Unity engine's scene objects and components (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour, Camera, Light, Renderer, Animation, Collider, CharacterController, AudioListener)
// and its empty assets: only what the game's scripts call, plus what the host reads for its printout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// A destroyed object still converts to true here. In Unity, a destroyed object compares
		/// equal to null and converts to false.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;

		/// <summary>
		/// Destroy takes effect at once in this stub, whereas Unity defers it until after the
		/// current Update loop.
		/// </summary>
		public static void Destroy(Object o) => Engine.Destroy(o);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
		public Animation animation => (Animation)GetComponent(typeof(Animation));

		// Calls the method of that name on each of the object's scripts that has it.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				Engine.Send(script, methodName, value == null ? new object[0] : new[] { value });
		}

		/// <summary>
		/// A tag that was never defined gives null in this stub, whereas Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Animation animation => gameObject.animation;
		public Camera camera => (Camera)GetComponent(typeof(Camera));
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		// Only joins the child to Find; positions stay world positions.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform = value;
				value.children.Add(this);
			}
		}

		public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	// A pinhole of 60 degrees vertical view, the screen's aspect.
	public class Camera : Component
	{
		private static readonly float tanHalfView = MathF.Tan(MathF.PI / 6f);
		private static float aspect => (float)Screen.width / Screen.height;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => (Camera)o.GetComponent(typeof(Camera))).FirstOrDefault(c => c != null);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Vector3.From(N.Vector3.Transform((position - transform.position).n, N.Quaternion.Inverse(transform.rotation.q)));
			return new Vector3(local.x / (local.z * tanHalfView * aspect) / 2f + 0.5f, local.y / (local.z * tanHalfView) / 2f + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + transform.rotation * Local(position.x, position.y, position.z);

		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * Local(position.x / Screen.width, position.y / Screen.height, 1f));

		private static Vector3 Local(float x, float y, float depth) => new Vector3((x - 0.5f) * 2f * tanHalfView * aspect * depth, (y - 0.5f) * 2f * tanHalfView * depth, depth);
	}

	public class Light : Component
	{
		public float intensity = 1f;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Animation : Component
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// The clip last played, for the printout.
		public string playing;

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState state) ? state : states[name] = new AnimationState();

		public void Play(string animation) => playing = animation;
		public void CrossFade(string animation, float fadeLength) => playing = animation;
		public void Stop() => playing = null;
	}

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
		public float speed = 1f;
	}

	public enum WrapMode { Loop, ClampForever }

	// An axis-aligned box around the object's position plus center.
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
		internal HashSet<Collider> touching = new HashSet<Collider>();
		internal Vector3 min => transform.position + center - size / 2f;
		internal Vector3 max => transform.position + center + size / 2f;
	}

	// Moves on the ground plane, with no gravity and no collisions.
	public class CharacterController : Collider
	{
		/// <summary>
		/// Always returns true, whereas Unity's SimpleMove returns whether the controller is
		/// grounded.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			return true;
		}
	}

	public class AudioListener : Component
	{
		public static float volume = 1f;
	}

	// The scene adds what it names.
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class GUISkin : Object
	{
	}

	public class TextAsset : Object
	{
	}
}

// Stands in for the Unity engine: only the members that the game's scripts and the example host
// call, with a fixed-step loop (Time.Run) in place of the engine's own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		// Takes a GameObject and its children out of the scene at once.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				foreach (GameObject child in GameObject.scene.Where(o => ReferenceEquals(o.transform.parent, gameObject.transform)).ToList())
				{
					Destroy(child);
				}
				GameObject.scene.Remove(gameObject);
				gameObject.components.ForEach(c => c.destroyed = true);
			}
			obj.destroyed = true;
			return;
		}

		// Puts a copy of a prefab into the scene, with its components and their field values.
		public static Object Instantiate(Object original)
		{
			GameObject prefab = (GameObject)original, copy = new GameObject(prefab.name) { tag = prefab.tag };
			copy.components = prefab.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			copy.components.ForEach(c => c.gameObject = copy);
			copy.components.ForEach(c => c.Send("Awake"));
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag;

		public Transform transform => GetComponent<Transform>();

		// A prefab (inScene false) is kept out of the scene: no step runs it.
		public GameObject(string name, bool inScene = true)
		{
			this.name = name;
			if (inScene)
			{
				scene.Add(this);
			}
			AddComponent<Transform>();
			return;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (scene.Contains(this))
			{
				component.Send("Awake");
			}
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			components.ToList().ForEach(c => c.Send(methodName, value));
			return;
		}

		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(o => o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		// Messages reach private methods by name, as Unity's do.
		internal void Send(string methodName, params object[] args)
		{
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
			return;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Time.invokes.Add((this, methodName, Time.steps + (long)MathF.Round(time / Time.deltaTime)));
			return;
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
			return;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + translation;
			return;
		}
	}

	public enum Space { World }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public Vector3 normalized => this * (1f / MathF.Sqrt(x * x + y * y + z * z));

		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Input
	{
		// What the host last set for each axis.
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
	}

	public static class Time
	{
		public static float deltaTime => 0.02f;
		public static float timeScale = 1f;
		internal static long steps;
		internal static List<(MonoBehaviour behaviour, string methodName, long due)> invokes = new List<(MonoBehaviour, string, long)>();

		// Runs the fixed steps of that much game time; while timeScale is 0 a step does nothing.
		public static void Run(float seconds)
		{
			for (long i = (long)MathF.Round(seconds / deltaTime); i > 0 && timeScale != 0f; i--)
			{
				List<Component> all = GameObject.scene.SelectMany(o => o.components).ToList();
				foreach (Component c in all.Where(c => !c.started && c != null))
				{
					c.started = true;
					c.Send("Start");
				}
				foreach (Component c in all.Where(c => c != null))
				{
					c.Send("FixedUpdate");
				}
				foreach (Rigidbody body in all.OfType<Rigidbody>().Where(b => b != null && !b.isKinematic))
				{
					body.transform.position = body.transform.position + body.velocity * deltaTime;
				}
				steps++;
				foreach (var due in invokes.Where(d => d.due <= steps).ToList())
				{
					invokes.Remove(due);
					if (due.behaviour != null)
					{
						due.behaviour.Send(due.methodName);
					}
				}
			}
			return;
		}
	}

	public static class Application
	{
		// The host registers how each scene is built.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static string loadedLevelName;

		public static void LoadLevel(string name)
		{
			GameObject.scene.ToList().ForEach(Object.Destroy);
			loadedLevelName = name;
			levels[name]();
			return;
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.WriteLine(message);
			return;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		// A force on a body of mass 1 for one fixed step.
		public void AddForce(float x, float y, float z)
		{
			velocity = velocity + new Vector3(x, y, z) * Time.deltaTime;
			return;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	// A named blank placeholder.
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		// The console is the speaker here.
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine(clip.name);
			return;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

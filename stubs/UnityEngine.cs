// Stand-in for the Unity engine: only the members that the scripts in src/ call, so they run
// outside the engine. Nothing is rendered; the example program does the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public class Object {
		public string name;
		/// <summary>
		/// Only a null check; Unity's operator also gives false for destroyed objects.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }
	public class Renderer : Behaviour { }
	public class Collider : Behaviour { }
	public class Canvas : Behaviour { }

	public class GameObject : Object {
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}
		/// <summary>
		/// Only sets the flag; Unity also makes the object's children inactive in the hierarchy and
		/// calls OnDisable on its scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			if (!activeSelf && !includeInactive) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}
	}

	public class Transform : Component {
		public Transform parent { get; private set; }
		public readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;
		public Quaternion rotation;

		/// <summary>
		/// Only relinks; Unity's SetParent by default keeps the world position, rotation and scale,
		/// changing the local ones.
		/// </summary>
		public void SetParent(Transform newParent) {
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
		/// <summary>
		/// The Euler angles add up without bound, while Unity's stay between 0 and 360 degrees.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) => rotation.eulerAngles += new Vector3(xAngle, yAngle, zAngle);
	}

	public class RectTransform : Transform { public Vector2 anchoredPosition; }

	public struct Vector2 { public float x, y; }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public override string ToString() => FormattableString.Invariant($"({x}, {y}, {z})");
	}

	public struct Quaternion { public Vector3 eulerAngles; }

	public class Texture : Object { }
	public class TextAsset : Object { public string text; }

	public static class Application {
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input {
		/// <summary>Engine side: the horizontal drag of the finger held down this frame, null when it is up.</summary>
		public static float? drag;
		public static bool GetMouseButton(int button) => button == 0 && drag != null;
		public static float GetAxis(string axisName) => axisName == "Mouse X" ? drag ?? 0f : 0f;
	}
}

namespace UnityEngine.UI
{
	public class RawImage : Behaviour { public Texture texture; }
}

namespace UnityEngine.Events
{
	public class UnityEvent { }
}

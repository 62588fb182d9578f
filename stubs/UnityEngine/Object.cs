// Stand-in for Unity's engine: objects, components and the hierarchy they stand in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class HideInInspector : Attribute {}

	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object compares equal to null and is false, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) {
			Transform t = Root(original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>Copies the whole hierarchy, pointing references inside it at the copy, and wakes it.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var made = new List<GameObject>();
			GameObject copy = Copy(Root(original), map, made);
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			copy.transform.parentTransform = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject g in made) Engine.Wake(g);
			return map[original];
		}

		internal static GameObject Root(Object o) => o as GameObject ?? ((Component)o).gameObject;

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<GameObject> made) {
			// Every copy keeps its source's name, unlike Unity, which appends (Clone) to the name
			// of the copied root.
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.components = source.components.Select(c => c.Copy(go)).ToList();
			map[source] = go;
			for (int i = 0; i < go.components.Count; i++) map[source.components[i]] = go.components[i];
			made.Add(go);
			foreach (Transform child in source.transform.children) {
				Transform t = Copy(child.gameObject, map, made).transform;
				t.parentTransform = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
					if (v is Array a) {
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++) {
							if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object n)) a.SetValue(n, i);
						}
						f.SetValue(c, a);
					}
				}
			}
		}

		public static void Destroy(Object o) => Engine.doomed.Add(o);

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static Object[] FindObjectsOfType(Type type) =>
			Engine.objects.Where(g => g).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (!Engine.building) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public void SendMessage(string method, SendMessageOptions options) => Engine.Send(this, method, null, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Engine.Send(this, method, value, options);

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g && g.name == name);
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g && g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			gameObject.SendMessage(method, value, options);

		internal virtual Component Copy(GameObject owner) {
			// MemberwiseClone shares every reference field except arrays, which Remap clones, so a
			// list field is the same list in the copy; Unity's Instantiate gives a copy its own
			// serialized lists.
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awake, started;

		internal override Component Copy(GameObject owner) {
			var b = (Behaviour)base.Copy(owner);
			b.awake = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			c.Tick();
			if (!c.done) Engine.routines.Add(c);
			return c;
		}
	}

	/// <summary>A child's position follows its parent; scale and rotation are kept but not passed on.</summary>
	public sealed class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Vector3 position {
			get => parentTransform ? parentTransform.position + localPosition : localPosition;
			set => localPosition = parentTransform ? value - parentTransform.position : value;
		}

		public Quaternion rotation { get => new Quaternion { euler = eulerAngles }; set => eulerAngles = value.euler; }

		public Vector3 lossyScale => parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale;

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		/// <summary>
		/// Matches only a direct child's exact name; Unity's Find and FindChild also accept a
		/// slash-separated path to deeper children.
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform GetChild(int index) => children[index];
		public int GetChildCount() => children.Count;

		internal override Component Copy(GameObject owner) {
			var t = (Transform)base.Copy(owner);
			t.children = new List<Transform>();
			return t;
		}
	}
}

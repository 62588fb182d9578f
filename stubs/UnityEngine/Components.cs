// Stand-in for Unity's engine: the components the scripts use, keeping what is set on them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class Shader : Object {
		/// <summary>
		/// Always returns a new shader carrying the given name, whereas Unity's Shader.Find gives
		/// null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public sealed class Texture2D : Object {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>Keeps the floats and colours set on it; color is "_Color".</summary>
	public sealed class Material : Object {
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Texture2D mainTexture;
		/// <summary>
		/// The shader argument is ignored here; Unity's constructor builds the material from it.
		/// </summary>
		public Material(Shader shader) {}
		public Material(Material source) { values = new Dictionary<string, object>(source.values); mainTexture = source.mainTexture; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetFloat(string property, float value) => values[property] = value;
		public float GetFloat(string property) => values.TryGetValue(property, out object v) ? (float)v : 0f;
		public void SetColor(string property, Color value) => values[property] = value;
		public Color GetColor(string property) => values.TryGetValue(property, out object v) ? (Color)v : default;
		public override string ToString() => string.Join(" ", values.Select(v => v.Key + "=" + (v.Value is float f ? f.ToString("0.00") : v.Value)));
	}

	/// <summary>Draws nothing; its bounds are those of a unit quad scaled like its object.</summary>
	public class Renderer : Component {
		public Material material = new Material((Shader)null);
		public bool enabled = true;
		/// <summary>
		/// Only the extents are set, so the centre stays at the origin; Unity centres these bounds
		/// on the object in world space.
		/// </summary>
		public Bounds bounds => new Bounds { extents = transform.lossyScale * 0.5f };

		internal override Component Copy(GameObject owner) {
			var r = (Renderer)base.Copy(owner);
			r.material = new Material(material);
			return r;
		}
	}

	public sealed class TextMesh : Component {
		public string text = "";
	}

	public sealed class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	/// <summary>Play prints what a speaker would play.</summary>
	public sealed class AudioSource : Behaviour {
		public float volume = 1f, pitch = 1f, time;
		public void Play() => Debug.Log("AudioSource " + name + " plays at volume " + volume.ToString("0.00"));
	}

	public sealed class ParticleEmitter : Component {
		public bool emit = true;
		public Vector3 rndVelocity;
	}

	public sealed class ParticleAnimator : Component {
		public float sizeGrow;
	}

	public enum ForceMode { Force, Acceleration }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public sealed class Rigidbody : Component {
		public Vector3 velocity;
		public float drag, mass = 1f;
		public bool isKinematic, useGravity = true;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyInterpolation interpolation;
		internal Vector3 acceleration;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
			acceleration += mode == ForceMode.Force ? force / mass : force;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
	}

	public class Collider : Component {}

	/// <summary>An axis-aligned box: center and size are scaled with the object, its rotation is not applied.</summary>
	public sealed class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		internal (Vector3 min, Vector3 max) Box() {
			Vector3 scale = transform.lossyScale, c = transform.position + Vector3.Scale(center, scale);
			Vector3 s = Vector3.Scale(size, scale) * 0.5f, half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			return (c - half, c + half);
		}
	}

	public struct ContactPoint {
		public Vector3 point, normal;
	}

	public sealed class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Rigidbody rigidbody => collider.rigidbody;
	}

	/// <summary>Orthographic, looking along +z; orthographicSize is half the view's height in world units.</summary>
	public sealed class Camera : Behaviour {
		public float orthographicSize = 5f;
		public static Camera main => (Camera)FindObjectOfType(typeof(Camera));

		public Ray ScreenPointToRay(Vector3 pixel) {
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (pixel.x / Screen.width * 2 - 1) * w, c.y + (pixel.y / Screen.height * 2 - 1) * h, c.z), Vector3.forward);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	public static class LayerMask {
		static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };
		public static int NameToLayer(string name) {
			// An unknown name gets a new layer number here, the first being 7 + 1 = 8 because
			// Default is already listed; Unity returns -1 for a layer that is not defined.
			if (!layers.TryGetValue(name, out int layer)) layers[name] = layer = 7 + layers.Count;
			return layer;
		}
	}

	/// <summary>
	/// Moves non-kinematic bodies by their forces, gravity and drag, and sends OnCollisionEnter to
	/// both sides when two boxes begin to overlap; it does not push them apart.
	/// </summary>
	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) {
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.MaxValue, ~0);

		/// <summary>Hits the box under the ray's origin whose front is nearest, on the layers in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit { distance = distance };
			Vector3 o = ray.origin;
			foreach (BoxCollider c in FindObjectsOfType(typeof(BoxCollider))) {
				var (min, max) = c.Box();
				// The direction is ignored: a box counts only if it covers the origin's x and y
				// and does not lie wholly behind it, whereas Unity casts along the ray's
				// direction.
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || o.x < min.x || o.x > max.x || o.y < min.y || o.y > max.y || max.z < o.z) continue;
				float d = Mathf.Max(min.z - o.z, 0);
				if (d <= hit.distance) hit = new RaycastHit { collider = c, distance = d };
			}
			return hit.collider != null;
		}

		static Object[] FindObjectsOfType(System.Type type) => Object.FindObjectsOfType(type);

		static bool Moving(Collider c) => c.rigidbody && !c.rigidbody.isKinematic;

		internal static void Step(float dt) {
			if (dt <= 0) return;
			foreach (Rigidbody r in FindObjectsOfType(typeof(Rigidbody))) {
				if (!r.isKinematic) {
					r.velocity += (r.acceleration + (r.useGravity ? gravity : Vector3.zero)) * dt;
					r.velocity *= Mathf.Clamp01(1f - r.drag * dt);
					r.transform.position += r.velocity * dt;
				}
				r.acceleration = Vector3.zero;
			}
			BoxCollider[] boxes = FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>().ToArray();
			var bounds = boxes.Select(b => b.Box()).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if (!(Moving(a) || Moving(b)) || ignored.Contains((a, b)) || !Overlap(bounds[i], bounds[j], out Vector3 normal)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Engine.Send(a.gameObject, "OnCollisionEnter", Hit(b, normal), SendMessageOptions.DontRequireReceiver);
					Engine.Send(b.gameObject, "OnCollisionEnter", Hit(a, -normal), SendMessageOptions.DontRequireReceiver);
				}
			}
			touching = now;
		}

		/// <summary>
		/// The contact point is the other object's position, not where the boxes meet as in Unity.
		/// </summary>
		static Collision Hit(Collider other, Vector3 normal) =>
			new Collision { collider = other, contacts = new[] { new ContactPoint { point = other.transform.position, normal = normal } } };

		/// <summary>The normal, for a, points from b toward a along the axis of least overlap.</summary>
		static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, out Vector3 normal) {
			normal = Vector3.zero;
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			float x = Mathf.Min(amax.x, bmax.x) - Mathf.Max(amin.x, bmin.x);
			float y = Mathf.Min(amax.y, bmax.y) - Mathf.Max(amin.y, bmin.y);
			float z = Mathf.Min(amax.z, bmax.z) - Mathf.Max(amin.z, bmin.z);
			if (x <= 0 || y <= 0 || z <= 0) return false;
			Vector3 d = (amin + amax - bmin - bmax) * 0.5f;
			normal = x < y ? new Vector3(d.x < 0 ? -1 : 1, 0, 0) : new Vector3(0, d.y < 0 ? -1 : 1, 0);
			return true;
		}
	}
}

// Stand-in for Unity's physics (UnityEngine), written from the calls in src/: colliders are
// axis-aligned boxes around their objects; rays, triggers, standing on the ground and particle hits.
// Nothing flies: a Rigidbody only keeps its flags and forces.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Impulse }

	public enum CollisionFlags { None = 0, CollidedBelow = 4 }

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public bool useGravity = true;
		public float mass = 1;
		public Vector3 velocity;

		// An impulse changes the velocity at once.
		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force / mass;
		}
	}

	public class CharacterJoint : Component {
	}

	// A box of size around the object's position plus center, on the object's layer.
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The rigidbody on this object or the nearest parent, set when the scene's colliders are
		// gathered.
		internal Rigidbody body;
		internal Vector3 min;
		internal Vector3 max;
		int placedAt = -1;

		// A rigidbody that detects no collisions takes its colliders out.
		internal bool live {
			get { return body == null || body.detectCollisions; }
		}

		// Where the box stands now.
		internal Collider Place() {
			Vector3 p = transform.position + center;
			min = p - size / 2;
			max = p + size / 2;
			placedAt = Engine.frames;
			return this;
		}

		// Rays see the boxes where the frame's physics step put them, as Unity's queries see the
		// physics scene.
		internal Collider Placed() {
			return placedAt == Engine.frames ? this : Place();
		}

		internal bool Holds(Vector3 p) {
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		internal bool Overlaps(Collider other) {
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
		}

		internal float DistanceTo(Vector3 p) {
			Vector3 nearest = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
			return (p - nearest).magnitude;
		}

		// Slab test: the distance along the ray where it enters the box, and the face it enters.
		internal bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			normal = Vector3.zero;
			distance = 0;
			for (int axis = 0; axis < 3; axis++) {
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Mathf.Abs(d) < 1e-8f) {
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				float enter = Mathf.Min(t1, t2), exit = Mathf.Max(t1, t2);
				if (enter > near) {
					near = enter;
					float side = d > 0 ? -1 : 1;
					normal = axis == 0 ? new Vector3(side, 0, 0) : axis == 1 ? new Vector3(0, side, 0) : new Vector3(0, 0, side);
				}
				far = Mathf.Min(far, exit);
			}
			if (near > far || near < 0)
				return false;
			distance = near;
			return true;
		}
	}

	public class CharacterController : Collider {
		// Moves the object and stands it on the top of a solid box beneath it.
		public CollisionFlags Move(Vector3 motion) {
			Vector3 to = transform.position + motion;
			List<Collider> all = Physics.Colliders();
			Place();
			float bottom = min.y, bottomNext = bottom + motion.y;
			float ground = float.NegativeInfinity;
			Vector3 lo = min + new Vector3(motion.x, 0, motion.z), hi = max + new Vector3(motion.x, 0, motion.z);
			foreach (Collider c in all) {
				if (c.isTrigger || !c.live || ReferenceEquals(c, this) || c.body != null && ReferenceEquals(c.body, body))
					continue;
				Vector3 top = c.Placed().max;
				if (c.min.x <= hi.x && top.x >= lo.x && c.min.z <= hi.z && top.z >= lo.z && top.y <= bottom + 0.01f && top.y >= bottomNext)
					ground = Mathf.Max(ground, top.y);
			}
			CollisionFlags flags = CollisionFlags.None;
			if (motion.y <= 0 && ground > float.NegativeInfinity) {
				to.y += ground - bottomNext;
				flags = CollisionFlags.CollidedBelow;
			}
			transform.position = to;
			return flags;
		}
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
		internal float burstUntil = float.NegativeInfinity;
		// How long a particle of Emit lives, and how near a box must be for particles to reach it.
		internal const float lifetime = 1f;
		internal const float reach = 2f;

		public void Emit(int count) {
			if (count > 0)
				burstUntil = Time.time + lifetime;
		}

		internal bool hasParticles {
			get { return emit || Time.time < burstUntil; }
		}
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static List<Collider> gathered = new List<Collider>();
		static int gatheredAt = -1;

		// The scene's colliders, gathered again only when objects or components came or went.
		internal static List<Collider> Colliders() {
			if (gatheredAt != Engine.version) {
				gathered.Clear();
				foreach (GameObject go in Engine.objects)
					foreach (Collider c in go.GetComponents(typeof(Collider))) {
						c.body = null;
						for (Transform t = c.transform; t != null && c.body == null; t = t.parent)
							c.body = t.GetComponent<Rigidbody>();
						gathered.Add(c);
					}
				gatheredAt = Engine.version;
			}
			return gathered;
		}

		// One physics step: trigger enter and stay, then particle hits.
		internal static void Step() {
			List<Collider> all = Colliders().FindAll(c => c.live);
			foreach (Collider c in all)
				c.Place();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> pairs = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger || ReferenceEquals(a.gameObject, b.gameObject))
						continue;
					if (a.body != null && ReferenceEquals(a.body, b.body))
						continue;
					if (a.Overlaps(b))
						pairs.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> pair in pairs) {
				now.Add(pair);
				string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Tell(pair.Key, message, pair.Value);
				Tell(pair.Value, message, pair.Key);
			}
			touching = now;
			foreach (GameObject go in Engine.objects.ToArray())
				foreach (ParticleEmitter emitter in go.GetComponents(typeof(ParticleEmitter))) {
					if (!emitter || !emitter.hasParticles)
						continue;
					HashSet<GameObject> hit = new HashSet<GameObject>();
					foreach (Collider c in all)
						if (c && !ReferenceEquals(c.gameObject, go) && c.DistanceTo(emitter.transform.position) <= ParticleEmitter.reach && hit.Add(c.gameObject))
							c.gameObject.SendMessage("OnParticleCollision", go, SendMessageOptions.DontRequireReceiver);
				}
		}

		// Sent to the collider's object, and to its rigidbody's object when that is another.
		static void Tell(Collider c, string message, Collider other) {
			if (!c || !other)
				return;
			c.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			if (c.body != null && c.body.gameObject != c.gameObject)
				c.body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// The nearest box on the mask's layers, skipping a box that holds the start point.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.live || c.Placed().Holds(origin))
					continue;
				float d;
				Vector3 normal;
				if (c.Cast(origin, dir, out d, out normal) && d <= distance && (!found || d < hitInfo.distance)) {
					found = true;
					hitInfo.distance = d;
					hitInfo.point = origin + dir * d;
					hitInfo.normal = normal;
					hitInfo.collider = c;
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) {
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}
	}
}

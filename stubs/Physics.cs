// Stand-in for Unity's physics (UnityEngine), written from the calls in src/: colliders are
// axis-aligned boxes around their objects; rays, triggers, standing on the ground and particle hits.
// Nothing flies: a Rigidbody only keeps its flags and forces.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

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

		public void AddForce(Vector3 force, ForceMode mode) {
			if (mode == ForceMode.Impulse)
				velocity += force / mass;
			else if (mode == ForceMode.VelocityChange)
				velocity += force;
			else
				velocity += force * Time.deltaTime / (mode == ForceMode.Force ? mass : 1);
		}
	}

	public class CharacterJoint : Component {
	}

	// A box of size around the object's position plus center, on the object's layer.
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal Vector3 min {
			get { return transform.position + center - size / 2; }
		}

		internal Vector3 max {
			get { return transform.position + center + size / 2; }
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
			float bottom = min.y, bottomNext = bottom + motion.y;
			float ground = float.NegativeInfinity;
			Vector3 lo = min + new Vector3(motion.x, 0, motion.z), hi = max + new Vector3(motion.x, 0, motion.z);
			foreach (Collider c in Physics.Colliders()) {
				if (c.isTrigger || c == this || c.attachedRigidbody != null && c.attachedRigidbody == attachedRigidbody)
					continue;
				Vector3 top = c.max;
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

		internal static List<Collider> Colliders() {
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				foreach (Collider c in go.GetComponents(typeof(Collider))) {
					Rigidbody body = c.attachedRigidbody;
					if (body == null || body.detectCollisions)
						found.Add(c);
				}
			return found;
		}

		// One physics step: trigger enter and stay, then particle hits.
		internal static void Step() {
			List<Collider> all = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> pairs = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject)
						continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody)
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
						if (c && c.gameObject != go && c.DistanceTo(emitter.transform.position) <= ParticleEmitter.reach && hit.Add(c.gameObject))
							c.gameObject.SendMessage("OnParticleCollision", go, SendMessageOptions.DontRequireReceiver);
				}
		}

		// Sent to the collider's object, and to its rigidbody's object when that is another.
		static void Tell(Collider c, string message, Collider other) {
			if (!c || !other)
				return;
			c.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject)
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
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
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Holds(origin))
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

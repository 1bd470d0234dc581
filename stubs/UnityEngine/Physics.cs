// Stand-in for Unity's physics, plain: colliders are axis-aligned boxes (a CharacterController is
// its height and radius around its centre), raycasts find the nearest non-trigger box, and the
// character controller stands on boxes, is stopped by them and enters triggers. Written from
// what the game's scripts call, not from Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 Size { get { return Vector3.zero; } }
		internal Vector3 Min { get { return Center - Size * 0.5f; } }
		internal Vector3 Max { get { return Center + Size * 0.5f; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 Center { get { return transform.position + center; } }
		internal override Vector3 Size { get { return size; } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector3 velocity;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject g in Engine.scene.ToArray())
				if (g.live && g)
					foreach (Component c in g.components)
						if (c is Collider && ((Collider)c).enabled && c) yield return (Collider)c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hit, distance);
		}

		// The nearest non-trigger box along the ray; a box the ray starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger) continue;
				float t;
				if (Enter(origin, d, c.Min, c.Max, out t) && t <= best)
				{
					best = t;
					hit = new RaycastHit { collider = c };
				}
			}
			return hit.collider != null;
		}

		static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9)
				{
					if (os[i] < lo[i] || os[i] > hi[i]) return false;
					continue;
				}
				float a = (lo[i] - os[i]) / ds[i], b = (hi[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			if (near > far || near < 0) return false;
			t = near;
			return true;
		}

		internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x < bMax.x && aMax.x > bMin.x && aMin.y < bMax.y && aMax.y > bMin.y && aMin.z < bMax.z && aMax.z > bMin.z;
		}
	}

	public class CharacterController : Collider
	{
		public float height = 2;
		public float radius = 0.5f;
		public Vector3 center = Vector3.zero;
		public float stepOffset = 0.3f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override Vector3 Center { get { return transform.position + center; } }
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }

		// Moves by motion: a non-trigger box in the way stops that horizontal axis and is sent to
		// OnControllerColliderHit; going down it stands on the highest top below; entering a
		// trigger box sends its object OnTriggerEnter.
		public void Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			var triggersBefore = new List<Collider>();
			foreach (Collider c in Physics.Colliders())
				if (c.isTrigger && Physics.Overlap(Min, Max, c.Min, c.Max)) triggersBefore.Add(c);

			var blockers = new List<Collider>();
			MoveAxis(new Vector3(motion.x, 0, 0), blockers);
			MoveAxis(new Vector3(0, 0, motion.z), blockers);
			// A box in the way is met by the horizontal part of the move, so that is its direction.
			Vector3 side = new Vector3(motion.x, 0, motion.z).normalized;
			foreach (Collider c in blockers)
				Engine.SendAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = side });

			isGrounded = false;
			Vector3 p = transform.position;
			if (motion.y < 0)
			{
				float bottom = Min.y, target = bottom + motion.y;
				foreach (Collider c in Physics.Colliders())
				{
					if (c == this || c.isTrigger || !FlatOverlap(c)) continue;
					float top = c.Max.y;
					if (top <= bottom + 1e-4f && top >= target)
					{
						target = top;
						isGrounded = true;
					}
				}
				p.y += target - bottom;
			}
			else p.y += motion.y;
			transform.position = p;
			velocity = (transform.position - start) / Time.deltaTime;

			var entered = new List<Collider>();
			foreach (Collider c in Physics.Colliders())
				if (c.isTrigger && !triggersBefore.Contains(c) && Physics.Overlap(Min, Max, c.Min, c.Max)) entered.Add(c);
			foreach (Collider c in entered) Engine.SendAll(c.gameObject, "OnTriggerEnter", this);
		}

		void MoveAxis(Vector3 step, List<Collider> blockers)
		{
			if (step == Vector3.zero) return;
			transform.position += step;
			Vector3 lo = Min + new Vector3(0, stepOffset, 0);
			foreach (Collider c in Physics.Colliders())
			{
				if (c == this || c.isTrigger || !Physics.Overlap(lo, Max, c.Min, c.Max)) continue;
				transform.position -= step;
				if (!blockers.Contains(c)) blockers.Add(c);
				return;
			}
		}

		bool FlatOverlap(Collider c)
		{
			return Min.x < c.Max.x && Max.x > c.Min.x && Min.z < c.Max.z && Max.z > c.Min.z;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		// A 60 degree vertical view: the screen centre gives the camera's forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float k = Mathf.Sqrt(3) / 3 / (Screen.height * 0.5f);
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}

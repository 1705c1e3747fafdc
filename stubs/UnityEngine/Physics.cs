// A stand-in for the Unity engine: plain physics. Boxes ignore rotation and scale; a body moves by
// its velocity, and stops along each axis where it would enter another collider, without bounce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(Vector3 offset, BoxCollider other)
		{
			Vector3 distance = transform.position + center + offset - other.transform.position - other.center;
			for (int axis = 0; axis < 3; axis++)
				if (Math.Abs(distance[axis]) >= (size[axis] + other.size[axis]) / 2) return false;
			return true;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public abstract bool OverlapPoint(Vector2 point);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);

		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 position = transform.position;
			return Math.Abs(point.x - position.x - offset.x) <= size.x / 2 && Math.Abs(point.y - position.y - offset.y) <= size.y / 2;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
	}

	public class Collision
	{
		public Vector3 impulse;
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		/// <summary>
		/// In this stub the centre of mass is always the transform position, while Unity derives it
		/// from the attached colliders unless it is set.
		/// </summary>
		public Vector3 worldCenterOfMass { get { return transform.position; } }

		Vector3 acceleration;
		HashSet<Collider> touching = new HashSet<Collider>();

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force) acceleration += force / mass;
			else if (mode == ForceMode.Acceleration) acceleration += force;
			else velocity += mode == ForceMode.Impulse ? force / mass : force;
		}

		internal void Step(float dt, List<BoxCollider> colliders)
		{
			if (useGravity) acceleration += new Vector3(0, -9.81f, 0);
			velocity += acceleration * dt;
			acceleration = Vector3.zero;
			BoxCollider box = GetComponent<BoxCollider>();
			Vector3 velocityBefore = velocity;
			List<BoxCollider> blocking = new List<BoxCollider>();
			List<BoxCollider> others = box == null || !box.enabled ? new List<BoxCollider>() : colliders.Where(c => c.gameObject != gameObject).ToList();
			// Each axis moves on its own, so a body slides along what blocks it.
			foreach (int axis in new[] { 1, 0, 2 })
			{
				Vector3 move = Along(velocity * dt, axis);
				List<BoxCollider> blockers = others.Where(c => !box.Overlaps(Vector3.zero, c) && box.Overlaps(move, c)).ToList();
				float free = 1;
				if (blockers.Count > 0)
				{
					// Moves up to the contact, found by halving.
					float blocked = 1;
					free = 0;
					for (int i = 0; i < 12; i++)
					{
						float mid = (free + blocked) / 2;
						if (blockers.Any(c => box.Overlaps(move * mid, c))) blocked = mid; else free = mid;
					}
					velocity -= Along(velocity, axis);
					// Resting on something, it slows by friction.
					if (axis == 1) velocity = velocity.normalized * Mathf.Max(0, velocity.magnitude - 5 * dt);
					blocking.AddRange(blockers);
				}
				transform.position += move * free;
			}
			Vector3 impulse = (velocityBefore - velocity) * mass;
			foreach (BoxCollider other in blocking.Distinct().Where(c => !touching.Contains(c)))
			{
				// This stub sends only OnCollisionEnter; Unity also sends OnCollisionStay and
				// OnCollisionExit.
				Call(gameObject, "OnCollisionEnter", new Collision { impulse = impulse, gameObject = other.gameObject });
				Call(other.gameObject, "OnCollisionEnter", new Collision { impulse = impulse, gameObject = gameObject });
			}
			touching = new HashSet<Collider>(blocking);
		}

		static Vector3 Along(Vector3 vector, int axis)
		{
			return new Vector3(axis == 0 ? vector.x : 0, axis == 1 ? vector.y : 0, axis == 2 ? vector.z : 0);
		}

		static void Call(GameObject target, string message, Collision collision)
		{
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList()) behaviour.Call(message, collision);
		}
	}

	public static class Physics
	{
		internal static List<BoxCollider> Colliders()
		{
			return Engine.components.OfType<BoxCollider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
		}

		internal static void Step()
		{
			List<BoxCollider> colliders = Colliders();
			foreach (Rigidbody body in Engine.components.OfType<Rigidbody>().Where(b => !b.isKinematic && b.gameObject.activeInHierarchy).ToList())
				body.Step(Time.fixedDeltaTime, colliders);
		}

		/// <summary>Meets the nearest enabled box within maxDistance; skips one that the ray starts inside.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			bool found = false;
			foreach (BoxCollider box in Colliders())
			{
				Vector3 center = box.transform.position + box.center;
				float near = 0, far = float.MaxValue;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					float low = center[axis] - box.size[axis] / 2, high = center[axis] + box.size[axis] / 2;
					float origin = ray.origin[axis], direction = ray.direction[axis];
					if (Math.Abs(direction) < 1e-7f)
					{
						if (origin < low || origin > high) near = float.MaxValue;
						continue;
					}
					float a = (low - origin) / direction, b = (high - origin) / direction;
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near > far || near <= 0 || near > hitInfo.distance) continue;
				hitInfo = new RaycastHit { distance = near, point = ray.origin + ray.direction * near, collider = box };
				found = true;
			}
			return found;
		}
	}
}

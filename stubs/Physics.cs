// Stand-in for the Unity engine: sphere colliders, simple rigidbodies and ray casts. No engine runs here; nothing is drawn or sounded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}
	}

	// Centred on the transform's position.
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;

		// An impulse spread over this frame's step.
		public void AddForce(Vector3 force)
		{
			velocity += force * Time.deltaTime / mass;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		static List<SphereCollider> Spheres()
		{
			var list = new List<SphereCollider>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.activeInHierarchy)
				{
					foreach (Component c in g.components)
					{
						if (c is SphereCollider s && s.enabled)
						{
							list.Add(s);
						}
					}
				}
			}
			return list;
		}

		// Nearest sphere met; a sphere holding the origin is skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (SphereCollider s in Spheres())
			{
				Vector3 oc = origin - s.transform.position;
				float c = Vector3.Dot(oc, oc) - s.radius * s.radius;
				float b = Vector3.Dot(oc, d);
				float disc = b * b - c;
				if (c < 0f || disc < 0f)
				{
					continue;
				}
				float t = -b - (float)Math.Sqrt(disc);
				if (t >= 0f && t <= maxDistance && (!found || t < hit.distance))
				{
					hit = new RaycastHit { collider = s, distance = t, point = origin + d * t };
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			return Raycast(ray.origin, ray.direction, out hit, maxDistance);
		}

		// Gravity bodies fall; spheres that start to overlap get their enter messages.
		internal static void Step(float dt)
		{
			foreach (GameObject g in Engine.objects)
			{
				Rigidbody r = g.activeInHierarchy ? g.GetComponent<Rigidbody>() : null;
				// A body with useGravity off is not moved by its velocity at all in this stub,
				// while Unity moves any non-kinematic body; there is also no bounce or push-apart
				// between overlapping spheres.
				if (r != null && r.useGravity && !r.isKinematic)
				{
					r.velocity += gravity * dt;
					g.transform.position += r.velocity * dt;
				}
			}
			List<SphereCollider> all = Spheres();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			var hits = new List<(SphereCollider a, SphereCollider b, bool trigger)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					SphereCollider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
					{
						continue;
					}
					now.Add((a, b));
					if (!touching.Contains((a, b)) && (a.attachedRigidbody != null || b.attachedRigidbody != null))
					{
						hits.Add((a, b, a.isTrigger || b.isTrigger));
					}
				}
			}
			touching = now;
			// Only enter messages are sent; Unity also sends stay and exit messages, which this
			// stub never raises.
			foreach (var h in hits)
			{
				Tell(h.a, h.b, h.trigger);
				Tell(h.b, h.a, h.trigger);
			}
		}

		static void Tell(Collider self, Collider other, bool trigger)
		{
			foreach (Component c in self.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour m)
				{
					if (trigger)
					{
						Engine.Call(m, "OnTriggerEnter", other);
					}
					else
					{
						Engine.Call(m, "OnCollisionEnter", new Collision { collider = other });
					}
				}
			}
		}
	}
}

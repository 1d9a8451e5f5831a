// Stand-in for Unity's physics: Collider, BoxCollider, SphereCollider, Rigidbody, Collision, RaycastHit and
// Physics. Nothing moves by physics; each fixed step Physics.Simulate (called by Engine.Step) tests the world
// bounds of the enabled colliders of active objects for overlap and sends the messages under Unity's rule:
// OnTriggerEnter/Stay/Exit(Collider) when either collider is a trigger and either side has a Rigidbody (on its
// object or a parent), OnCollisionEnter/Stay/Exit(Collision) between two solid colliders when either side has
// a non-kinematic Rigidbody. Each message goes to the collider's object and, if the Rigidbody sits on a
// parent, to the Rigidbody's object too. A pair that stops overlapping gets Exit; one whose collider is
// disabled, deactivated or destroyed gets none (as in Unity 3.5), and Enter again once it is back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		// World-space axis-aligned bounds.
		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		// The Rigidbody of this object or of the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		// Ray against the world bounds; a ray starting inside does not hit, as in Unity.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeFlag)
			{
				return false;
			}
			Bounds b = WorldBounds();
			float d;
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > distance)
			{
				return false;
			}
			hitInfo.point = ray.GetPoint(d);
			hitInfo.distance = d;
			hitInfo.collider = this;
			return true;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = WorldBounds();
			return Vector3.Min(Vector3.Max(position, b.min), b.max);
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		// The eight corners of the box, through the transform (position, rotation, scale).
		internal override Bounds WorldBounds()
		{
			Vector3 half = size * 0.5f;
			Bounds b = new Bounds(transform.TransformPoint(center - half), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
				b.Encapsulate(transform.TransformPoint(center + corner));
			}
			return b;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * scale));
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	// What OnCollision* receives: the other side of the contact.
	public class Collision
	{
		public Collider collider { get; internal set; }

		public Rigidbody rigidbody { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }

		public float distance { get; set; }

		public Collider collider { get; set; }
	}

	public static class Physics
	{
		class Contact
		{
			internal Collider a;
			internal Collider b;
			internal bool trigger;
		}

		static List<Contact> contacts = new List<Contact>();

		internal static void Simulate()
		{
			// Colliders taking part this step, with their bounds and rigidbodies.
			List<Collider> colliders = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in GameObject.Live)
			{
				if (!go.activeFlag || go.destroyed)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && col.enabled && !col.destroyed)
					{
						colliders.Add(col);
						boxes.Add(col.WorldBounds());
						bodies.Add(col.attachedRigidbody);
					}
				}
			}

			List<Contact> current = new List<Contact>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Rigidbody ra = bodies[i];
					Rigidbody rb = bodies[j];
					if ((ra == null && rb == null) || ra == rb || colliders[i].gameObject == colliders[j].gameObject)
					{
						continue;
					}
					bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic))
					{
						continue;
					}
					if (boxes[i].Intersects(boxes[j]))
					{
						current.Add(new Contact { a = colliders[i], b = colliders[j], trigger = trigger });
					}
				}
			}

			List<Contact> previous = contacts;
			contacts = current;
			foreach (Contact c in current)
			{
				Send(c, Find(previous, c) != null ? "Stay" : "Enter");
			}
			foreach (Contact c in previous)
			{
				if (Find(current, c) != null)
				{
					continue;
				}
				// As in Unity 3.5, a collider that was disabled, deactivated or destroyed sends no Exit.
				if (!colliders.Contains(c.a) || !colliders.Contains(c.b))
				{
					continue;
				}
				Send(c, "Exit");
			}
		}

		static Contact Find(List<Contact> list, Contact c)
		{
			foreach (Contact other in list)
			{
				if (other.trigger == c.trigger && ReferenceEquals(other.a, c.a) && ReferenceEquals(other.b, c.b))
				{
					return other;
				}
			}
			return null;
		}

		static void Send(Contact c, string phase)
		{
			Deliver(c.a, c.b, c.trigger, phase);
			Deliver(c.b, c.a, c.trigger, phase);
		}

		// Tells `self`'s object (and its rigidbody's object, if that is a parent) about `other`.
		static void Deliver(Collider self, Collider other, bool trigger, string phase)
		{
			object arg;
			string message;
			if (trigger)
			{
				message = "OnTrigger" + phase;
				arg = other;
			}
			else
			{
				message = "OnCollision" + phase;
				arg = new Collision { collider = other, rigidbody = other.destroyed ? null : other.attachedRigidbody };
			}
			GameObject target = self.gameObject;
			if (target.destroyed)
			{
				return;
			}
			target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.destroyed ? null : self.attachedRigidbody;
			if (body != null && body.gameObject != target)
			{
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

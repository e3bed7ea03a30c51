// Stand-in for the Unity engine's 2D physics: only the members the scripts and the host call.
// Boxes are axis-aligned; bodies fall, take forces and drag, and rest on top of static colliders.
// They do not collide with each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }
	public enum CollisionDetectionMode2D { Discrete, Continuous }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1;
		public float drag;
		public RigidbodyConstraints2D constraints;
		public CollisionDetectionMode2D collisionDetectionMode;
		private Vector2 m_force;
		private float m_torque;
		private float m_spin;

		public void AddForce (Vector2 p_force) { AddForce (p_force, ForceMode2D.Force); }

		public void AddForce (Vector2 p_force, ForceMode2D p_mode) {
			if (p_mode == ForceMode2D.Impulse) {
				velocity = velocity + p_force;
			} else {
				m_force = m_force + p_force;
			}
		}

		public void AddTorque (float p_torque) { m_torque += p_torque; }

		/// <summary>
		/// Gravity times gravityScale plus the forces, Unity's drag (v / (1 + dt * drag)), the move;
		/// a body that reaches the top of a static non-trigger collider rests on it with velocity
		/// exactly zero.
		/// </summary>
		internal void Step () {
			float dt = Time.deltaTime;
			if (!isKinematic) {
				velocity = (velocity + (new Vector2 (0, -9.81f) * gravityScale + m_force) * dt) * (1 / (1 + dt * drag));
				if (constraints != RigidbodyConstraints2D.FreezeRotation) {
					m_spin += m_torque * dt * 180 / (float)Math.PI;
					transform.Rotate (new Vector3 (0, 0, m_spin * dt));
				}
				Collider2D own = GetComponent<Collider2D> ();
				float before = own == null ? transform.position.y : own.area.min.y;
				transform.position = transform.position + (Vector3)(velocity * dt);
				Bounds me = own == null ? new Bounds (transform.position, Vector3.zero) : own.area;
				foreach (Collider2D ground in Physics2D.Colliders (-1)) {
					Bounds box = ground.area;
					if (!ground.isTrigger && ground.attachedRigidbody == null && velocity.y <= 0 && before >= box.max.y - 0.001f
						&& me.min.y < box.max.y && me.max.x > box.min.x && me.min.x < box.max.x) {
						transform.position = transform.position + new Vector3 (0, box.max.y - me.min.y, 0);
						velocity = Vector2.zero;
						m_spin = 0;
						break;
					}
				}
			}
			m_force = Vector2.zero;
			m_torque = 0;
		}
	}

	public abstract class Collider2D : Component {
		public bool enabled = true;
		public bool isTrigger;

		internal abstract Bounds area { get; }

		/// <summary>
		/// The body on this object or the nearest parent.
		/// </summary>
		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D> ();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;

		internal override Bounds area { get { return Engine.Box (transform, size); } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>
		/// A zero-length ray finds the collider at a point.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 p_origin, Vector2 p_direction, float p_distance, int p_layerMask) {
			return new RaycastHit2D { collider = Hits (p_origin, p_direction, p_distance, p_layerMask).FirstOrDefault () };
		}

		public static RaycastHit2D[] RaycastAll (Vector2 p_origin, Vector2 p_direction) {
			return Hits (p_origin, p_direction, float.PositiveInfinity, DefaultRaycastLayers).Select (c => new RaycastHit2D { collider = c }).ToArray ();
		}

		public static Collider2D[] OverlapCircleAll (Vector2 p_point, float p_radius, int p_layerMask) {
			return Colliders (p_layerMask).Where (c => {
				Bounds box = c.area;
				float dx = p_point.x - Math.Clamp (p_point.x, box.min.x, box.max.x);
				float dy = p_point.y - Math.Clamp (p_point.y, box.min.y, box.max.y);
				return dx * dx + dy * dy <= p_radius * p_radius;
			}).ToArray ();
		}

		/// <summary>
		/// Enabled colliders of active objects on the mask's layers.
		/// </summary>
		internal static List<Collider2D> Colliders (int p_layerMask) {
			return Engine.s_objects.Where (g => g.activeInHierarchy && (p_layerMask & (1 << g.layer)) != 0)
				.SelectMany (g => g.m_components.OfType<Collider2D> ()).Where (c => c.enabled).ToList ();
		}

		/// <summary>
		/// The colliders a ray crosses, nearest first, then the topmost (smallest z), then the one
		/// whose centre is nearest the origin.
		/// </summary>
		internal static List<Collider2D> Hits (Vector2 p_origin, Vector2 p_direction, float p_distance, int p_layerMask) {
			List<KeyValuePair<float, Collider2D>> hits = new List<KeyValuePair<float, Collider2D>> ();
			foreach (Collider2D c in Colliders (p_layerMask)) {
				Bounds box = c.area;
				float enter = 0;
				float exit = p_distance;
				if (Slab (p_origin.x, p_direction.x, box.min.x, box.max.x, ref enter, ref exit)
					&& Slab (p_origin.y, p_direction.y, box.min.y, box.max.y, ref enter, ref exit)) {
					hits.Add (new KeyValuePair<float, Collider2D> (enter, c));
				}
			}
			return hits.OrderBy (h => h.Key).ThenBy (h => h.Value.transform.position.z)
				.ThenBy (h => Vector3.Distance (h.Value.area.center, new Vector3 (p_origin.x, p_origin.y, h.Value.area.center.z)))
				.Select (h => h.Value).ToList ();
		}

		private static bool Slab (float p_origin, float p_direction, float p_min, float p_max, ref float p_enter, ref float p_exit) {
			if (Math.Abs (p_direction) < 1e-6f) {
				return p_origin >= p_min && p_origin <= p_max;
			}
			float a = (p_min - p_origin) / p_direction;
			float b = (p_max - p_origin) / p_direction;
			p_enter = Math.Max (p_enter, Math.Min (a, b));
			p_exit = Math.Min (p_exit, Math.Max (a, b));
			return p_enter <= p_exit;
		}
	}

	public static class LayerMask {
		private static readonly string[] s_builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		private static List<string> s_added = new List<string> ();

		/// <summary>
		/// Unity's built-in layers, and the next free number from 8 for any other name when first
		/// asked.
		/// </summary>
		public static int NameToLayer (string p_name) {
			int index = Array.IndexOf (s_builtIn, p_name);
			if (index >= 0) {
				return index;
			}
			if (!s_added.Contains (p_name)) {
				s_added.Add (p_name);
			}
			return 8 + s_added.IndexOf (p_name);
		}
	}
}

// Stand-in for the Unity player loop: one static world with the scene's objects, its behaviours,
// coroutines, invokes and scene loads. The host registers the scenes, then runs Frame once a
// frame with the input of that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine {
		public static List<GameObject> s_objects = new List<GameObject> ();
		public static Dictionary<string, Action> s_scenes = new Dictionary<string, Action> ();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour> ();
		internal static List<Routine> s_routines = new List<Routine> ();
		internal static List<Routine> s_calls = new List<Routine> ();
		internal static List<KeyValuePair<Object, float>> s_doomed = new List<KeyValuePair<Object, float>> ();
		internal static string s_levelToLoad;
		private static int s_frame;
		private static GameObject s_hover;
		private static GameObject s_pressed;
		private static UI.Button s_hoverButton;
		private static UI.Button s_pressedButton;
		private static readonly Dictionary<FieldInfo, object> s_start = new Dictionary<FieldInfo, object> ();

		/// <summary>
		/// A coroutine, or with m_method set, an Invoke or a clip event due at m_due.
		/// </summary>
		internal class Routine {
			public Component m_owner;
			public IEnumerator m_it;
			public string m_method;
			public object m_wait;
			public float m_due;
			public int m_frame;
		}

		/// <summary>
		/// A fresh start, as a new run of the player: every static field of the scripts and the
		/// stand-ins goes back to its value at the first call, collections to new empty ones.
		/// </summary>
		public static void Reset () {
			bool first = s_start.Count == 0;
			foreach (Type type in typeof (Engine).Assembly.GetTypes ().Where (t => !t.ContainsGenericParameters)) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (field.IsLiteral || field.IsInitOnly) {
						continue;
					}
					if (first) {
						s_start[field] = field.GetValue (null);
					} else {
						object value = s_start[field];
						field.SetValue (null, value is ICollection ? Activator.CreateInstance (value.GetType ()) : value);
					}
				}
			}
		}

		/// <summary>
		/// One frame: Start of new behaviours, FixedUpdate, the physics step, WaitForFixedUpdate
		/// resumes, pointer messages, Update, other resumes and due invokes, destroys, then a
		/// requested scene load.
		/// </summary>
		public static void Frame (bool p_pointer, Vector3 p_at, bool p_held, KeyCode p_keyUp) {
			Input.s_pointer = p_pointer;
			Input.mousePosition = p_at;
			Input.s_wasHeld = Input.s_held;
			Input.s_held = p_held;
			Input.s_keyUp = p_keyUp;
			s_frame++;
			Time.time += Time.deltaTime;
			for (int i = 0; i < s_behaviours.Count; i++) {
				MonoBehaviour behaviour = s_behaviours[i];
				if (!behaviour.m_started && behaviour.gameObject.activeInHierarchy) {
					behaviour.m_started = true;
					Call (behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Live ()) {
				Call (behaviour, "FixedUpdate");
			}
			foreach (GameObject g in s_objects.Where (o => o.activeInHierarchy).ToArray ()) {
				Rigidbody2D body = g.GetComponent<Rigidbody2D> ();
				if (body != null) {
					body.Step ();
				}
			}
			Resume (true);
			Pointer ();
			foreach (MonoBehaviour behaviour in Live ()) {
				Call (behaviour, "Update");
			}
			Resume (false);
			foreach (Routine call in s_calls.ToArray ()) {
				if (IsDue (call.m_due) && s_calls.Remove (call)) {
					if (call.m_owner is MonoBehaviour) {
						Call (call.m_owner, call.m_method);
					} else {
						Send (call.m_owner.gameObject, call.m_method);
					}
				}
			}
			foreach (KeyValuePair<Object, float> doomed in s_doomed.ToArray ()) {
				if (IsDue (doomed.Value) && s_doomed.Remove (doomed)) {
					Kill (doomed.Key);
				}
			}
			if (s_levelToLoad != null) {
				string level = s_levelToLoad;
				s_levelToLoad = null;
				foreach (GameObject g in s_objects.ToArray ()) {
					if (g.transform.parent == null && !g.m_kept) {
						Kill (g);
					}
				}
				s_scenes[level] ();
			}
		}

		private static bool IsDue (float p_due) { return p_due <= Time.time + 0.001f; }

		private static MonoBehaviour[] Live () {
			return s_behaviours.Where (b => b.m_started && b.gameObject.activeInHierarchy).ToArray ();
		}

		/// <summary>
		/// Calls a method by name, private ones too, as Unity finds its messages.
		/// </summary>
		internal static void Call (Component p_target, string p_method) {
			MethodInfo method = p_target.GetType ().GetMethod (p_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null) {
				method.Invoke (p_target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		internal static void Send (GameObject p_target, string p_method) {
			foreach (MonoBehaviour behaviour in p_target.m_components.OfType<MonoBehaviour> ().ToArray ()) {
				Call (behaviour, p_method);
			}
		}

		internal static void Schedule (Component p_owner, string p_method, float p_seconds) {
			s_calls.Add (new Routine { m_owner = p_owner, m_method = p_method, m_due = Time.time + p_seconds });
		}

		/// <summary>
		/// Runs a coroutine to its next yield and notes what it waits for.
		/// </summary>
		internal static void Step (Routine p_routine) {
			p_routine.m_frame = s_frame;
			if (!p_routine.m_it.MoveNext ()) {
				s_routines.Remove (p_routine);
				return;
			}
			p_routine.m_wait = p_routine.m_it.Current;
			WaitForSeconds wait = p_routine.m_wait as WaitForSeconds;
			p_routine.m_due = Time.time + (wait == null ? 0 : wait.m_seconds);
		}

		private static void Resume (bool p_fixed) {
			foreach (Routine routine in s_routines.ToArray ()) {
				if (routine.m_frame == s_frame || !s_routines.Contains (routine)) {
					continue;
				}
				if (p_fixed == routine.m_wait is WaitForFixedUpdate && IsDue (routine.m_due)) {
					Step (routine);
				}
			}
		}

		/// <summary>
		/// The topmost collider under the pointer gets OnMouseEnter, OnMouseOver and OnMouseExit;
		/// the one pressed gets OnMouseUp. UI buttons get their enter, exit and click hooks.
		/// </summary>
		private static void Pointer () {
			GameObject over = null;
			UI.Button button = null;
			if (Input.s_pointer) {
				Collider2D hit = Physics2D.Hits (Input.mousePosition, Vector2.zero, 0, -1).FirstOrDefault ();
				over = hit == null ? null : hit.gameObject;
				button = s_objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<UI.Button> ())
					.Where (b => b != null && Covers (Box (b.transform, b.size), Input.mousePosition))
					.OrderBy (b => b.transform.position.z).FirstOrDefault ();
			}
			if (over != s_hover) {
				if (s_hover) {
					Send (s_hover, "OnMouseExit");
				}
				if (over != null) {
					Send (over, "OnMouseEnter");
				}
				s_hover = over;
			}
			if (over != null) {
				Send (over, "OnMouseOver");
			}
			if (button != s_hoverButton) {
				if (s_hoverButton && s_hoverButton.onPointerExit != null) {
					s_hoverButton.onPointerExit ();
				}
				if (button != null && button.onPointerEnter != null) {
					button.onPointerEnter ();
				}
				s_hoverButton = button;
			}
			if (Input.GetMouseButtonDown (0)) {
				s_pressed = over;
				s_pressedButton = button;
			}
			if (Input.GetMouseButtonUp (0)) {
				if (s_pressed) {
					Send (s_pressed, "OnMouseUp");
				}
				if (button != null && button == s_pressedButton && button.onClick != null) {
					button.onClick ();
				}
				s_pressed = null;
				s_pressedButton = null;
			}
		}

		/// <summary>
		/// The world box of a size at a transform, scaled by its lossy scale.
		/// </summary>
		internal static Bounds Box (Transform p_transform, Vector2 p_size) {
			return new Bounds (p_transform.position, Vector3.Scale (p_size, p_transform.lossyScale));
		}

		internal static bool Covers (Bounds p_box, Vector2 p_point) {
			return Math.Abs (p_point.x - p_box.center.x) <= p_box.extents.x && Math.Abs (p_point.y - p_box.center.y) <= p_box.extents.y;
		}

		private static void Kill (Object p_object) {
			if (p_object.m_destroyed) {
				return;
			}
			p_object.m_destroyed = true;
			GameObject g = p_object as GameObject;
			if (g != null) {
				foreach (Transform child in g.transform.m_children.ToArray ()) {
					Kill (child.gameObject);
				}
				foreach (Component component in g.m_components.ToArray ()) {
					Kill (component);
				}
				s_objects.Remove (g);
				if (g.transform.parent != null) {
					g.transform.parent.m_children.Remove (g.transform);
				}
			} else {
				Component component = (Component)p_object;
				component.gameObject.m_components.Remove (component);
				s_behaviours.Remove (component as MonoBehaviour);
				s_routines.RemoveAll (r => r.m_owner == component);
				s_calls.RemoveAll (r => r.m_owner == component);
			}
		}
	}
}

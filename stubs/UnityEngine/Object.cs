// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): only the members the scripts and the host call. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object {
		internal bool m_destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// True while the object exists: `if (t.GetComponent&lt;Renderer&gt;())`.
		/// </summary>
		public static implicit operator bool (Object p_object) { return p_object != null && !p_object.m_destroyed; }

		/// <summary>
		/// Every original the scripts copy is a prefab: the copy is built fresh by the prefab's
		/// builder and enters the current scene.
		/// </summary>
		public static Object Instantiate (Object p_original) {
			GameObject prefab = (GameObject)p_original;
			GameObject copy = new GameObject (prefab.name);
			prefab.m_build (copy);
			return copy;
		}

		public static Object Instantiate (Object p_original, Vector3 p_position, Quaternion p_rotation) {
			GameObject copy = (GameObject)Instantiate (p_original);
			copy.transform.position = p_position;
			return copy;
		}

		public static void Destroy (Object p_object) { Destroy (p_object, 0); }
		public static void Destroy (Object p_object, float p_seconds) { Engine.s_doomed.Add (new KeyValuePair<Object, float> (p_object, Time.time + p_seconds)); }

		/// <summary>
		/// Keeps the object's root and its children through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object p_object) {
			GameObject g = p_object as GameObject ?? ((Component)p_object).gameObject;
			g.m_kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;
		internal bool m_active = true;
		internal bool m_kept;
		internal Action<GameObject> m_build;
		internal List<Component> m_components = new List<Component> ();

		public Transform transform { get; private set; }

		public GameObject () : this ("New Game Object") { }

		/// <summary>
		/// A new object enters the current scene.
		/// </summary>
		public GameObject (string p_name) {
			name = p_name;
			transform = AddComponent<Transform> ();
			Engine.s_objects.Add (this);
		}

		/// <summary>
		/// A prefab for the host: kept out of the scene; Instantiate runs p_build on each fresh copy.
		/// </summary>
		public GameObject (string p_name, Action<GameObject> p_build) {
			name = p_name;
			m_build = p_build;
		}

		public bool activeInHierarchy {
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool p_value) { m_active = p_value; }

		/// <summary>
		/// Behaviours get Awake as they are added.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			m_components.Add (component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null) {
				Engine.s_behaviours.Add (behaviour);
				Engine.Call (behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component component in m_components) {
				if (component is T) {
					return (T)(object)component;
				}
			}
			return default (T);
		}

		public static GameObject FindWithTag (string p_tag) {
			return Engine.s_objects.Find (g => g.tag == p_tag && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	/// <summary>
	/// Rotation is about z alone; a child's world position is its parent's plus its local position.
	/// </summary>
	public class Transform : Component, IEnumerable {
		private Transform m_parent;
		internal List<Transform> m_children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 world = position;
				if (m_parent != null) {
					m_parent.m_children.Remove (this);
				}
				m_parent = value;
				if (m_parent != null) {
					m_parent.m_children.Add (this);
				}
				position = world;
			}
		}

		public Vector3 position {
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public Vector3 lossyScale {
			get { return m_parent == null ? localScale : Vector3.Scale (localScale, m_parent.lossyScale); }
		}

		private float Radians { get { return eulerAngles.z * (float)Math.PI / 180f; } }

		public Vector3 up { get { return new Vector3 (-(float)Math.Sin (Radians), (float)Math.Cos (Radians), 0); } }

		public void Rotate (Vector3 p_eulers) { eulerAngles = eulerAngles + p_eulers; }

		/// <summary>
		/// Moves along the object's own rotated axes.
		/// </summary>
		public void Translate (Vector3 p_translation) {
			float c = (float)Math.Cos (Radians);
			float s = (float)Math.Sin (Radians);
			position = position + new Vector3 (p_translation.x * c - p_translation.y * s, p_translation.x * s + p_translation.y * c, p_translation.z);
		}

		/// <summary>
		/// Finds inactive children too.
		/// </summary>
		public Transform FindChild (string p_name) { return m_children.Find (t => t.name == p_name); }

		public Transform GetChild (int p_index) { return m_children[p_index]; }
		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// Reads GetChild(i) live, so children added during the walk are visited too.
		/// </summary>
		public IEnumerator GetEnumerator () {
			for (int i = 0; i < childCount; i++) {
				yield return GetChild (i);
			}
		}
	}

	/// <summary>
	/// Lifecycle and pointer methods are found by name, private ones too (see Engine.Call).
	/// </summary>
	public class MonoBehaviour : Component {
		internal bool m_started;

		public void StartCoroutine (IEnumerator p_routine) {
			Engine.Routine routine = new Engine.Routine { m_owner = this, m_it = p_routine };
			Engine.s_routines.Add (routine);
			Engine.Step (routine);
		}

		public void StopAllCoroutines () { Engine.s_routines.RemoveAll (r => r.m_owner == this); }

		public void Invoke (string p_method, float p_seconds) { Engine.Schedule (this, p_method, p_seconds); }
	}

	public class WaitForSeconds {
		internal float m_seconds;
		public WaitForSeconds (float p_seconds) { m_seconds = p_seconds; }
	}

	public class WaitForFixedUpdate { }

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}

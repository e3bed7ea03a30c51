// Stand-in for the rest of the Unity engine the scripts and the host call: renderers (placeholder
// art: a sprite is a coloured box of a size), camera, input fed by the host, Resources, scene
// loading, PlayerPrefs kept in a file, Debug, sound printed as the speaker's stand-in, clip events
// of Animation and Animator, and a plain UI button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public abstract class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;

		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		public Vector2 size = Vector2.one;

		public override Bounds bounds { get { return Engine.Box (transform, size); } }
	}

	public class LineRenderer : Renderer {
		private Dictionary<int, Vector3> m_positions = new Dictionary<int, Vector3> ();

		public void SetPosition (int p_index, Vector3 p_position) { m_positions[p_index] = p_position; }
	}

	/// <summary>
	/// Screen units are world units.
	/// </summary>
	public class Camera : Component {
		public static Camera main {
			get {
				GameObject g = GameObject.FindWithTag ("MainCamera");
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p_position) { return p_position; }
	}

	public enum KeyCode { None, Escape }

	/// <summary>
	/// Mouse button 0 and key releases, fed by the host through Engine.Frame.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		internal static bool s_pointer;
		internal static bool s_held;
		internal static bool s_wasHeld;
		internal static KeyCode s_keyUp;

		public static bool GetMouseButtonDown (int p_button) { return s_held && !s_wasHeld; }
		public static bool GetMouseButton (int p_button) { return s_held; }
		public static bool GetMouseButtonUp (int p_button) { return !s_held && s_wasHeld; }
		public static bool GetKeyUp (KeyCode p_key) { return s_keyUp == p_key; }
	}

	/// <summary>
	/// Holds the prefabs the host registered by path.
	/// </summary>
	public static class Resources {
		public static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject> ();

		public static Object Load (string p_path) { return s_prefabs.GetValueOrDefault (p_path); }
	}

	public static class Application {
		/// <summary>
		/// Loads at the end of the frame, a scene the host registered in Engine.s_scenes.
		/// </summary>
		public static void LoadLevel (string p_name) { Engine.s_levelToLoad = p_name; }
	}

	/// <summary>
	/// Integers kept as "key=value" lines in s_file, read when first asked.
	/// </summary>
	public static class PlayerPrefs {
		public static string s_file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static Dictionary<string, int> s_values;

		private static Dictionary<string, int> Values {
			get {
				if (s_values == null) {
					s_values = !File.Exists (s_file) ? new Dictionary<string, int> ()
						: File.ReadAllLines (s_file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1]));
				}
				return s_values;
			}
		}

		public static int GetInt (string p_key, int p_default) { return Values.GetValueOrDefault (p_key, p_default); }
		public static void SetInt (string p_key, int p_value) { Values[p_key] = p_value; }
		public static void Save () { File.WriteAllLines (s_file, Values.Select (p => p.Key + "=" + p.Value)); }
	}

	public static class Debug {
		public static void Log (object p_message) { Console.WriteLine (p_message); }
	}

	public class AudioClip : Object { }

	/// <summary>
	/// The speaker's stand-in: prints what it plays and its stops.
	/// </summary>
	public class AudioSource : Component {
		public void PlayOneShot (AudioClip p_clip) { Console.WriteLine ("sound: " + p_clip.name); }
		public void Stop () { Console.WriteLine ("sound: " + name + " stops"); }
	}

	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	/// <summary>
	/// Only the clip's events: each calls the object's methods by name after its time.
	/// </summary>
	public class AnimationClip : Object {
		internal List<AnimationEvent> m_events = new List<AnimationEvent> ();

		public void AddEvent (AnimationEvent p_event) { m_events.Add (p_event); }

		internal void Play (Component p_owner) {
			Engine.s_calls.RemoveAll (c => c.m_owner == p_owner);
			foreach (AnimationEvent e in m_events) {
				Engine.Schedule (p_owner, e.functionName, e.time);
			}
		}
	}

	public class Animation : Component {
		public AnimationClip clip = new AnimationClip ();

		public void Play () { clip.Play (this); }
		public void Stop () { Engine.s_calls.RemoveAll (c => c.m_owner == this); }
	}

	/// <summary>
	/// Setting a bool true plays the clip the host gave that bool.
	/// </summary>
	public class Animator : Component {
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();

		public void SetBool (string p_name, bool p_value) {
			if (p_value && clips.ContainsKey (p_name)) {
				clips[p_name].Play (this);
			}
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// A plain button for the host to wire the scripts' button methods to, as the editor wires
	/// Button and EventTrigger: a box of a size at its position.
	/// </summary>
	public class Button : Component {
		public Vector2 size = Vector2.one;
		public Action onClick;
		public Action onPointerEnter;
		public Action onPointerExit;
	}
}

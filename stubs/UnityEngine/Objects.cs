// Stand-in for the Unity engine: objects, components, the hierarchy, cloning and the assets (placeholders by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool dead;
		internal object Copy () => MemberwiseClone ();
		// A destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		/// <summary>
		/// Only a GameObject can be copied here. Unity also accepts a component, copies its
		/// GameObject and returns the copy's matching component.
		/// </summary>
		public static Object Instantiate (Object original) => Instantiate (original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) => ((GameObject)original).Clone (position, rotation);
		/// <summary>
		/// Only a GameObject is accepted here, and a component throws InvalidCastException, where
		/// Unity would remove just that component.
		/// </summary>
		public static void Destroy (Object obj) => Engine.doomed.Add ((GameObject)obj);
		/// <summary>
		/// A component throws InvalidCastException here, where Unity keeps the component's
		/// GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) => ((GameObject)target).keep = true;
	}

	public class Texture : Object { public Texture (string name) { this.name = name; } }
	public class AudioClip : Object { public AudioClip (string name) { this.name = name; } }
	public class GUIStyle { }
	public enum ScaleMode { ScaleToFit }

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		internal Vector2 offset;
		public Material (string name) { this.name = name; }
		/// <summary>
		/// The property name is ignored and a single offset is kept, where Unity keeps an offset
		/// for each texture property.
		/// </summary>
		public void SetTextureOffset (string property, Vector2 value) => offset = value;
		// Tiling only matters to a renderer, which this stand-in has not.
		public void SetTextureScale (string property, Vector2 value) { }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		internal bool keep, asset;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public Renderer renderer => GetComponent<Renderer> ();
		public Collider collider => GetComponent<Collider> ();
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();
		public AudioSource audio => GetComponent<AudioSource> ();
		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();
		public Component GetComponent (string type) => components.FirstOrDefault (c => c.GetType ().Name == type);
		internal bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		internal bool isAsset => transform.root.gameObject.asset;

		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			if (!isAsset && activeInHierarchy)
				Engine.Send (c, "Awake");
			return c;
		}

		public void SetActiveRecursively (bool state) {
			active = state;
			foreach (var child in transform.children)
				child.gameObject.SetActiveRecursively (state);
		}

		// Copies the whole hierarchy, then points every reference into it at the copy's own part.
		internal GameObject Clone (Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object> ();
			var copy = Copy (this, null, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			var scripts = map.Values.OfType<MonoBehaviour> ().ToList ();
			foreach (var script in scripts)
				for (var type = script.GetType (); type != typeof (MonoBehaviour); type = type.BaseType)
					foreach (var field in type.GetFields (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						var value = field.GetValue (script);
						if (value is Array array) {
							array = (Array)array.Clone ();
							for (int i = 0; i < array.Length; i++)
								if (array.GetValue (i) is object item && map.TryGetValue (item, out var mapped))
									array.SetValue (mapped, i);
							field.SetValue (script, array);
						} else if (value != null && map.TryGetValue (value, out var part))
							field.SetValue (script, part);
					}
			foreach (var script in scripts)
				if (script.gameObject.activeInHierarchy)
					Engine.Send (script, "Awake");
			return copy;
		}

		static GameObject Copy (GameObject from, Transform parent, Dictionary<object, object> map) {
			var go = new GameObject (from.name) { tag = from.tag, active = from.active };
			map[from] = go;
			map[from.transform] = go.transform;
			go.transform.Attach (parent);
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localRotation = from.transform.localRotation;
			go.transform.localScale = from.transform.localScale;
			foreach (var c in from.components.Skip (1)) {
				var k = (Component)c.Copy ();
				k.gameObject = go;
				if (k is Renderer r)
					r.materials = r.materials.Select (m => (Material)m.Copy ()).ToArray ();
				go.components.Add (k);
				map[c] = k;
			}
			foreach (var child in from.transform.children)
				Copy (child.gameObject, go.transform, map);
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.audio;
		public string tag => gameObject.tag;
		public Component GetComponent (string type) => gameObject.GetComponent (type);
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) => Engine.Resume (this, routine);
	}

	public class Transform : Component {
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		Transform up;
		internal readonly List<Transform> children = new List<Transform> ();

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get => up;
			set {
				var (p, r) = (position, rotation);
				Attach (value);
				position = p;
				rotation = r;
			}
		}
		internal void Attach (Transform parent) {
			up?.children.Remove (this);
			up = parent;
			parent?.children.Add (this);
		}
		internal Transform root => up is null ? this : up.root;
		Vector3 lossyScale => up is null ? localScale : Vector3.Scale (up.lossyScale, localScale);
		internal Vector3 size (Vector3 box) => Vector3.Scale (box, lossyScale);

		public Vector3 position {
			get => up is null ? localPosition : up.position + up.rotation * Vector3.Scale (up.lossyScale, localPosition);
			set {
				if (up is null)
					localPosition = value;
				else {
					var s = up.lossyScale;
					var p = up.rotation.inverse * (value - up.position);
					localPosition = new Vector3 (p.x / s.x, p.y / s.y, p.z / s.z);
				}
			}
		}
		public Quaternion rotation {
			get => up is null ? localRotation : up.rotation * localRotation;
			set => localRotation = up is null ? value : up.rotation.inverse * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;
		/// <summary>
		/// A null relativeTo throws here, where Unity then moves along the world axes.
		/// </summary>
		public void Translate (float x, float y, float z, Transform relativeTo) => position += relativeTo.rotation * new Vector3 (x, y, z);
		public void Rotate (Vector3 eulerAngles) => localRotation *= Quaternion.Euler (eulerAngles);
		public void LookAt (Transform target) => rotation = Quaternion.LookRotation (target.position - position, Vector3.up);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] materials = { new Material ("default") };
		/// <summary>
		/// Here the first material itself is returned and set. Unity's getter first makes a copy
		/// for this renderer when the material is shared.
		/// </summary>
		public Material material { get => materials[0]; set => materials[0] = value; }
	}

	public class TrailRenderer : Renderer { }
	public class TextMesh : Component { public string text; }

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) => Engine.Print ("sound " + clip?.name);
	}
}

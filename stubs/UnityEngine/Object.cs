// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		static int __nextId;
		readonly int _id = ++__nextId;
		/// <summary>
		/// Destroy only sets this flag, at once, on the object passed. Unity destroys at the end of
		/// the frame, calls OnDisable and OnDestroy, and destroying a game object also destroys its
		/// components and children; none of this happens here.
		/// </summary>
		internal bool destroyed;
		string _name;

		public virtual string name { get => _name; set => _name = value; }
		public int GetInstanceID() => _id;

		/// <summary>A destroyed or missing object is false.</summary>
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>Marks an object, such as a texture, destroyed; it is false from then on.</summary>
		public static void Destroy(Object o) { if (o is not null) o.destroyed = true; }

		/// <summary>Clones a game object with its children and components under parent.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			GameObject clone = Clone((original as GameObject) ?? ((Component)(object)original).gameObject, parent);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if (clone.activeInHierarchy) Engine.Activate(clone, true);
			return original is GameObject ? (T)(object)clone : (T)(object)clone.GetComponent(original.GetType());
		}

		static GameObject Clone(GameObject source, Transform parent) {
			var clone = new GameObject(source.name + "(Clone)") { layer = source.layer, _active = source.activeSelf };
			clone.transform.SetParent(parent);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => c is not Transform)) {
				// MemberwiseClone copies fields shallowly, so a copied component still refers to
				// objects of the source hierarchy. Unity's Instantiate remaps references inside
				// the cloned hierarchy to the clone's own objects.
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				if (copy is MonoBehaviour mb) mb.started = false;
				clone.components.Add(copy);
			}
			foreach (var child in source.transform.children) Clone(child.gameObject, clone.transform);
			return clone;
		}

		public override string ToString() => this ? name + " (UnityEngine." + GetType().Name + ")" : "null";
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool _active = true;
		public int layer;
		public Transform transform { get; }
		public SceneManagement.Scene scene { get; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene = SceneManagement.SceneManager.GetActiveScene();
			Engine.objects.Add(this);
		}

		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) Engine.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			// Unity calls Awake on the new component before OnEnable; this method calls no Awake.
			if (!Engine.building && activeInHierarchy && c is Behaviour b) Engine.Call(b, "OnEnable");
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
			return default;
		}
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>Skips inactive objects unless includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			void Walk(GameObject go) {
				if (!includeInactive && !go.activeInHierarchy) return;
				found.AddRange(go.components.OfType<T>());
				foreach (var child in go.transform.children) Walk(child.gameObject);
			}
			Walk(this);
			return found.ToArray();
		}

		/// <summary>Finds an active object by name in the loaded scene.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		/// <summary>Calls the method of that name on every component that has it, as a click or an animation event does.</summary>
		public bool SendMessage(string methodName, object value = null) {
			bool sent = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
				sent |= Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
			return sent;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get => _enabled;
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Runs the routine to its first yield now; the rest resumes in later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			Engine.Resume(c);
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null) routine.done = true;
		}
	}

	public class Transform : Component {
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => _parent; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// Keeps the local position, rotation and scale, so the world pose changes. Unity's
		/// SetParent(Transform) and its parent setter keep the world position instead.
		/// </summary>
		public void SetParent(Transform p) {
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
		}

		public Vector3 position {
			get => TransformPoint(Vector3.zero);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = (_parent == null ? p : _parent.InverseTransformPoint(p)) - localPosition;
			local = Quaternion.Inverse(localRotation) * local;
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}
	}
}

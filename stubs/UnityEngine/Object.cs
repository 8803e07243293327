/*
 * Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
 * MonoBehaviour and Transform, with the engine's rules the game's scripts rely on (a destroyed
 * object equals null, Instantiate copies a hierarchy and points its inner references at the copy,
 * AddComponent fills serializable fields as the engine's serializer does). It draws nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj) {
			if (!(obj is null) && !Engine.pendingDestroy.Contains(obj))
				Engine.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			var go = target is Component c ? c.gameObject : target as GameObject;
			// A child's whole hierarchy is kept here by marking its root; Unity accepts only root
			// objects or components on them, and for a child it logs a warning and keeps nothing.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		/// <summary>
		/// Only components are searched, so asking for typeof(GameObject) finds nothing in this
		/// stub, while Unity's search returns GameObjects as well.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type, bool includeInactive) =>
			Engine.objects.Where(g => includeInactive ? !g.isAsset : g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type, false).FirstOrDefault();

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static Object Instantiate(Object original) {
			switch (original) {
				case GameObject go: return (GameObject)Engine.clone(go)[go];
				case Component c: return (Component)Engine.clone(c.gameObject)[c];
				case Mesh mesh: return new Mesh(mesh);
				case Material material: return new Material(material);
				default: return (Object)original.MemberwiseClone();
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		[SerializeField] internal bool m_IsActive = true;
		internal bool isAsset, keepOnLoad;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag set on an object is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name, params Type[] componentTypes) {
			this.name = name;
			isAsset = Engine.buildingAssets;
			Engine.objects.Add(this);
			var transformType = componentTypes.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
			transform = (Transform)Activator.CreateInstance(transformType, true);
			transform.gameObject = this;
			components.Add(transform);
			foreach (var type in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(type);
		}

		public Transform transform { get; }

		public GameObject gameObject => this;

		public bool activeSelf => m_IsActive;

		public bool activeInHierarchy => m_IsActive && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (m_IsActive == value)
				return;
			bool wasActive = activeInHierarchy;
			m_IsActive = value;
			Engine.activationChanged(this, wasActive);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			collect(this, found, includeInactive);
			return found.ToArray();
		}

		static void collect<T>(GameObject go, List<T> found, bool includeInactive) {
			if (!includeInactive && !go.activeInHierarchy)
				return;
			found.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.children)
				collect(child.gameObject, found, includeInactive);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			var component = (Component)Activator.CreateInstance(type, true);
			Serializer.fill(component, 0);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy && !Engine.loading)
				Engine.awake(component);
			return component;
		}

		/// <summary>Finds an active object by name, or by a path of names such as "a/b".</summary>
		public static GameObject Find(string path) =>
			Engine.objects.FirstOrDefault(g => g.activeInHierarchy && ("/" + g.transform.path).EndsWith("/" + path.TrimStart('/')));
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;

		public bool enabled {
			get => m_Enabled;
			set {
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.enabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName) {
			var coroutine = StartCoroutine((IEnumerator)Engine.method(GetType(), methodName).Invoke(this, null));
			coroutine.methodName = methodName;
			return coroutine;
		}

		public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);

		public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1));

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));

		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);

		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}

	public enum Space { World, Self }

	public class Transform : Component {
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

		public Transform parent { get => m_Parent; set => SetParent(value, true); }

		public Transform root => m_Parent == null ? this : m_Parent.root;

		internal string path => m_Parent == null ? name : m_Parent.path + "/" + name;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPosition = position, worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			m_Parent?.children.Remove(this);
			m_Parent = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				localScale = newParent == null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
			}
			Engine.activationChanged(gameObject, wasActive);
		}

		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 position {
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 up => rotation * Vector3.up;

		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point) => Vector3.Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.World ? translation : rotation * translation;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => rotateBy(Quaternion.Euler(eulers), relativeTo);

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => rotateBy(Quaternion.AngleAxis(angle, axis), relativeTo);

		void rotateBy(Quaternion turn, Space relativeTo) {
			if (relativeTo == Space.Self)
				m_LocalRotation = m_LocalRotation * turn;
			else
				rotation = turn * rotation;
		}

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);

		/// <summary>Finds a child, active or not, by name or by a path of names such as "a/b".</summary>
		public Transform Find(string path) {
			Transform found = this;
			foreach (var part in path.Split('/')) {
				found = found.children.FirstOrDefault(c => c.name == part);
				if (found == null)
					return null;
			}
			return found;
		}
	}

	/// <summary>
	/// Empty in this stub, so it behaves as a plain Transform; Unity's RectTransform adds anchors,
	/// a pivot and a size.
	/// </summary>
	public class RectTransform : Transform {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		/// <summary>
		/// The limits are dropped here; Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) {
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;

		public RequireComponent(Type requiredComponent) {
			type = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}

namespace UnityEngine.Serialization {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAs : Attribute {
		/// <summary>
		/// The old name is dropped here; Unity's attribute keeps it and exposes it as oldName.
		/// </summary>
		public FormerlySerializedAs(string oldName) {
		}
	}
}

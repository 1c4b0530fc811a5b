// Plain stand-in for the Unity engine, written here from what the game's scripts call:
// the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		public static Object Instantiate(Object original) => Host.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, position, rotation);

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) => Host.QueueDestroy(obj);

		/// <summary>Keeps the object (its root GameObject) across Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject owner = target as GameObject ?? (target as Component)?.gameObject;
			if (owner is not null) owner.transform.root.gameObject.keepOnLoad = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// A destroyed object does not equal null through Equals here, only through ==. In Unity,
		/// Equals treats a destroyed object as null too.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, isAsset, keepOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.Register(this);
		}

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			if (value) Host.Activated(this);
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
				if (type.IsInstanceOfType(component)) return component;
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Unity 4's AddComponent by class name (an engine type or a script).</summary>
		public Component AddComponent(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type type in assembly.GetExportedTypes())
					if (type.Name == className && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
			throw new ArgumentException("No component class named " + className);
		}

		public Component AddComponent(Type componentType)
		{
			// Only a TextMesh brings a companion component in this stub. Unity also adds the
			// components named by a script's RequireComponent attributes.
			var component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			// A TextMesh is drawn by a MeshRenderer, which Unity adds along with it.
			if (component is TextMesh && renderer is null) Attach(new MeshRenderer());
			Host.ComponentAdded(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		/// <summary>The first active scene object of that name (not assets, not inactive objects).</summary>
		public static GameObject Find(string name) => Host.Find(name);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public Renderer renderer => owner?.renderer;
		public Collider collider => owner?.collider;
		public Camera camera => owner?.camera;
		public AudioSource audio => owner?.audio;
		public string tag { get => owner.tag; set => owner.tag = value; }

		public override string name { get => owner?.name; set => owner.name = value; }

		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain flag in this stub, so changing it sends no OnEnable or OnDisable, unlike
		/// Unity, which calls them.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] Dictionary<string, Action> messages;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

		public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Host.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Host.CancelInvokes(this, methodName);

		public static void print(object message) => Debug.Log(message);

		/// <summary>
		/// Calls the script's parameterless method of that name (any access level), if it has one,
		/// as Unity sends its messages; an exception is printed and the caller goes on.
		/// </summary>
		internal bool Send(string message)
		{
			messages ??= new Dictionary<string, Action>();
			if (!messages.TryGetValue(message, out Action action))
				messages[message] = action = FindMessage(message);
			if (action is null) return false;
			try { action(); }
			catch (Exception e) { Host.LogException(e); }
			return true;
		}

		Action FindMessage(string message)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = GetType(); type != typeof(MonoBehaviour) && type is not null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
				if (method is null) continue;
				if (method.ReturnType == typeof(void)) return (Action)method.CreateDelegate(typeof(Action), this);
				if (method.ReturnType == typeof(IEnumerator))
					return () => StartCoroutine((IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
				return () => method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			return null;
		}
	}

	/// <summary>Position, scale and rotation; a parent's scale and position carry over to its children (its rotation does not).</summary>
	public sealed class Transform : Component
	{
		Vector3 localPositionValue, localScaleValue = Vector3.one;
		Quaternion localRotationValue = Quaternion.identity;
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
		public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
		public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }

		public Vector3 lossyScale => parentValue is null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);

		public Vector3 position
		{
			get => parentValue is null ? localPositionValue : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPositionValue);
			set => localPositionValue = parentValue is null ? value : Divide(value - parentValue.position, parentValue.lossyScale);
		}

		public Quaternion rotation
		{
			get => parentValue is null ? localRotationValue : parentValue.rotation * localRotationValue;
			// The value is stored as the local rotation without taking out the parent's rotation,
			// unlike Unity. Under a rotated parent, reading rotation back gives a different value.
			set => localRotationValue = value;
		}

		/// <summary>Setting the parent keeps the world position and scale, as in Unity.</summary>
		public Transform parent
		{
			get => parentValue;
			set
			{
				// Unity's parent setter also keeps the world rotation. Here localRotation is left
				// unchanged, so a child's world rotation changes with the new parent's.
				Vector3 worldPosition = position, worldScale = lossyScale;
				SetParentKeepingLocal(value);
				position = worldPosition;
				localScaleValue = value is null ? worldScale : Divide(worldScale, value.lossyScale);
			}
		}

		internal void SetParentKeepingLocal(Transform value)
		{
			parentValue?.children.Remove(this);
			parentValue = value;
			value?.children.Add(this);
		}

		public Transform root => parentValue is null ? this : parentValue.root;

		public void Rotate(Vector3 eulerAngles) => localRotationValue = localRotationValue * Quaternion.Euler(eulerAngles);

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
	}
}

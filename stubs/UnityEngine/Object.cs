// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and its coroutines): only what the game's scripts and the host program call, doing that
// work for real in this process. EngineLoop (Engine.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.localPosition = position;
			t.localRotation = rotation;
			return copy;
		}

		/// <summary>
		/// Copies the object's whole GameObject with its children and components, placed at the root.
		/// Fields that point inside the copied tree point at the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			Copy(source, null, map).name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(pair.Key);
						Object target;
						f.SetValue(pair.Value, value is Object && map.TryGetValue((Object)value, out target) ? target : value);
					}
				}
				if (pair.Key is Behaviour)
					((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
			}
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.SetActive(source.activeSelf);
			Transform from = source.transform, to = go.transform;
			to.parent = parent;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[source] = go;
			map[from] = to;
			foreach (Component c in source.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.children)
				Copy(child.gameObject, to, map);
			return go;
		}

		/// <summary>
		/// Destroys the object at the end of the frame
		/// </summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>
		/// Destroys the object at the end of the frame in which t seconds have passed
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			EngineLoop.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			obj.Kill();
		}

		internal virtual void Kill()
		{
			destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			all.Add(this);
			components.Add(new Transform { gameObject = this });
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds what the type's [RequireComponent] names first, then the component, then calls its Awake;
		/// a base class that no script stands for is refused with null, as the engine does
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
			{
				Debug.LogError("AddComponent asking for invalid type " + type.Name);
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			c.Call("Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		/// <summary>
		/// Finds an active object by name
		/// </summary>
		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// Calls the method, private too, on each component that has it
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				c.Call(methodName, value == null ? new object[0] : new[] { value });
		}

		internal override void Kill()
		{
			if (destroyed)
				return;
			destroyed = true;
			all.Remove(this);
			transform.parent = null;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Kill();
			foreach (Component c in components)
				c.destroyed = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Calls a message method of this component, if it has one; an exception is logged, as the engine does
		/// </summary>
		internal void Call(string method, params object[] args)
		{
			MethodInfo m = EngineLoop.FindMessage(GetType(), method, args.Length);
			try
			{
				if (m != null)
					m.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class Transform : Component
	{
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (m_Parent != null)
					m_Parent.children.Remove(this);
				m_Parent = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// Finds a direct child by name, inactive ones too
		/// </summary>
		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}

		public Vector3 position
		{
			get { return m_Parent ? m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.localScale, localPosition) : localPosition; }
			set
			{
				if (!m_Parent)
				{
					localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
				localPosition = new Vector3(v.x / m_Parent.localScale.x, v.y / m_Parent.localScale.y, v.z / m_Parent.localScale.z);
			}
		}

		public Quaternion rotation
		{
			get { return m_Parent ? m_Parent.rotation * localRotation : localRotation; }
			set { localRotation = m_Parent ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Runs the enumerator at once up to its first yield; EngineLoop resumes it each frame
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Coroutine { owner = this, routine = routine };
			EngineLoop.routines.Add(r);
			r.Resume();
		}

		/// <summary>
		/// Stops this behaviour's coroutines; one that calls it runs on to its next yield
		/// </summary>
		public void StopAllCoroutines()
		{
			foreach (Coroutine r in EngineLoop.routines)
			{
				if (r.owner == this)
					r.stopped = true;
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool stopped;
		int frame;
		object waitFor;
		float until;

		internal bool ready
		{
			get
			{
				WWW www = waitFor as WWW;
				return EngineLoop.frame > frame && (www != null ? www.isDone : Time.time >= until);
			}
		}

		internal void Resume()
		{
			try
			{
				if (!routine.MoveNext())
				{
					stopped = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				stopped = true;
				return;
			}
			frame = EngineLoop.frame;
			waitFor = routine.Current;
			WaitForSeconds wait = waitFor as WaitForSeconds;
			until = wait != null ? Time.time + wait.seconds : 0f;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}

// Stand-in for the Unity engine's object model: objects, components, transforms and copies of
// hierarchies. A plain replacement that lets the project's scripts run; no renderer behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>A destroyed object reads as null, as in the engine.</summary>
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			return o == this || (other == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		internal object ShallowCopy()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Copies the whole hierarchy of a GameObject or component; references into the original
		/// hierarchy are pointed at the copies.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject;
			Component component = original as Component;
			if (component != null)
				source = component.gameObject;
			// Only GameObjects and components can be copied in this stub; Unity's Instantiate also
			// copies other objects, such as ScriptableObjects.
			if (source == null)
				throw new ArgumentException("Only GameObjects and components can be copied here");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Cloner.CopyHierarchy(source, null, map);
			Cloner.FixReferences(map);
			Engine.Woken(copy);
			return component != null ? map[component] : copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.persistent = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.Objects())
				if (go.live)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed)
							found.Add((T)(Object)c);
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T)
							return (T)(Object)c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool persistent;
		internal bool asset;
		internal readonly long order;
		Transform transform_;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			order = Engine.NextOrder();
			transform_ = new Transform();
			Attach(transform_);
			Engine.Register(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		void Attach(Component c)
		{
			c.gameObject_ = this;
			c.name = name;
			c.order = Engine.NextOrder();
			components.Add(c);
		}

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform_; t != null; t = t.parent)
					if (!t.gameObject.activeSelf_)
						return false;
				return true;
			}
		}

		/// <summary>Active, in the scene (not a prefab kept as an asset), not destroyed.</summary>
		internal bool live
		{
			get { return !destroyed && activeInHierarchy && !transform_.root.gameObject.asset; }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf_)
				return;
			bool before = live;
			activeSelf_ = value;
			if (!before && live)
				Engine.Woken(this);
			else if (before && !live)
				Engine.Disabled(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (live)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(transform_, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t)
				Collect(child, includeInactive, list);
		}

		/// <summary>
		/// The first active object in the scene with this name; a name with '/' is a path of parents
		/// down to the object, and a leading '/' starts at a root.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.Objects())
				if (go.live && OnPath(go.transform, path, path.Length - 1))
					return go;
			return null;
		}

		static bool OnPath(Transform t, string[] path, int i)
		{
			if (i < 0)
				return true;
			if (i == 0 && path[0].Length == 0)
				return t == null;
			return t != null && t.name == path[i] && OnPath(t.parent, path, i - 1);
		}

		internal void SendMessage(string method)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Engine.Call(c, method);
		}
	}

	public class Component : Object
	{
		internal GameObject gameObject_;
		internal long order;
		internal bool awake;
		internal bool started;

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_.transform; } }

		public override string name
		{
			get { return gameObject_ != null ? gameObject_.name : base.name; }
			set
			{
				if (gameObject_ != null)
					gameObject_.name = value;
				base.name = value;
			}
		}

		public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject_.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject_.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject_.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject_.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value)
					return;
				enabled_ = value;
				if (awake && gameObject.live)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal bool done;
	}

	public class Transform : Component, IEnumerable
	{
		Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parent_; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			Quaternion rot = rotation;
			if (parent_ != null)
				parent_.children.Remove(this);
			parent_ = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				localRotation = p != null ? Quaternion.Inverse(p.rotation) * rot : rot;
			}
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parent_ != null)
					t = t.parent_;
				return t;
			}
		}

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>A child by name, or a path of names split by '/'; inactive children count.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.name == part)
					{
						found = c;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Vector3 lossyScale
		{
			get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
			set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent_ == null ? q : parent_.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parent_ == null ? p : parent_.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRotation) * (q - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}
	}

	/// <summary>
	/// Copies a hierarchy for Instantiate: components are copied field by field, and lists, arrays,
	/// serializable classes and delegates that point into the original point into the copy.
	/// </summary>
	static class Cloner
	{
		internal static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name; Unity adds " (Clone)" to the name of an
			// instantiated object.
			GameObject copy = new GameObject(source.name);
			copy.activeSelf_ = source.activeSelf_;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			if (parent != null)
				ct.SetParent(parent, false);
			ct.localPosition = st.localPosition;
			ct.localScale = st.localScale;
			ct.localRotation = st.localRotation;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				// MemberwiseClone copies every field, public or private, whereas Unity's
				// Instantiate copies only serialized fields.
				Component cc = (Component)c.ShallowCopy();
				cc.gameObject_ = copy;
				cc.order = Engine.NextOrder();
				cc.awake = false;
				cc.started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children)
				if (!child.destroyed)
					CopyHierarchy(child.gameObject, ct, map);
			return copy;
		}

		internal static void FixReferences(Dictionary<Object, Object> map)
		{
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
			{
				if (!(pair.Value is Component) || pair.Value is Transform)
					continue;
				for (Type t = pair.Value.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				{
					if (t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly && t != typeof(MonoBehaviour))
						continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Value), map, 0));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || depth > 6)
				return v;
			Object uo = v as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : v;
			}
			Type type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType)
				return v;
			Delegate d = v as Delegate;
			if (d != null)
			{
				Object target = d.Target as Object;
				Object mapped;
				if (target != null && map.TryGetValue(target, out mapped))
					return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
				return v;
			}
			Array array = v as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(Remap(item, map, depth + 1));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is AnimationCurve))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Remap(f.GetValue(copy), map, depth + 1));
				return copy;
			}
			return v;
		}
	}
}

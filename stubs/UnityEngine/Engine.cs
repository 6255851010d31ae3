// Stand-in for the Unity engine's player loop: lifecycle messages, frames at a fixed 60 per
// second, coroutines, end-of-frame destruction and scene loads. A plain replacement; the host in
// host/ feeds it input and asks it for frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Object> destroyQueue = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static long counter;

		/// <summary>While a scene is built, nothing wakes; the load wakes it all in creation order.</summary>
		internal static bool building;
		internal static bool quit;
		internal static string pendingScene;
		internal static AsyncOperation pendingAsync;

		/// <summary>Where output lines go: Debug.Log text, sounds, scene loads.</summary>
		internal static void Print(string line)
		{
			Console.Out.WriteLine(line);
		}

		internal static long NextOrder() { return ++counter; }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> Objects()
		{
			objects.RemoveAll(o => o.destroyed);
			return new List<GameObject>(objects);
		}

		/// <summary>Destroys every object, persistent ones too, and rewinds time and input.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in Objects())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			quit = false;
			building = false;
			pendingScene = null;
			pendingAsync = null;
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message method if the component has one; an exception is logged, as the engine does.</summary>
		internal static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Wake(Component c)
		{
			if (building || c.awake || c.destroyed || !c.gameObject.live)
				return;
			c.awake = true;
			if (c is MonoBehaviour)
			{
				Call(c, "Awake");
				if (((Behaviour)c).enabled && c.gameObject.live)
					Call(c, "OnEnable");
			}
		}

		/// <summary>Wakes every sleeping component under an object that has become live.</summary>
		internal static void Woken(GameObject root)
		{
			if (building)
				return;
			List<Component> list = new List<Component>();
			CollectComponents(root.transform, list);
			list.Sort((a, b) => a.order.CompareTo(b.order));
			foreach (Component c in list)
			{
				if (!c.awake)
					Wake(c);
				else if (c is MonoBehaviour && ((Behaviour)c).enabled && c.gameObject.live)
					Call(c, "OnEnable");
			}
		}

		internal static void Disabled(GameObject root)
		{
			List<Component> list = new List<Component>();
			CollectComponents(root.transform, list);
			foreach (Component c in list)
				if (c.awake && c is MonoBehaviour && ((Behaviour)c).enabled)
					Call(c, "OnDisable");
		}

		static void CollectComponents(Transform t, List<Component> list)
		{
			foreach (Component c in t.gameObject.components)
				if (!c.destroyed)
					list.Add(c);
			foreach (Transform child in t.children)
				CollectComponents(child, list);
		}

		static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in Objects())
				if (go.live)
					foreach (Component c in go.components)
						if (!c.destroyed && c is MonoBehaviour)
							list.Add(c);
			// Start and Update reach components in the order they were created. Unity sets no
			// order between scripts unless a script execution order is configured.
			list.Sort((a, b) => a.order.CompareTo(b.order));
			return list;
		}

		/// <summary>
		/// One frame: Start for components that have not started, Update, coroutines, then the
		/// end of the frame (destruction and a pending scene load).
		/// </summary>
		internal static void Frame()
		{
			Time.Advance();
			bool any = true;
			while (any)
			{
				any = false;
				foreach (Component c in LiveComponents())
				{
					if (!c.started && c.awake && ((Behaviour)c).enabled && c.gameObject.live && !c.destroyed)
					{
						c.started = true;
						any = true;
						Call(c, "Start");
					}
				}
			}
			foreach (Component c in LiveComponents())
				if (c.started && ((Behaviour)c).enabled && c.gameObject.live && !c.destroyed)
					Call(c, "Update");
			StepCoroutines();
			EndOfFrame();
		}

		internal static void EndOfFrame()
		{
			FlushDestroy();
			if (pendingAsync != null && pendingAsync.allowSceneActivation)
			{
				AsyncOperation op = pendingAsync;
				pendingAsync = null;
				LoadNow(op.scene);
				op.done = true;
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadNow(scene);
			}
		}

		/// <summary>Unloads all but persistent objects, builds the scene and wakes it.</summary>
		internal static void LoadNow(string scene)
		{
			Action build;
			if (!SceneManager.scenes.TryGetValue(scene, out build))
			{
				Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in Objects())
				if (go.transform.parent == null && !go.persistent)
					QueueDestroy(go);
			FlushDestroy();
			Print("scene: " + scene);
			SceneManager.current = scene;
			long first = counter;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			List<Component> list = new List<Component>();
			foreach (GameObject go in Objects())
				if (go.order > first)
					foreach (Component c in go.components)
						list.Add(c);
			list.Sort((a, b) => a.order.CompareTo(b.order));
			foreach (Component c in list)
				Wake(c);
			FlushDestroy();
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		static void FlushDestroy()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform)
				DestroyNow(comp.gameObject);
			else if (comp != null)
			{
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			// Only OnDestroy is called here, even for an enabled behaviour on a live object. In
			// that case Unity calls OnDisable before OnDestroy.
			if (c.awake && c is MonoBehaviour)
				Call(c, "OnDestroy");
			c.destroyed = true;
			coroutines.RemoveAll(r => r.owner == c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			Step(co);
			if (!co.done)
				coroutines.Add(co);
			return co;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.live)
				{
					coroutines.Remove(co);
					continue;
				}
				if (!Ready(co.waitingFor))
					continue;
				Step(co);
				if (co.done)
					coroutines.Remove(co);
			}
		}

		static bool Ready(object wait)
		{
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			if (wait is WaitForSeconds)
				return Time.time >= ((WaitForSeconds)wait).until;
			return true;
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					co.stack.Push((IEnumerator)current);
					continue;
				}
				co.waitingFor = current;
				return;
			}
			co.done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float until;

		/// <summary>
		/// The wait ends at a time fixed when the object is built, not when it is yielded, unlike
		/// Unity, which starts counting at the yield. For example, new WaitForSeconds(1) made at
		/// time 2 and yielded at 2.5 resumes at 3 here. A reused instance does not wait again.
		/// </summary>
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}
}

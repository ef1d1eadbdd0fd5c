// Stand-in for the Unity engine: the frame loop, time, input and scenes. No engine runs here; nothing is drawn or sounded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// One static world; the host drives it a frame at a time.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
		internal static bool running;
		static long seq;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal sealed class Inv
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal long n = seq++;

			internal Inv(MonoBehaviour owner, string method, double due)
			{
				this.owner = owner;
				this.method = method;
				this.due = due;
			}
		}

		// Runs one frame of the given real length.
		public static void RunFrame(float seconds)
		{
			// The passes below call Awake, Start, Update and OnGUI by name, once each a frame, and
			// never OnEnable or LateUpdate; Unity also sends those two and calls OnGUI several
			// times a frame, once for each of its events.
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.frameCount++;
			Input.Begin();
			running = true;
			try
			{
				// Objects made during the frame join from the next one.
				var all = new List<MonoBehaviour>();
				foreach (GameObject g in objects)
				{
					foreach (Component c in g.components)
					{
						if (c is MonoBehaviour m)
						{
							all.Add(m);
						}
					}
				}
				foreach (MonoBehaviour m in all)
				{
					if (!m.awoken && Live(m))
					{
						m.awoken = true;
						Call(m, "Awake", null);
					}
				}
				foreach (MonoBehaviour m in all)
				{
					if (m.awoken && !m.started && m.enabled && Live(m))
					{
						m.started = true;
						Call(m, "Start", null);
					}
				}
				// A behaviour shown during the Update pass gets its first Update next frame.
				foreach (MonoBehaviour m in all.FindAll(b => b.started && b.enabled && Live(b)))
				{
					if (m.enabled && Live(m))
					{
						Call(m, "Update", null);
					}
				}
				RunInvokes();
				foreach (Coroutine co in routines.ToArray())
				{
					if (co.frame < Time.frameCount && co.wake <= Time.now + 1e-6 && routines.Contains(co))
					{
						Step(co);
					}
				}
				Physics.Step(Time.deltaTime);
				foreach (MonoBehaviour m in all)
				{
					if (m.started && m.enabled && Live(m))
					{
						Call(m, "OnGUI", null);
					}
				}
				var due = destroys.FindAll(d => d.due <= Time.now + 1e-6);
				destroys.RemoveAll(d => d.due <= Time.now + 1e-6);
				foreach (var d in due)
				{
					DestroyNow(d.obj);
				}
			}
			finally
			{
				running = false;
				Input.End();
			}
			SceneManager.LoadPending();
		}

		static bool Live(MonoBehaviour m)
		{
			return !m.destroyed && m.go.activeInHierarchy;
		}

		static void RunInvokes()
		{
			var due = invokes.FindAll(i => i.due <= Time.now + 1e-6);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.n.CompareTo(b.n));
			foreach (Inv i in due)
			{
				if (!invokes.Contains(i))
				{
					continue;
				}
				invokes.Remove(i);
				if (!i.owner.destroyed && !Call(i.owner, i.method, null))
				{
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				}
			}
		}

		internal static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				routines.Remove(co);
				return;
			}
			// null (or anything else) waits one frame.
			co.frame = Time.frameCount;
			// Unity instead keeps a coroutine that yields a Coroutine waiting until that one has
			// finished.
			co.wake = co.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
		}

		// Calls a message by name (private ones too); false when the type has none.
		internal static bool Call(MonoBehaviour m, string name, object arg)
		{
			Type t = m.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo mi))
			{
				for (Type k = t; mi == null && k != typeof(MonoBehaviour); k = k.BaseType)
				{
					mi = Array.Find(k.GetMethods(All), x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
				}
				methods[(t, name)] = mi;
			}
			if (mi == null)
			{
				return false;
			}
			try
			{
				object r = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e)
				{
					m.StartCoroutine(e);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogError(e);
			}
			return true;
		}

		internal static void AwakeTree(GameObject g)
		{
			if (!g.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour m && !m.awoken && !m.destroyed)
				{
					m.awoken = true;
					Call(m, "Awake", null);
				}
			}
			foreach (Transform ch in g.transform.children.ToArray())
			{
				AwakeTree(ch.gameObject);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
			{
				return;
			}
			if (o is GameObject g)
			{
				g.transform.par?.children.Remove(g.transform);
				Kill(g);
			}
			else if (o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
			{
				o.destroyed = true;
			}
			invokes.RemoveAll(i => i.owner.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
		}

		static void Kill(GameObject g)
		{
			// No OnDisable or OnDestroy message reaches the destroyed behaviours here, unlike
			// Unity, which sends them.
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
			}
			foreach (Transform ch in g.transform.children)
			{
				Kill(ch.gameObject);
			}
		}

		// Copies a GameObject (or a component's GameObject) with its children and components.
		internal static Object Clone(Object original, Vector3 pos, Quaternion rot)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				return original.Copy();
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			GameObject g = CloneTree(src, null, map, made);
			g.name = src.name + "(Clone)";
			g.transform.localPosition = pos;
			g.transform.localRotation = rot;
			foreach (Component c in made)
			{
				Remap(c, map);
			}
			// The root copy is made active even when the original was inactive, unlike Unity,
			// where a clone keeps the original's active state.
			g.activeSelf = true;
			// The clone's behaviours get Awake here but no OnEnable, which Unity sends right after
			// Awake.
			AwakeTree(g);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			var g = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			if (parent != null)
			{
				g.transform.par = parent;
				parent.children.Add(g.transform);
			}
			foreach (Component c in src.components)
			{
				if (!(c is Transform))
				{
					var k = (Component)c.Copy();
					k.go = g;
					k.OnCloned();
					g.components.Add(k);
					map[c] = k;
					made.Add(k);
				}
			}
			foreach (Transform ch in src.transform.children)
			{
				CloneTree(ch.gameObject, g.transform, map, made);
			}
			return g;
		}

		// Points fields, arrays and lists at the copies; arrays and lists are copied.
		static void Remap(object o, Dictionary<Object, Object> map)
		{
			for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(All))
				{
					object v = f.GetValue(o);
					if (v is Object u)
					{
						if (map.TryGetValue(u, out Object n))
						{
							f.SetValue(o, n);
						}
					}
					else if (v is Array a && a.Rank == 1)
					{
						var b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
						{
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object n))
							{
								b.SetValue(n, i);
							}
						}
						f.SetValue(o, b);
					}
					else if (v is IList l && v.GetType().IsGenericType)
					{
						var c = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in l)
						{
							c.Add(e is Object x && map.TryGetValue(x, out Object n) ? n : e);
						}
						f.SetValue(o, c);
					}
				}
			}
		}
	}

	public static class Time
	{
		internal static double now;

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Escape, Space, Return, Backspace, Tab, Delete, Insert
	}

	// What the host pressed or set applies to the next frame only.
	public static class Input
	{
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static Dictionary<string, float> nextAxes = new Dictionary<string, float>(), axes = new Dictionary<string, float>();

		public static void PressKey(KeyCode key)
		{
			nextKeys.Add(key);
		}

		public static void SetAxis(string name, float value)
		{
			nextAxes[name] = value;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			// An axis the host never set gives 0 here, unlike Unity, which throws an
			// ArgumentException for an axis not set up in its Input Manager.
			return axes.TryGetValue(axisName, out float v) ? v : 0f;
		}

		internal static void Begin()
		{
			(keys, nextKeys) = (nextKeys, keys);
			(axes, nextAxes) = (nextAxes, axes);
		}

		internal static void End()
		{
			keys.Clear();
			axes.Clear();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static string active = "";
		static string pending;
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();

		// Host: the code that builds the named scene.
		public static void Register(string name, Action build)
		{
			builders[name] = build;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = active };
		}

		// During a frame the load happens at its end.
		public static void LoadScene(string sceneName)
		{
			if (Engine.running)
			{
				pending = sceneName;
			}
			else
			{
				Load(sceneName);
			}
		}

		internal static void LoadPending()
		{
			string n = pending;
			pending = null;
			if (n != null)
			{
				Load(n);
			}
		}

		static void Load(string sceneName)
		{
			if (!builders.TryGetValue(sceneName, out Action build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
				return;
			}
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.transform.parent == null && !g.keep)
				{
					Engine.DestroyNow(g);
				}
			}
			active = sceneName;
			build();
		}
	}
}

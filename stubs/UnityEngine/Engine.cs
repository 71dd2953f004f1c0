// Stand-in for the Unity engine (no renderer): the engine's core behind Host: messages, activation, destruction, coroutines, scene loading and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();  // live ones, prefabs too, in creation order
        internal static readonly List<Object> pending = new List<Object>();          // to destroy at the end of the frame
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Scene activeScene;
        internal static bool building;  // a scene builder runs: messages wait for its end
        static bool stepping;
        static int frame;
        static float fixedAccumulator;
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Active scene objects (not prefabs, not destroyed), in creation order.
        internal static IEnumerable<GameObject> SceneObjects() => objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy && !g.IsPrefab);

        // A message method by name on the type or its bases, private ones too; the most derived wins.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null)
            {
                Call(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        // A method taking the value's type wins over one without parameters.
        internal static void SendMessage(Component c, string name, object value)
        {
            var candidates = new List<MethodInfo>();
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                candidates.AddRange(t.GetMethods(Declared).Where(m => m.Name == name));
            }
            MethodInfo match = candidates.FirstOrDefault(m => value != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            // A component with neither matching method is skipped without a word; Unity's
            // SendMessage, with its default RequireReceiver option, logs an error when no
            // component on the object has the method.
            if (match != null || (match = candidates.FirstOrDefault(m => m.GetParameters().Length == 0)) != null)
            {
                Call(c, match, match.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        // Exceptions are logged and the frame goes on, as Unity does.
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        internal static void Log(Exception e)
        {
            Host.Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        // Sends Awake, OnEnable and OnDisable as the object's (and its children's) state asks.
        internal static void Refresh(GameObject go, bool deep = true)
        {
            if (building || go.destroyed || go.IsPrefab)
            {
                return;
            }
            foreach (GameObject g in deep ? go.Tree() : new List<GameObject> { go })
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed || g.destroyed)
                    {
                        continue;
                    }
                    if (g.activeInHierarchy && !c.awoken)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
                    bool on = g.activeInHierarchy && c.awoken && c.IsOn && !c.destroyed;
                    if (on && !c.live)
                    {
                        c.live = true;
                        Send(c, "OnEnable");
                    }
                    else if (!on && c.live)
                    {
                        c.live = false;
                        Send(c, "OnDisable");
                    }
                    if (!g.activeInHierarchy && c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void ProcessDestroys()
        {
            while (pending.Count > 0)
            {
                Object[] list = pending.ToArray();
                pending.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
        }

        // OnDisable then OnDestroy for the components (children too for a GameObject), then gone.
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            // A Transform passed in takes its whole GameObject down with it, while Unity refuses
            // to destroy a Transform component and logs an error instead.
            GameObject root = o as GameObject ?? (o is Transform t ? t.gameObject : null);
            List<GameObject> tree = root?.Tree() ?? new List<GameObject>();
            List<Component> doomed = root != null ? tree.SelectMany(g => g.components).ToList() : new List<Component> { (Component)o };
            foreach (Component c in doomed.Where(c => c.live))
            {
                c.live = false;
                Send(c, "OnDisable");
            }
            foreach (Component c in doomed.Where(c => c.awoken))
            {
                Send(c, "OnDestroy");
            }
            // Unlinked before marked, as lists find objects through Equals.
            if (root == null)
            {
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            root?.transform.Link(null);
            tree.ForEach(g => objects.Remove(g));
            foreach (Object x in doomed.Concat<Object>(tree))
            {
                (x as MonoBehaviour)?.StopAllCoroutines();
                x.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Log(new InvalidOperationException("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            var c = new Coroutine { routine = routine, owner = owner };
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            c.frame = frame;
            try
            {
                if (c.routine.MoveNext())
                {
                    object y = c.routine.Current;
                    c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
                    c.waitFor = y as Coroutine;
                }
                else
                {
                    c.done = true;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Log(e);
            }
            if (c.done)
            {
                c.owner.coroutines.Remove(c);
            }
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                // An unregistered name throws here; Unity's SceneManager.LoadScene logs this error
                // and returns without loading anything.
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            }
            if (stepping)
            {
                // Called from a script: the load happens at the end of this frame.
                pendingScene = name;
                return;
            }
            ProcessDestroys();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT == null && !go.kept && !go.prefabRoot)
                {
                    DestroyNow(go);
                }
            }
            if (activeScene.name != null)
            {
                SceneManager.Raise(activeScene, false);
            }
            activeScene = new Scene(name);
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                Refresh(go, false);
            }
            ProcessDestroys();
            SceneManager.Raise(activeScene, true);
        }

        // Every live component of the active scene objects, in creation order.
        static Component[] LiveComponents() => SceneObjects().SelectMany(g => g.components).Where(c => c.live).ToArray();

        static void Broadcast(string message)
        {
            foreach (Component c in LiveComponents())
            {
                if (c.live && c.started && !c.destroyed)
                {
                    Send(c, message);
                }
            }
        }

        static void StartPending()
        {
            foreach (Component c in LiveComponents())
            {
                if (c.live && !c.started && !c.destroyed)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        internal static void Frame()
        {
            stepping = true;
            frame++;
            float dt = Host.FrameTime * Time.timeScale;
            Time.time += dt;
            fixedAccumulator += dt;
            StartPending();
            // The steps have no upper bound: a long frame runs FixedUpdate as many times as
            // fixedDeltaTime fits into it, while Unity limits the time one frame may add with
            // Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            EventSystem es = EventSystem.current;
            if (es != null && es.isActiveAndEnabled)
            {
                es.Process();
            }
            StartPending();
            // Only FixedUpdate and Update are broadcast. LateUpdate, which Unity sends to every
            // live script after Update and the animation step, is never sent by this stub.
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.frame != frame && Time.time >= c.resumeAt && (c.waitFor == null || c.waitFor.done)
                    && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy)
                {
                    Resume(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Component c in LiveComponents())
            {
                (c as Animator)?.Advance(dt);
            }
            ProcessDestroys();
            stepping = false;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            Input.EndFrame();
        }

        // Back to the program's start, keeping registered scenes, prefabs and input settings.
        internal static void Reset()
        {
            foreach (Object o in pending)
            {
                o.pendingDestroy = false;
            }
            pending.Clear();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentT == null && !go.prefabRoot)
                {
                    DestroyNow(go);
                }
            }
            pending.Clear();
            coroutines.Clear();
            building = stepping = false;
            pendingScene = null;
            activeScene = default;
            fixedAccumulator = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            AudioListener.volume = 1;
            Input.Clear();
            Physics2D.contacts.Clear();
            EventSystem.current = null;
            SceneManager.ClearEvents();
            Host.Errors.Clear();
        }
    }
}

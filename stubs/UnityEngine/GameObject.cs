// Stand-in for the Unity engine (no renderer): GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfField = true;
        internal bool kept;        // DontDestroyOnLoad
        internal bool prefabRoot;  // Host.NewPrefab

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform => tr;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);

        // Part of a prefab: its root was made by Host.NewPrefab. Prefabs get no messages.
        internal bool IsPrefab => tr.root.gameObject.prefabRoot;

        public void SetActive(bool value)
        {
            if (activeSelfField != value)
            {
                activeSelfField = value;
                Engine.Refresh(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        // Depth first, this object included, inactive children left out.
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Awake and OnEnable run at once on an active scene object (after the build in a scene load).
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    UseRectTransform();
                }
                return tr;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(c, typeof(Component), 0);
            if (c is UI.Graphic || c is UI.Selectable)
            {
                UseRectTransform();
            }
            Attach(c);
            Engine.Refresh(this, false);
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.SendMessage(c, methodName, value);
            }
        }

        // Active scene objects only, never prefabs.
        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag).ToArray();

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            tr = c as Transform ?? tr;
        }

        // UI objects have a RectTransform in place of their Transform, as Unity gives them.
        internal void UseRectTransform()
        {
            if (tr is RectTransform)
            {
                return;
            }
            var r = new RectTransform { localPos = tr.localPos, localRot = tr.localRot, parentT = tr.parentT, go = this };
            if (tr.parentT != null)
            {
                tr.parentT.children[tr.parentT.children.IndexOf(tr)] = r;
            }
            r.children.AddRange(tr.children);
            r.children.ForEach(child => child.parentT = r);
            components[components.IndexOf(tr)] = r;
            tr.destroyed = true;
            tr = r;
        }

        // This object and its descendants, depth first; activeOnly leaves out inactive children.
        internal List<GameObject> Tree(bool activeOnly = false)
        {
            var list = new List<GameObject> { this };
            foreach (Transform child in tr.children)
            {
                if (!activeOnly || child.gameObject.activeSelfField)
                {
                    list.AddRange(child.gameObject.Tree(activeOnly));
                }
            }
            return list;
        }
    }
}

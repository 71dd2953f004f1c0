// Stand-in for the Unity engine (no renderer): Object, the base of engine objects (null when destroyed), with Instantiate, Destroy and the serializer's field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;       // gone: compares equal to null
        internal bool pendingDestroy;  // Destroy was called; it goes at the end of the frame
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Through Alive, two distinct destroyed objects compare equal here, whereas Unity compares
        /// their instance ids and gives false for them; a destroyed object and null compare equal
        /// in both.
        /// </summary>
        static bool Alive(Object o) => !(o is null) && !o.destroyed;

        // As in Unity, a destroyed object equals null (and any other destroyed object).
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, true, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Clone(original, parent, worldPositionStays, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, true, true, position, rotation);

        // Destroyed at the end of the frame: OnDisable, then OnDestroy (children too for a GameObject).
        public static void Destroy(Object obj)
        {
            if (!Alive(obj) || obj.pendingDestroy)
            {
                return;
            }
            obj.pendingDestroy = true;
            Engine.pending.Add(obj);
        }

        // Keeps the object's root across scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.kept = true;
            }
        }

        // Clones the whole hierarchy; the clone of a scene object gets Awake and OnEnable at once.
        static T Clone<T>(T original, Transform parent, bool worldStays, bool posed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Any Object that is neither a GameObject nor a Component throws here as well, whereas
            // Unity also clones other objects such as ScriptableObjects.
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = Serializer.CopyTree(source, map, pairs);
            foreach (var (from, to) in pairs)
            {
                Serializer.CopyFields(from, to, typeof(Component), map, 0);
            }
            copy.name = source.name + "(Clone)";

            Transform t = copy.transform;
            Vector3 worldPosition = posed ? position : source.transform.position;
            Quaternion worldRotation = posed ? rotation : source.transform.rotation;
            t.Link(parent);
            if (posed || worldStays)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
            }
            Engine.Refresh(copy);
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }
    }

    // The serializer's rules: which fields AddComponent fills and Instantiate copies, and how.
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        // The stand-in's own fields are all state unless [NonSerialized]; the game's follow Unity's rule.
        static FieldInfo[] Fields(Type t)
        {
            if (!fields.TryGetValue(t, out FieldInfo[] result))
            {
                var list = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool own = f.DeclaringType.Assembly == typeof(Object).Assembly;
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (own || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        list.Add(f);
                    }
                }
                fields[t] = result = list.ToArray();
            }
            return result;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract;
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Leaves no list, array or [Serializable]-class field of the game's null, as the serializer does.
        internal static void FillDefaults(object target, Type stop, int depth)
        {
            for (Type t = target.GetType(); t != stop && t != null && depth < 8; t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly)
                {
                    continue;
                }
                foreach (FieldInfo f in Fields(t))
                {
                    Type ft = f.FieldType;
                    object value = f.GetValue(target);
                    if (value == null)
                    {
                        if (ft.IsArray)
                        {
                            value = Array.CreateInstance(ft.GetElementType(), 0);
                        }
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || IsSerializableClass(ft))
                        {
                            value = New(ft);
                        }
                        f.SetValue(target, value);
                    }
                    if (value != null && IsSerializableClass(ft))
                    {
                        FillDefaults(value, null, depth + 1);
                    }
                }
            }
        }

        // New GameObjects and components (field initializers run) for the source's whole hierarchy.
        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.activeSelfField = source.activeSelf;
            if (source.transform is RectTransform)
            {
                go.UseRectTransform();
            }
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    go.Attach(copy);
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            map[source] = go;
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map, pairs).transform.Link(go.transform);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != stop && t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        // Objects inside the cloned hierarchy are remapped to their clones; lists, arrays and
        // [Serializable] classes are copied deeply; UnityEvents keep only persistent listeners.
        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out Object clone) ? clone : o;
                case UnityEvent e:
                    return e.CopyPersistent(o => map.TryGetValue(o, out Object clone) ? clone : o);
            }
            Type t = value.GetType();
            // Past depth 8, a list, array or struct is returned as it is, so a list or array is
            // shared by reference rather than copied; Unity's serializer has a depth limit of 10.
            if (t.IsPrimitive || t.IsEnum || depth > 8)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            // The copy is made by the value's runtime type, so a derived instance in a field
            // declared as its base stays derived; Unity's serializer works by the field's declared
            // type and would make a base instance.
            if (t.IsValueType || IsSerializableClass(t))
            {
                // A boxed struct is already a copy; its fields may still hold objects to remap.
                object copy = t.IsValueType ? value : New(t);
                CopyFields(value, copy, null, map, depth + 1);
                return copy;
            }
            // A value of any other type, such as a Dictionary or a class without [Serializable],
            // is shared by reference with the clone; Unity does not copy such fields, so its clone
            // keeps what its own field initializer made.
            return value;
        }
    }
}

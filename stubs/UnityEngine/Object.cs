// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour): Unity is served
// by no registry. One global scene; EngineHost steps its frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private readonly int m_InstanceId = ++s_NextId;
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Equals compares references only, so a destroyed object does not equal null here, while
        /// Unity's Equals follows its == and treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject)
            {
                return Cloner.Clone((GameObject)original, null);
            }
            Component component = (Component)original;
            GameObject copy = Cloner.Clone(component.gameObject, null);
            return copy.GetComponents<Component>()[Array.IndexOf(component.gameObject.GetComponents<Component>(), component)];
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        /// <summary>
        /// The body is empty because nothing is unloaded in this one global scene, while Unity
        /// keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is Transform)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it too but
                // logs an error.
                return;
            }
            if (this is MonoBehaviour)
            {
                ((MonoBehaviour)this).Teardown();
            }
            m_GameObject.m_Components.Remove(this);
            m_Destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                bool wasActive = isActiveAndEnabled;
                m_Enabled = value;
                if (this is MonoBehaviour) ((MonoBehaviour)this).ActiveChanged(wasActive);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private readonly Transform m_Transform;
        private bool m_ActiveSelf = true;
        // A prefab asset is not in the scene: its scripts never run.
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            // Every GameObject gets a RectTransform here, so casting transform to RectTransform
            // always succeeds, while in Unity a plain GameObject has a Transform that is not a
            // RectTransform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!isAsset) EngineHost.s_Objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        internal bool InScene
        {
            get
            {
                Transform t = m_Transform;
                while (t.parent != null) t = t.parent;
                return !t.gameObject.m_IsAsset && !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            List<MonoBehaviour> behaviours = CollectBehaviours();
            bool[] before = new bool[behaviours.Count];
            for (int i = 0; i < before.Length; i++) before[i] = behaviours[i].isActiveAndEnabled;
            m_ActiveSelf = value;
            for (int i = 0; i < before.Length; i++) behaviours[i].ActiveChanged(before[i]);
        }

        internal List<MonoBehaviour> CollectBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            }
            for (int i = 0; i < m_Transform.childCount; i++)
            {
                list.AddRange(m_Transform.GetChild(i).gameObject.CollectBehaviours());
            }
            return list;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_Transform;
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour) ((MonoBehaviour)component).ActiveChanged(false);
            return component;
        }

        // Adds a component without running its scripts, as a deserialized prefab or copy holds it.
        internal Component AddComponentSilently(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_Transform;
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            for (int i = 0; i < m_Transform.childCount; i++)
            {
                m_Transform.GetChild(i).gameObject.Collect(list, includeInactive);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.s_Objects.ToArray())
            {
                // Only the whole name is matched against every active object, while Unity's
                // GameObject.Find also accepts a path such as Parent/Child through the hierarchy.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            List<MonoBehaviour> behaviours = CollectBehaviours();
            foreach (MonoBehaviour b in behaviours) b.Teardown();
            for (int i = m_Transform.childCount - 1; i >= 0; i--)
            {
                m_Transform.GetChild(i).gameObject.DestroyNow();
            }
            m_Transform.SetParent(null, false);
            EngineHost.s_Objects.Remove(this);
            foreach (Component c in m_Components) c.m_Destroyed = true;
            m_Destroyed = true;
        }
    }

    // Copies a hierarchy with its components' fields; references into the copied hierarchy point at the copy.
    internal static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            Transform ct = copy.transform, ot = original.transform;
            ct.localPosition = ot.localPosition;
            ct.localRotation = ot.localRotation;
            ct.localScale = ot.localScale;
            copy.name = original.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.ActivateTree();
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, true);
            copy.m_IsAsset = false;
            EngineHost.s_Objects.Add(copy);
            if (!original.activeSelf) copy.SetActive(false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            ((RectTransform)copy.transform).CopyLayout((RectTransform)original.transform);
            foreach (Component c in original.m_Components)
            {
                if (c is Transform) continue;
                map[c] = copy.AddComponentSilently(c.GetType());
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Transform child = original.transform.GetChild(i);
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones included, while
                // Unity's Instantiate copies only serialized fields and leaves the others at their
                // initial values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // UnityEvent fields stay as the copy's constructor made them, while Unity
                    // copies their serialized listeners to the clone.
                    if (f.FieldType.FullName != null && f.FieldType.FullName.StartsWith("UnityEngine.Events.UnityEvent")) continue;
                    if (f.Name.StartsWith("m_Coroutine") || f.Name == "m_Awoken" || f.Name == "m_Started") continue;
                    object value = f.GetValue(from);
                    object mapped;
                    if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            }
        }

        internal static void ActivateTree(this GameObject go)
        {
            foreach (MonoBehaviour b in go.CollectBehaviours()) b.ActiveChanged(false);
        }
    }
}

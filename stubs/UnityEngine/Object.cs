// Stand-in for the Unity engine: objects, components and the transform hierarchy. No renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // A destroyed object compares equal to null, as the engine's objects do.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// This is plain reference equality. Unlike == here, and unlike Unity's Equals, a destroyed
        /// object is not equal to null.
        /// </summary>
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float seconds)
        {
            PlayerLoop.doomed.Add((obj, PlayerLoop.time + seconds));
        }

        /// <summary>
        /// Clones a GameObject, or a component with its GameObject, with children, components and
        /// field values. References into the original's own hierarchy point at the clone's parts.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            // The copy keeps the original's name, whereas Unity's Instantiate appends "(Clone)" to
            // the top object's name.
            GameObject copy = Clone(root, map);
            copy.transform.localPosition = root.transform.position;
            copy.transform.localRotation = root.transform.rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        // Every instance field is copied, private and unserialized ones included,
                        // from the concrete type down to Component. Unity's Instantiate copies
                        // only serialized fields, so other fields keep what the new component's
                        // initializers give.
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = f.GetValue(from);
                            if (value is Object o && map.TryGetValue(o, out Object mapped))
                            {
                                value = mapped;
                            }
                            f.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            foreach (Object made in map.Values)
            {
                if (made is Component c)
                {
                    PlayerLoop.Awake(c);
                }
            }
            return (T)map[original];
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.Add(c.GetType());
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.coroutines.Add((this, routine));
            PlayerLoop.Step(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.coroutines.RemoveAll(c => c.routine == routine);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag = "Untagged";
        /// <summary>Layer 2 is the engine's Ignore Raycast: Physics2D.Raycast passes through it.</summary>
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        /// <summary>Makes an object in the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            transform = (Transform)Add(typeof(Transform));
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here. Unity's SetActive also runs OnEnable or OnDisable on the
            // affected components, and Awake on first activation.
            activeSelf = value;
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            PlayerLoop.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Add(typeof(T));
            PlayerLoop.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>This object first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        /// <summary>An active object of the loaded scene by name.</summary>
        public static GameObject Find(string name)
        {
            // Only a whole name matches here. Unity's GameObject.Find treats a name containing '/'
            // as a path through the hierarchy.
            return PlayerLoop.objects.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keptPosition = position;
                Quaternion keptRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keptPosition;
                rotation = keptRotation;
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

        /// <summary>A descendant by a path such as "A/B", inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.Find(c => c.name == part);
            }
            return found;
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }
    }
}

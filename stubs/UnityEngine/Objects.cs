// Stands in for the Unity engine (not on these machines): scene objects, components, sprites, sound and colliders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static implicit operator bool(Object o) => o != null;

        // Clones the original's object with its children and components; references into the original point at the clone's own parts.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, parent, map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    Relink(c, map);
            copy.Wake();
            return (T)map[original];
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            Transform from = original.transform, to = copy.transform;
            to.parent = parent;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[original] = copy;
            map[from] = to;
            foreach (Component c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            for (int i = 0; i < from.childCount; i++)
                Copy(from.GetChild(i).gameObject, to, map);
            return copy;
        }

        static void Relink(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object own))
                        f.SetValue(c, own);
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out own))
                                copy.SetValue(own, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        internal bool active => activeSelf && (!transform.parent || transform.parent.gameObject.active);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Wake();
            else
                Engine.StopInactive();
        }

        // Awake, once, for each behaviour that is now active, this object's and its children's.
        internal void Wake()
        {
            if (!active)
                return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Wake();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(gameObject.components.OfType<T>());
            for (int i = 0; i < transform.childCount; i++)
                found.AddRange(transform.GetChild(i).GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Setting the parent keeps the local values.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent ? parent.ToWorld(localPosition) : localPosition;
            set => localPosition = parent ? parent.ToLocal(value) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 up => rotation * Vector3.up;

        internal float scale => Math.Abs(localScale.x) * (parent ? parent.scale : 1f);

        Vector3 ToWorld(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent ? parent.ToWorld(q) : q;
        }

        Vector3 ToLocal(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRotation) * ((parent ? parent.ToLocal(p) : p) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    // The speaker: each Play prints the game time and the clip's name to standard output.
    public class AudioSource : Component
    {
        float end = -1f;

        public AudioClip clip { get; set; }
        public bool isPlaying => Time.time < end;

        public void Play()
        {
            end = Time.time + clip.length;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:F2} sound {1}", Time.time, clip.name));
        }
    }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = .5f;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

// Stand-in for the Unity engine (not Unity itself): objects, components and transforms, with only the members
// that the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SN = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, game objects, components and transforms: each new GameObject
    /// registers itself with Engine and puts its own Transform first in its component list, and a
    /// destroyed object tests false only through the implicit bool, since this stub does not
    /// overload == as Unity does.
    /// </summary>
    public class Object
    {
        string object_name;
        internal bool destroyed;

        public virtual string name { get => object_name; set => object_name = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Engine.Clone(original);
            Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal Component CloneFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
                behaviour.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        /// <summary>
        /// Ignores both arguments, unlike Unity, which keeps them as minLines and maxLines.
        /// </summary>
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    // Position, Euler rotation (Unity's Z, X, Y order) and scale, relative to the parent.
    public class Transform : Component, IEnumerable
    {
        Transform parent_transform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // the stand-in keeps the local values when the parent changes
        public Transform parent
        {
            get => parent_transform;
            // Unity's parent setter keeps the world position instead.
            set
            {
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
            }
        }

        SN.Quaternion localQ => Quaternion.Euler(localEulerAngles).q;
        SN.Quaternion worldQ => parent == null ? localQ : parent.worldQ * localQ;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => new Quaternion(worldQ);
            set => localEulerAngles = Quaternion.ToEuler(parent == null ? value.q : SN.Quaternion.Inverse(parent.worldQ) * value.q);
        }

        public Vector3 eulerAngles
        {
            get => Quaternion.ToEuler(worldQ);
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + Quaternion.Rotate(localQ, Vector3.Scale(localScale, p));
            return parent == null ? v : parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parent == null ? p : parent.InverseTransformPoint(p);
            v = Quaternion.Rotate(SN.Quaternion.Inverse(localQ), v - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Rotate(float x, float y, float z) => localEulerAngles = Quaternion.ToEuler(localQ * Quaternion.Euler(new Vector3(x, y, z)).q);

        public void Rotate(Vector3 angles) => Rotate(angles.x, angles.y, angles.z);

        public void Translate(Vector3 translation) => position = position + Quaternion.Rotate(worldQ, translation);

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }
}

// Stand-in for the Unity engine (not Unity itself): the host's side. It keeps the running scene, loads the scenes
// that the host registers, clones objects, and runs a frame: Start, FixedUpdate, physics, mouse, Update, OnGUI, Destroy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float step_height = 0.35f;
        const float gravity = 9.81f;

        public static TextWriter Out = Console.Out;
        public static bool quit;
        // the object that the host says the pointer is over
        public static GameObject pointer;
        // what the last frame drew
        public static List<Drawn> screen = new List<Drawn>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<string> scene_names = new List<string>();
        static readonly List<Action> scene_builders = new List<Action>();
        internal static int scene_index = -1;
        static int pending_scene = -1;
        static bool in_frame;
        internal static float time;
        internal static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        internal static readonly HashSet<string> went_down = new HashSet<string>();
        internal static List<Drawn> drawing = new List<Drawn>();
        static GameObject pointed;
        static bool click;
        static readonly List<Object> to_destroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Active => objects.Where(g => g.activeInHierarchy);

        // scenes in build order
        public static void Register(string name, Action build)
        {
            scene_names.Add(name);
            scene_builders.Add(build);
        }

        // a template (prefab): out of the running scene, so its scripts never run; its clones do
        public static GameObject Template(GameObject root)
        {
            objects.Remove(root);
            foreach (Transform child in root.transform)
                Template(child.gameObject);
            return root;
        }

        public static void Hold(string name, float value)
        {
            if (!held.ContainsKey(name))
                went_down.Add(name);
            held[name] = value;
        }

        public static void Release(string name) => held.Remove(name);

        public static void ReleaseAll() => held.Clear();

        public static void Click() => click = true;

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scene_names.Count)
            {
                Out.WriteLine("error: no such scene");
                return;
            }
            pending_scene = index;
            if (!in_frame)
                LoadPending();
        }

        static void LoadPending()
        {
            int index = pending_scene;
            pending_scene = -1;
            foreach (GameObject g in objects)
                g.destroyed = true;
            objects.Clear();
            to_destroy.Clear();
            pointer = pointed = null;
            click = false;
            screen = new List<Drawn>();
            scene_index = index;
            scene_builders[index]();
            Out.WriteLine("scene: " + scene_names[index]);
        }

        public static void Step()
        {
            in_frame = true;
            List<MonoBehaviour> live = Active.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once a frame here, straight before physics, where Unity
            // runs it on its own fixed timestep, zero or more times a frame.
            Each(live, "FixedUpdate");
            Physics();
            Mouse();
            Each(live, "Update");
            drawing = new List<Drawn>();
            GUI.color = Color.white;
            Each(live, "OnGUI");
            screen = drawing;
            foreach (Object o in to_destroy)
                Remove(o);
            to_destroy.Clear();
            went_down.Clear();
            time += Time.deltaTime;
            in_frame = false;
            if (pending_scene >= 0)
                LoadPending();
        }

        static bool Alive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Each(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
                if (b.started && Alive(b))
                    Send(b, message);
        }

        // a message is found by name, as Unity does; an exception is logged and the frame goes on
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Out.WriteLine("error: " + type.Name + "." + message + ": " + e.InnerException);
            }
        }

        static void SendTo(GameObject g, string message, params object[] args)
        {
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                if (Alive(b))
                    Send(b, message, args);
        }

        // a rigidbody with gravity rests on the highest solid top beneath it that it can step onto, else falls;
        // its collider's overlaps with triggers start and end
        static void Physics()
        {
            List<Collider> colliders = Active.SelectMany(g => g.GetComponents<Collider>()).ToList();
            foreach (Rigidbody body in Active.SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                Collider own = body.GetComponent<Collider>();
                if (own == null)
                    continue;
                if (body.useGravity)
                    Fall(body, own, colliders);
                Bounds box = own.bounds;
                HashSet<Collider> now = colliders.Where(c => c.isTrigger && c.gameObject != body.gameObject && c.bounds.Intersects(box)).ToHashSet();
                // Trigger enter and exit messages go only to the trigger's own object, with the
                // body's collider as argument; Unity also sends them to the scripts on the
                // rigidbody's object, with the trigger as argument.
                foreach (Collider c in now)
                    if (!body.triggers.Contains(c))
                        SendTo(c.gameObject, "OnTriggerEnter", own);
                foreach (Collider c in body.triggers)
                    if (!now.Contains(c) && c.gameObject.activeInHierarchy)
                        SendTo(c.gameObject, "OnTriggerExit", own);
                body.triggers = now;
            }
        }

        /// <summary>
        /// Unlike Unity's rigidbodies, only vertical motion is simulated: a body is lifted onto or
        /// falls to a collider top whose x-z extent covers its position, and is never pushed
        /// sideways; with a step height of 0.35, a top 0.3 above the feet is stepped onto at once,
        /// while one 0.4 above is ignored.
        /// </summary>
        static void Fall(Rigidbody body, Collider own, List<Collider> colliders)
        {
            Vector3 p = body.transform.position;
            float feet = own.bounds.min.y, ground = float.NegativeInfinity;
            foreach (Collider c in colliders)
            {
                if (c.isTrigger || c == own)
                    continue;
                Bounds b = c.bounds;
                if (p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z && b.max.y <= feet + step_height && b.max.y > ground)
                    ground = b.max.y;
            }
            float rise;
            if (ground >= feet)
            {
                body.velocity.y = 0;
                rise = ground - feet;
            }
            else
            {
                body.velocity.y -= gravity * Time.deltaTime;
                rise = body.velocity.y * Time.deltaTime;
                if (feet + rise <= ground)
                {
                    rise = ground - feet;
                    body.velocity.y = 0;
                }
            }
            p.y += rise;
            body.transform.position = p;
        }

        static void Mouse()
        {
            if (pointer != pointed)
            {
                if (pointed)
                    SendTo(pointed, "OnMouseExit");
                pointed = pointer;
                if (pointed)
                    SendTo(pointed, "OnMouseEnter");
            }
            if (click && pointed)
            {
                // A click sends OnMouseDown and OnMouseUp in the same frame, whereas Unity sends
                // each when the mouse button actually goes down or up.
                SendTo(pointed, "OnMouseDown");
                SendTo(pointed, "OnMouseUp");
            }
            click = false;
        }

        // the whole object tree with its components and their field values; the clone is in the running scene
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneTree(source, null);
            root.name = source.name + "(Clone)";
            return original is GameObject ? root : root.components[source.components.IndexOf((Component)original)];
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
                copy.components.Add(c.CloneFor(copy));
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, copy.transform);
            return copy;
        }

        // removed at the end of the frame
        internal static void Destroy(Object obj)
        {
            if (in_frame)
                to_destroy.Add(obj);
            else
                Remove(obj);
        }

        static void Remove(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject g = (GameObject)obj;
            foreach (Transform child in g.transform)
                Remove(child.gameObject);
            foreach (Component part in g.components)
                part.destroyed = true;
            g.destroyed = true;
            g.transform.parent = null;
            objects.Remove(g);
        }
    }
}

// Engine stand-in: input, the camera, minimal 2D physics and mouse-over messages, and the show-only
// parts (renderers, materials, sprites, text meshes, line renderers, animators), which keep their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Return, KeypadEnter, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Space, Backspace, Tab,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    /// <summary>Input as the start sets it for each frame: the mouse, clicks and key presses.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly bool[] buttonDown = new bool[3], buttonUp = new bool[3], pendingUp = new bool[3];
        static GameObject hovered;

        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => down.Contains(key);
        /// <summary>
        /// This gives the same result as GetKey, because a pressed key lasts one frame here. In
        /// Unity, GetKey stays true for as long as the key is held, and GetKeyDown is true only in
        /// its first frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonDown[button];
        public static bool GetMouseButtonUp(int button) => buttonUp[button];

        /// <summary>The key goes down in the next frame and up at its end.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }
        /// <summary>The button goes down in the next frame and up in the one after.</summary>
        public static void Click(int button) { buttonDown[button] = true; pendingUp[button] = true; }
        /// <summary>Puts the mouse over a world point, as the main camera sees it now.</summary>
        public static void MoveMouseTo(Vector3 world)
        {
            Camera cam = Camera.main;
            if (cam == null) { mousePosition = world; return; }
            float unit = cam.pixelHeight / (2 * cam.orthographicSize);
            Vector3 c = cam.transform.position;
            mousePosition = new Vector3((world.x - c.x) * unit + cam.pixelWidth / 2f, (world.y - c.y) * unit + cam.pixelHeight / 2f, 0);
        }
        internal static KeyCode FirstKey => down.Count == 0 ? KeyCode.None : down.First();

        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++) { buttonDown[i] = false; buttonUp[i] = pendingUp[i]; pendingUp[i] = false; }
        }

        /// <summary>OnMouseEnter, Over, Exit, Down and Up for the collider under the mouse.</summary>
        internal static void MouseEvents()
        {
            Camera cam = Camera.main;
            GameObject now = null;
            if (cam != null)
            {
                Vector3 p = cam.ScreenToWorldPoint(mousePosition);
                now = Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                    .Where(c => (c is Collider b && b.enabled && b.Contains(p)) || (c is Collider2D d && d.enabled && d.Contains(p)))
                    .OrderBy(c => c.transform.position.z).FirstOrDefault()?.gameObject;
            }
            if (hovered != now)
            {
                if (hovered) hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                hovered = now;
                if (now) now.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
            }
            if (!now) return;
            now.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            if (buttonDown[0]) now.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            // Goes to the collider under the mouse at release. Unity sends OnMouseUp to the
            // collider that got OnMouseDown, even if the mouse has left it.
            if (buttonUp[0]) now.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// These are settable fields fixed at 1280 by 720 here. In Unity, pixelWidth and
        /// pixelHeight are read-only and follow the screen and viewport.
        /// </summary>
        public int pixelWidth = 1280;
        public int pixelHeight = 720;
        public static Camera main => Engine.All.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Rect pixelRect => new Rect(0, 0, pixelWidth, pixelHeight);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Treats every camera as orthographic and unrotated. Unity's conversion also handles
            // perspective cameras and rotation.
            float unit = 2 * orthographicSize / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        /// <summary>Hits the 3D collider under the ray's point, as the camera looks along z.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Hits a collider whose box holds the ray's origin in x and y, ignoring the ray's
            // direction and length, and gives that origin as the hit point. Unity casts along the
            // ray and returns the surface point.
            Collider c = Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>()
                .Where(x => x.enabled && x.Contains(ray.origin)).OrderBy(x => x.transform.position.z).FirstOrDefault();
            hit = new RaycastHit { collider = c, point = ray.origin };
            return c != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Contains(Vector3 p) => false;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool Contains(Vector3 p)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center);
            return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 Center => transform.position;
        internal virtual float Radius => 0;
        internal bool Contains(Vector3 p) => Vector2.Distance(Center, p) <= Radius;
        public Rigidbody2D attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody2D>(); if (r != null) return r; } return null; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    /// <summary>Moves bodies by their velocity and sends trigger messages between overlapping circles.</summary>
    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        internal static void Step(float dt)
        {
            // As in Unity 5, a kinematic body is not moved by its velocity.
            foreach (Rigidbody2D b in Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().Where(b => !b.isKinematic).ToList())
                b.transform.position += (Vector3)(b.velocity * dt);
            var cols = Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    // Overlapping circles give trigger messages whether or not either one has
                    // isTrigger set, and they are never pushed apart. Unity sends collision
                    // messages and separates them when neither is a trigger.
                    if (Vector2.Distance(a.Center, b.Center) < a.Radius + b.Radius) now.Add((a, b));
                }
            foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1 && p.Item2) Send(p, "OnTriggerExit2D");
            touching = now;
        }

        static void Send((Collider2D a, Collider2D b) p, string message)
        {
            Notify(p.a, p.b, message);
            Notify(p.b, p.a, message);
        }

        static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other) return;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject && self && other) r.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Makes a shader for any name. Unity's Shader.Find gives null for a name it does not
            // know.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) : this(source.shader)
        {
            foreach (var f in source.floats) floats[f.Key] = f.Value;
            foreach (var c in source.colors) colors[c.Key] = c.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string n, float value) { floats[n] = value; }
        public float GetFloat(string n) => floats.TryGetValue(n, out var f) ? f : 0;
        public void SetColor(string n, Color value) { colors[n] = value; }
        public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : Color.white;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        [NonSerialized] bool ownMaterial;
        /// <summary>This renderer's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Sprites/Default")) : new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>Keeps its parameters and speed; it plays no clip.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public float speed = 1;
        public string playing;
        public void SetBool(string n, bool v) { values[n] = v; }
        public void SetInteger(string n, int v) { values[n] = v; }
        public int GetInteger(string n) => values.TryGetValue(n, out var v) && v is int i ? i : 0;
        /// <summary>
        /// The trigger stays set until ResetTrigger is called. In Unity, a transition that uses it
        /// also clears it.
        /// </summary>
        public void SetTrigger(string n) { values[n] = "trigger"; }
        public void ResetTrigger(string n) { values.Remove(n); }
        /// <summary>Whether a trigger is set and not yet reset.</summary>
        public bool IsSet(string n) => values.TryGetValue(n, out var v) && v is string;
        public void Play(string stateName) { playing = stateName; }
    }

    public class GUISkin : Object { }
}

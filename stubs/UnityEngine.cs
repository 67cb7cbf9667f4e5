// Stand-in for the Unity engine (UnityEngine): objects, components and their lifecycle, transforms, box-collider
// physics, the camera, rendering as data, time, input, PlayerPrefs. PlayerLoop is the player's world and frame step,
// which the host and the tests drive. Only the members that the scripts, the host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => PlayerLoop.Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return PlayerLoop.Clone(original, t => { t.position = position; t.rotation = rotation; });
        }
        public static void Destroy(Object o) => PlayerLoop.destroyQueue.Add(o);
        public static void DestroyImmediate(Object o) => PlayerLoop.Kill(o);
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                Add(t);
            }
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (activeInHierarchy)
            {
                PlayerLoop.Activate(GetComponentsInChildren<MonoBehaviour>());
            }
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                // As the inspector does, serialized lists and arrays start empty, not null.
                foreach (FieldInfo f in type.GetFields().Where(f => f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                {
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                }
                PlayerLoop.behaviours.Add(m);
                PlayerLoop.Activate(new[] { m });
            }
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (GameObject g in child.gameObject.Tree(includeInactive))
                {
                    yield return g;
                }
            }
        }

        /// <summary>
        /// Unity's GameObject.Find also accepts a path with '/' separators; this stub only compares
        /// the whole name.
        /// </summary>
        public static GameObject Find(string name) => PlayerLoop.Active().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// An undefined tag gives an empty array in this stub; Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.Active().Where(g => g.tag == tag).ToArray();

        /// <summary>
        /// No receiving method means nothing happens here. Unity's default RequireReceiver option
        /// logs an error instead.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                PlayerLoop.Call(m, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value && (isEnabled = value) && this is MonoBehaviour m)
                {
                    PlayerLoop.Activate(new[] { m });
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Timer { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(t => ReferenceEquals(t.owner, this));

        /// <summary>
        /// Unity returns a Coroutine and lets the string form take one argument; this stub returns
        /// nothing and only finds methods with no parameters.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)PlayerLoop.Method(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(new PlayerLoop.Timer { owner = this, routine = routine });
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        internal void Attach(Transform value)
        {
            parentT?.children.Remove(this);
            parentT = value;
            value?.children.Add(this);
        }

        internal Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT is null ? value : Vector3.Scale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale.inverse);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>
        /// Unity's Transform.Find also follows '/' paths through descendants; this stub looks only
        /// at direct children, by exact name.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 anchoredPosition;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Collider : Behaviour
    {
    }

    /// <summary>A unit box, scaled with its object and moved by center; rotation is not taken into account.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;

        internal float? Entry(Vector3 origin, Vector3 direction)
        {
            Vector3 size = transform.lossyScale, mid = transform.position + Vector3.Scale(center, size);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = mid[i] - size[i] / 2 - origin[i], hi = mid[i] + size[i] / 2 - origin[i];
                if (direction[i] == 0)
                {
                    if (lo > 0 || hi < 0)
                    {
                        return null;
                    }
                    continue;
                }
                near = Math.Max(near, Math.Min(lo / direction[i], hi / direction[i]));
                far = Math.Min(far, Math.Max(lo / direction[i], hi / direction[i]));
            }
            // A ray that starts inside the box does not hit it.
            return near <= far && near > 0 ? near : null;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        /// <summary>
        /// There is no layer mask in this stub, and the hit records only the collider, with no
        /// point or distance as Unity gives.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            direction = direction.normalized;
            foreach (BoxCollider box in PlayerLoop.Active().SelectMany(g => g.components).OfType<BoxCollider>().Where(b => b.enabled))
            {
                if (box.Entry(origin, direction) is float d && d <= best)
                {
                    best = d;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider;
        }
    }

    /// <summary>A perspective camera on a portrait screen of Screen.width × Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub returns the first
        /// one not destroyed, enabled or not.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        float tan => MathF.Tan(fieldOfView * MathF.PI / 360);
        float aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var view = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * view);
        }

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            return new Vector3((v.x / v.z / (tan * aspect) + 1) * Screen.width / 2, (v.y / v.z / tan + 1) * Screen.height / 2, v.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1080 × 1920 in this stub, while Unity reports the real
        /// display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material()
        {
        }
        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Behaviour
    {
        Material shared;
        [NonSerialized] bool own;

        public Material sharedMaterial { get => shared; set { shared = value; own = false; } }

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!own)
                {
                    // The copy keeps the source's name unchanged in this stub; Unity adds "
                    // (Instance)" to an instanced material's name.
                    shared = new Material(shared ?? new Material());
                    own = true;
                }
                return shared;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);

        /// <summary>There is no GPU to upload to: the pixels set are already what is read.</summary>
        public void Apply()
        {
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            }
            return block;
        }

        public Color32[] GetPixels32() => pixels.Select(c => (Color32)c).ToArray();
    }

    public class Sprite : Object
    {
        public Rect rect, textureRect;
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored in this stub, unlike Unity, where the sprite keeps it.
            return new Sprite { texture = texture, rect = rect, textureRect = rect };
        }
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Each frame is exactly 1/60 s in this stub, with no time scale; Unity measures real frame
        /// time and scales deltaTime but not unscaledDeltaTime.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float unscaledDeltaTime => deltaTime;
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only a left-button press set for this frame counts in this stub; other buttons never
        /// report down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down && button == 0;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory and last until DeleteAll or the process ends, unlike Unity,
        /// which saves them to disk.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// The URL is only logged in this stub; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>From the process's UI culture (LANG on Linux).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh")
                {
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                // Any language other than English or Chinese gives Unknown in this stub, while
                // Unity reports that language.
                return c.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is discarded in this stub; Unity's attribute keeps it.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>The player's world and frame loop (not a Unity API): the host and the tests build scenes and run frames with it.</summary>
    public static class PlayerLoop
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
            public IEnumerator routine;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Timer> invokes = new List<Timer>(), routines = new List<Timer>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static List<MonoBehaviour> pending;
        internal static string activeScene = "", nextScene;
        internal static AsyncOperation loading;
        static int frameCount;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>One frame: Start, Update, invokes, coroutines, destroys, then a scene swap if one was asked for.</summary>
        public static void Step()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in behaviours.ToList().Where(m => !m.started && m.awoken && Live(m)))
            {
                m.started = true;
                Call(m, "Start");
            }
            foreach (MonoBehaviour m in behaviours.ToList().Where(m => m.started && Live(m)))
            {
                Call(m, "Update");
            }
            foreach (Timer t in invokes.ToList())
            {
                if (!t.owner)
                {
                    invokes.Remove(t);
                }
                else if (Time.time >= t.due && invokes.Contains(t))
                {
                    if (t.rate < 0)
                    {
                        invokes.Remove(t);
                    }
                    t.due += t.rate;
                    Call(t.owner, t.method);
                }
            }
            foreach (Timer t in routines.ToList())
            {
                if (!t.owner || !t.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(t);
                }
                else if (frameCount >= t.frame && Time.time >= t.due)
                {
                    routines.Remove(t);
                    Resume(t);
                }
            }
            foreach (Object o in destroyQueue.ToList())
            {
                Kill(o);
            }
            destroyQueue.Clear();
            SwapScene();
            Input.down = false;
        }

        /// <summary>The end of a frame: a scene asked for replaces every object that is not kept.</summary>
        public static void SwapScene()
        {
            if (nextScene != null)
            {
                string scene = nextScene;
                nextScene = null;
                foreach (GameObject g in SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    Kill(g);
                }
                activeScene = scene;
                Build(SceneManagement.SceneManager.scenes[scene]);
                if (loading != null)
                {
                    loading.isDone = true;
                }
            }
        }

        /// <summary>Runs a builder; the objects it makes get Awake and OnEnable once it is done, as a loaded scene's do.</summary>
        public static void Build(Action build)
        {
            List<MonoBehaviour> outer = pending;
            pending = new List<MonoBehaviour>();
            build();
            List<MonoBehaviour> built = pending;
            pending = outer;
            Activate(built);
        }

        /// <summary>Makes an object and its children a prefab: outside the scene, with no lifecycle.</summary>
        public static GameObject Asset(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree(true))
            {
                objects.Remove(g);
                behaviours.RemoveAll(m => ReferenceEquals(m.gameObject, g));
                pending?.RemoveAll(m => ReferenceEquals(m.gameObject, g));
            }
            return prefab;
        }

        /// <summary>Destroys every object, kept ones too, and all timers: a new player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parentT is null).ToList())
            {
                Kill(g);
            }
            invokes.Clear();
            routines.Clear();
            destroyQueue.Clear();
            nextScene = null;
            DG.Tweening.DOTween.KillAll();
        }

        /// <summary>Awake once, then OnEnable while enabled, for behaviours whose objects are active.</summary>
        internal static void Activate(IEnumerable<MonoBehaviour> ms)
        {
            if (pending != null)
            {
                pending.AddRange(ms);
                return;
            }
            foreach (MonoBehaviour m in ms.ToList().Where(m => m && m.gameObject.activeInHierarchy))
            {
                if (!m.awoken)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                }
                if (m.enabled && m.gameObject.activeInHierarchy)
                {
                    Call(m, "OnEnable");
                }
            }
        }

        static bool Live(MonoBehaviour m) => m && m.enabled && m.gameObject.activeInHierarchy;

        internal static IEnumerable<GameObject> Active() => objects.ToList().Where(g => g.activeInHierarchy);

        internal static void Kill(Object o)
        {
            if (!o)
            {
                return;
            }
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform)
                {
                    Kill(child.gameObject);
                }
                g.transform.Attach(null);
                g.components.ForEach(c => c.destroyed = true);
                behaviours.RemoveAll(m => ReferenceEquals(m.gameObject, g));
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
            }
            o.destroyed = true;
        }

        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            Build(() =>
            {
                GameObject root = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                root.name += "(Clone)";
                place?.Invoke(root.transform);
            });
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = g.Add(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                Copy(child.gameObject, map).transform.Attach(g.transform);
            }
            return g;
        }

        /// <summary>Copies the serialized fields (lists and arrays as copies), pointing references into the source hierarchy at the clone's.</summary>
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        f.SetValue(target, Remap(f.GetValue(source), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is IList list)
            {
                IList copy = list is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(list.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (copy is Array)
                    {
                        copy[i] = Remap(list[i], map);
                    }
                    else
                    {
                        copy.Add(Remap(list[i], map));
                    }
                }
                return copy;
            }
            return value;
        }

        internal static void Resume(Timer t)
        {
            try
            {
                if (!t.routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            // Anything yielded other than WaitForSeconds resumes on the next frame in this stub.
            // In Unity, a yielded AsyncOperation waits until its operation is done.
            t.due = t.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            t.frame = frameCount + 1;
            routines.Add(t);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo mi))
            {
                methods[(type, name, parameters)] = mi = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            }
            return mi;
        }

        /// <summary>Calls a message method by name, as Unity does; an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour m, string method, object arg = null)
        {
            MethodInfo mi = Method(m.GetType(), method, arg == null ? 0 : 1);
            try
            {
                mi?.Invoke(m, arg == null ? null : new[] { Convert.ChangeType(arg, mi.GetParameters()[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}

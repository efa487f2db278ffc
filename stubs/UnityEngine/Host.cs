// Stand-in for the Unity engine (not Unity's code): the player loop, and the host's side of it,
// through which a host program registers scenes and prefabs, runs frames, gives input and reads
// the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Builds scene i's objects when SceneManager.LoadScene(i) runs.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<string> urls = new List<string>(), errors = new List<string>();
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
        internal static readonly Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>>();
        internal static int? pendingScene;
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Vector2 lastTouch;

        /// <summary>Back to a fresh start, as a new run of the game; saved preferences are read again.</summary>
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); resources.Clear(); coroutines.Clear(); touching.Clear();
            scenes.Clear(); urls.Clear(); errors.Clear(); GUI.lines.Clear();
            quit = false; pendingScene = null; PlayerPrefs.prefs = null; AudioListener.pause = false;
            Time.time = Time.realtimeSinceStartup = 0; Time.timeScale = 1;
            Input.axes.Clear(); Input.joysticks = new string[0];
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes.Clear();
        }

        /// <summary>Takes the object out of the scene as a prefab, listed in Resources under folder if given.</summary>
        public static GameObject Asset(GameObject prefab, string folder = null)
        {
            objects.Remove(prefab);
            prefab.inScene = false;
            if (folder != null)
            {
                if (!resources.ContainsKey(folder)) resources[folder] = new List<Object>();
                resources[folder].Add(prefab);
            }
            return prefab;
        }

        public static void LoadScene(int scene)
        {
            SceneManagement.SceneManager.LoadScene(scene);
            EndFrame();
        }

        public static void Tap(float x, float y) => GUI.tap = new Vector2(x, y);
        public static void Type(string text) => GUI.typed = text;
        public static void KeyDown(KeyCode key) => Input.keysDown.Add(key);
        public static void Stick(float horizontal, float vertical)
        {
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes["Horizontal"] = horizontal;
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes["Vertical"] = vertical;
        }
        public static void Controller(string name, float horizontal, float vertical)
        {
            Input.joysticks = new[] { name };
            Input.axes["Horizontal"] = horizontal;
            Input.axes["Vertical"] = vertical;
        }
        public static void Touch(TouchPhase phase, float x, float y)
        {
            Vector2 at = new Vector2(x, y);
            Vector2 delta = phase == TouchPhase.Began ? Vector2.zero : new Vector2(x - lastTouch.x, y - lastTouch.y);
            Input.touches = new[] { new Touch { phase = phase, position = at, deltaPosition = delta } };
            Input.mousePosition = at;
            lastTouch = at;
        }

        /// <summary>Calls what a uGUI button or slider calls: the public method of the first live component of that type.</summary>
        public static void Press(string component, string method, string value = null)
        {
            Component target = objects.Where(o => o.live).SelectMany(o => o.components).First(c => c.GetType().Name == component);
            MethodInfo m = target.GetType().GetMethod(method);
            object[] args = m.GetParameters().Select(p => Convert.ChangeType(value, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            m.Invoke(target, args);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !quit; i++) Frame();
        }

        /// <summary>
        /// One frame: 0.02 s of real time, 0.02 s times timeScale of game time. Start, then
        /// FixedUpdate and the physics step (skipped at timeScale 0), Update, coroutines, OnGUI;
        /// destroyed objects and a loaded scene take effect at its end.
        /// </summary>
        public static void Frame()
        {
            Time.realtimeSinceStartup += 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (AudioSource s in Live<AudioSource>()) s.Advance();
            for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Runs once a frame while time runs, so at timeScale 0.5 bodies still move 0.02 s a
            // frame, where Unity runs FixedUpdate as often as scaled time fills fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
                Physics();
            }
            foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
            // Only a WaitForSecondsRealtime holds a coroutine back, and any other yielded value
            // does not, where Unity waits, for instance, until a yielded WWW has finished.
            foreach (var c in coroutines.ToList())
                if (c.owner.gameObject.live && !(c.routine.Current is WaitForSecondsRealtime w && w.until > Time.realtimeSinceStartup))
                    Step(c.owner, c.routine);
            GUI.lines.Clear();
            GUI.color = Color.white;
            foreach (MonoBehaviour b in Behaviours())
            {
                // Called once a frame, where Unity calls OnGUI for layout, for repaint and for
                // each event.
                Call(b, "OnGUI");
                GUI.views.Clear();
            }
            GUI.tap = null;
            GUI.typed = null;
            Input.keysDown.Clear();
            // Touches last one frame, so a held finger must be given again each frame, unlike a
            // device, which reports it until it lifts.
            Input.touches = new Touch[0];
            EndFrame();
        }

        static void EndFrame()
        {
            bool load = pendingScene.HasValue;
            List<GameObject> gone = load ? objects.Where(o => !o.kept).Concat(doomed).Distinct().ToList() : doomed.ToList();
            doomed.Clear();
            foreach (GameObject o in gone)
            {
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>()) Call(b, "OnDestroy");
                o.destroyed = true;
                objects.Remove(o);
            }
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            if (load)
            {
                int scene = pendingScene.Value;
                pendingScene = null;
                // A scene with no registered builder throws here, where Unity logs an error and
                // keeps the current scene.
                scenes[scene]();
            }
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.live).SelectMany(o => o.components.OfType<T>()).ToList();
        static List<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.enabled).ToList();

        /// <summary>Runs a coroutine on to its next yield.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.routine == routine);
            try
            {
                if (routine.MoveNext()) coroutines.Add((owner, routine));
            }
            catch (Exception e) { Error(e); }
        }

        /// <summary>Calls a message method if the behaviour has one; what it throws is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Error(e.InnerException); }
        }

        static void Error(Exception e)
        {
            errors.Add(e.GetType().Name + ": " + e.Message);
            Debug.Log(e);
        }

        /// <summary>Velocities move the bodies; colliders whose boxes start to overlap, one being a trigger, get OnTriggerEnter.</summary>
        static void Physics()
        {
            // Only velocity moves bodies, with no gravity, drag or collision response, unlike
            // Unity's default Rigidbody.
            foreach (Rigidbody r in Live<Rigidbody>()) r.transform.position += r.velocity * Time.fixedDeltaTime;
            List<Collider> all = Live<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Unlike Unity, neither object needs a Rigidbody, and each box is the
                    // transform's position and localScale, without rotation or the collider's
                    // shape.
                    if (!(a.isTrigger || b.isTrigger) || !Overlap(a.transform, b.transform)) continue;
                    now.Add((a, b));
                    // Only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit as in
                    // Unity.
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, "OnTriggerEnter", b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, "OnTriggerEnter", a);
                }
            touching = now;
        }

        static bool Overlap(Transform a, Transform b) =>
            Mathf.Abs(a.position.x - b.position.x) * 2 < Mathf.Abs(a.localScale.x) + Mathf.Abs(b.localScale.x)
            && Mathf.Abs(a.position.y - b.position.y) * 2 < Mathf.Abs(a.localScale.y) + Mathf.Abs(b.localScale.y)
            && Mathf.Abs(a.position.z - b.position.z) * 2 < Mathf.Abs(a.localScale.z) + Mathf.Abs(b.localScale.z);

        /// <summary>The screen as text: the GUI lines, enabled canvases and texts, rendered objects, URLs opened, errors logged.</summary>
        public static string Describe()
        {
            var s = new StringBuilder();
            foreach (string line in GUI.lines) s.AppendLine(line);
            foreach (Canvas c in Live<Canvas>().Where(c => c.enabled)) s.AppendLine("Canvas " + c.name);
            foreach (Text t in Live<Text>().Where(t => t.enabled && (t.canvas == null || t.canvas.enabled)))
                s.AppendLine("Text " + t.name + " \"" + t.text + "\" " + t.color);
            foreach (Renderer r in Live<Renderer>())
                s.AppendLine("Object " + r.name + " " + r.transform.position + " " + r.transform.localScale + " " + r.material.color);
            foreach (string u in urls) s.AppendLine("URL " + u);
            foreach (string e in errors) s.AppendLine("Error " + e);
            return s.ToString();
        }
    }
}

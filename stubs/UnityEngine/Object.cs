// Stand-in for the Unity engine (not Unity's code): objects, components and behaviours, with only
// the members that the game calls. The player loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : Dead(this) && other == null;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            // Components are copied with MemberwiseClone, so arrays and other reference fields are
            // shared with the original. Unity instead gives the copy its own serialized fields.
            foreach (Component c in original.components.Where(c => !(c is Transform)))
                copy.Add(c.Copy());
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroying a component destroys its whole GameObject here, unlike Unity, which
            // removes only that component.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) Host.doomed.Add(go);
        }

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool active = true, kept, inScene = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public void SetActive(bool value) => active = value;
        internal bool live => active && !destroyed && inScene;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            // Awake is called whenever the object is in a scene, even if it is inactive, unlike
            // Unity, which delays Awake until the object becomes active.
            if (c is MonoBehaviour b && inScene) Host.Call(b, "Awake");
            return c;
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Host.Call(b, methodName);
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.live && o.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.live && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
        public bool isActiveAndEnabled => enabled && gameObject.live;
        internal override Component Copy()
        {
            Behaviour b = (Behaviour)base.Copy();
            b.started = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
    }
}

// A plain stand-in for the Unity engine, which is not rebuilt: the objects of a scene and their
// components, with only the members that the scripts call and that the host needs.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Copies a blank object, its name plus "(Clone)" and its transform, into the loaded scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            return copy;
        }
    }

    public class GameObject : Object
    {
        //every object of the loaded scene, dropped when a scene loads
        internal static readonly List<GameObject> loaded = new List<GameObject>();

        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            loaded.Add(this);
        }

        //active only while every parent is active too
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => active = value;

        public static GameObject Find(string name) => loaded.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent;

        //the scripts move only roots by these, and a root's world values are its local ones
        public Vector3 position { get => localPosition; set => localPosition = value; }
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        //the direct child of that name, or null
        public Transform Find(string name) => GameObject.loaded.Find(o => o.transform.parent == this && o.name == name)?.transform;
    }

    public class MonoBehaviour : Component
    {
        bool started;

        //called by the frame loop: Start once before the first Update, both by name as the engine does
        internal void RunFrame()
        {
            if (!started)
            {
                started = true;
                Call("Start");
            }
            Call("Update");
        }

        void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    /// <summary>
    /// Stands in for the sound device: Play records the source and its pitch in played.
    /// </summary>
    public class AudioSource : Component
    {
        public static readonly List<(AudioSource source, float pitch)> played = new List<(AudioSource source, float pitch)>();

        public float pitch = 1;

        public void Play() => played.Add((this, pitch));
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }
}

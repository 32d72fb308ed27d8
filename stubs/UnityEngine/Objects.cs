// Stand-in for the game engine's objects (not the engine itself): game objects, their components
// and scripts, only as far as src/ and the start use them. See Engine.cs for the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Copies the whole hierarchy with its components' field values; fields that point inside the
        /// original point at the copy's own parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = Copy(original, null, copies);
            foreach (KeyValuePair<object, object> pair in copies.Where(pair => pair.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsNotSerialized)
                        {
                            object value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value != null && copies.ContainsKey(value) ? copies[value] : value);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            // The root stays off until its fields are filled, so no Awake sees a half-made copy.
            copy.active = parent != null && original.active;
            copy.transform.parent = parent;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    Component added = (Component)Activator.CreateInstance(component.GetType());
                    added.gameObject = copy;
                    copy.components.Add(added);
                    copies[component] = added;
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>
        /// A game object leaves the scene at the end of the frame; a material holds nothing to free here.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.destroying.Add(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Awaken(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(component => component is T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Scripts get their messages (Awake, Start, FixedUpdate, Update, OnTriggerEnter2D,
    /// OnCollisionEnter2D) by name from Engine, private ones too.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.frame + (int)Math.Round(time / Time.deltaTime)));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(call => call.target == this && call.method == methodName);
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(call => call.target == this);
        }

        /// <summary>
        /// Runs the routine to its first yield at once; each later step comes at the end of a frame.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Engine.Send(this, methodName);
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, methodName, routine));
            }
        }

        public void StopCoroutine(string methodName)
        {
            Engine.coroutines.RemoveAll(routine => routine.owner == this && routine.method == methodName);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 eulerAngles;
        [NonSerialized]
        Transform parentTransform;
        [NonSerialized]
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// World position: the parent's position plus the local one (parents are never scaled or turned here).
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = eulerAngles + eulers;
        }
    }
}

// Stand-in for the Unity engine, which is not rebuilt here: only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        /// <summary>
        /// A settable field here; in Unity, activeSelf is read-only and is changed through
        /// SetActive.
        /// </summary>
        public bool activeSelf = true;
        public List<GameObject> children = new List<GameObject>();
        public List<Component> components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            parent?.children.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unlike Unity, which skips inactive objects by default, this gathers components from
        /// hidden children too.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            return this.components.OfType<T>().Concat(this.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;

        public override string ToString()
        {
            return this.text;
        }
    }

    public class Button : MonoBehaviour
    {
        public Action onClick;

        public void Press()
        {
            if (this.enabled)
                this.onClick?.Invoke();
        }
    }
}

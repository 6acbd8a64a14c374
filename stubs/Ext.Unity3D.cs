// Stand-in for the maker's Unity library Ext.Unity3D, which is not served: only the members called.
// The CDN is a local folder (WWWFileLoader.Root); a popup's class names its paths in PopupPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Ext.Unity3D
{
    public static class GameObjectExtension
    {
        public static T FindComponent<T>(this GameObject gameObject, string path) where T : class
        {
            if (path != null)
            {
                foreach (var name in path.Split('/'))
                {
                    gameObject = gameObject.children.Find(c => c.name == name);
                    if (gameObject == null)
                        return null;
                }
            }
            return gameObject.GetComponent<T>();
        }
    }
}

namespace Ext.Unity3D.Cdn.WWWFile
{
    public class DownloadPath
    {
        public string path;

        public DownloadPath(string path)
        {
            this.path = path;
        }
    }

    public static class WWWFileLoader
    {
        public static string Root;

        public static byte[] Load(DownloadPath download)
        {
            return File.ReadAllBytes(Path.Combine(Root, download.path));
        }
    }
}

namespace Ext.Unity3D.Sample
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PopupPathAttribute : Attribute
    {
        public string[] paths;

        public PopupPathAttribute(params string[] paths)
        {
            this.paths = paths;
        }
    }

    public class Popup : MonoBehaviour
    {
        public class Result
        {
            public bool isOk;
        }

        public delegate void CloseCallback(Popup pop, Result result);

        /// <summary>Open popups, oldest first, hidden ones too.</summary>
        public static List<Popup> Opened = new List<Popup>();

        public bool IsOK;
        private CloseCallback closeCallback;

        public static Popup Open(string path, object param, CloseCallback callback, GameObject parent = null)
        {
            var type = Array.Find(typeof(Popup).Assembly.GetTypes(), t => t.GetCustomAttribute<PopupPathAttribute>()?.paths.Contains(path) == true);
            var pop = (Popup)new GameObject(path, parent).AddComponent(type);
            pop.closeCallback = callback;
            Opened.Add(pop);
            pop.OnOpen(param);
            return pop;
        }

        protected virtual void OnOpen(object param)
        {
        }

        public void Show()
        {
            this.gameObject.activeSelf = true;
        }

        public void Hide()
        {
            this.gameObject.activeSelf = false;
        }

        public void Close(Result result = null)
        {
            Opened.Remove(this);
            this.closeCallback?.Invoke(this, result ?? new Result { isOk = this.IsOK });
        }
    }

    public static class LoadingIndicator
    {
        public static bool IsActive;

        public static void Active()
        {
            IsActive = true;
        }

        public static void Complete()
        {
            IsActive = false;
        }
    }
}

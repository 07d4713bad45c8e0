// Stand-in only, for the host that Unity's player would be: registers and loads scenes, makes
// prefabs and assets as the editor's files hold them, runs frames on the simulated clock and sends
// the player's mouse, trigger, pause and quit events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

        /// <summary>Loads a scene at once, between frames.</summary>
        public static void LoadScene(string name) { Engine.LoadNow(name); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Engine.Frame(FrameTime);
        }

        /// <summary>A prefab root: outside the scene, never awake; Instantiate makes live copies.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        /// <summary>An asset as its file holds it: named, filled, then enabled as when Unity loads it.</summary>
        public static T Asset<T>(string name, Action<T> fill) where T : ScriptableObject
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            fill(asset);
            Engine.Send(asset, "OnEnable");
            return asset;
        }

        public static IEnumerable<GameObject> Roots { get { return Engine.roots.ToList(); } }

        /// <summary>An object by path from a root, "/" between names, inactive ones included.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in Engine.roots.Where(r => r.name == parts[0]).ToList())
            {
                if (parts.Length == 1) return root;
                Transform found = root.transform.Find(parts[1]);
                if (found != null) return found.gameObject;
            }
            return null;
        }

        /// <summary>Sends OnMouseDown, OnMouseDrag or OnMouseUp as Unity does: only to an active object with an enabled collider.</summary>
        public static bool Mouse(GameObject go, string message)
        {
            Collider2D collider = go.GetComponent<Collider2D>();
            if (!go.activeInHierarchy || collider == null || !collider.enabled) return false;
            Send(go, message);
            return true;
        }

        public static void Trigger(GameObject go, string tag)
        {
            GameObject other = new GameObject("Trigger", true) { tag = tag };
            Send(go, "OnTriggerEnter2D", other.AddComponent<BoxCollider2D>());
        }

        public static void Pause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

        public static void Quit() { Engine.SendToAll("OnApplicationQuit"); }

        /// <summary>Ends the world as an unload would: every object, persistent ones too.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Engine.roots.ToList()) Engine.DestroyNow(root);
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.destroyQueue.Clear();
            Engine.pendingScene = null;
        }

        static void Send(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.live) Engine.Send(b, message, args);
        }
    }
}

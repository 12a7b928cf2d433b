// Stand-in for the Unity engine: the player loop the host drives, the keyboard and the console.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame: Start to each behaviour not yet started, then Update to each still enabled.
        public static void Frame(params KeyCode[] keysDown)
        {
            var behaviours = GameObject.sceneComponents.OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            Input.keysDown = keysDown;
            foreach (var behaviour in behaviours)
            {
                if (behaviour == null || behaviour.started) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour != null && behaviour.enabled) Send(behaviour, "Update");
            }
            Input.keysDown = new KeyCode[0];
        }

        // Ends the game: OnApplicationQuit to each live behaviour, then every object left is destroyed.
        public static void Quit()
        {
            foreach (var behaviour in GameObject.sceneComponents.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour != null) Send(behaviour, "OnApplicationQuit");
            }
            foreach (var gameObject in GameObject.scene.ToList()) Object.Destroy(gameObject);
        }

        // Calls the message's method, public or not, as Unity does.
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                method.Invoke(behaviour, null);
                return;
            }
        }
    }

    public enum KeyCode
    {
        Space = 32
    }

    public static class Input
    {
        internal static KeyCode[] keysDown = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(keysDown, key) >= 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}

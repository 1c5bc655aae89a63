// Stand-in for the Unity engine (not Unity's code): the player loop, one frame at a time, and the screen drawn as text;
// with time, input, screen, application and log. The host (the start) builds the scene and calls Frame and Draw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<string> drawn = new List<string>(), lines = new List<string>(), said = new List<string>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Vector2 mousePosition;

        // Building a new scene replaces the one before, as loading a scene does in Unity.
        public static void NewScene()
        {
            objects.Clear(); components.Clear(); started.Clear();
            drawn.Clear(); lines.Clear(); said.Clear();
            Time.time = 0f;
            Input.touches = new Touch[0];
            mousePosition = new Vector2();
        }

        // Start, Update, render (OnPostRender), then OnGUI for each input event, newest component first, and for Repaint.
        public static void Frame(params Event[] events)
        {
            Time.time += Time.deltaTime;
            foreach (Component c in Live())
                if (started.Add(c))
                    Send(c, "Start");
            foreach (Component c in Live())
                Send(c, "Update");
            lines.Clear();
            foreach (Camera cam in Live().OfType<Camera>())
                foreach (Component c in Live().Where(c => c.gameObject == cam.gameObject))
                    Send(c, "OnPostRender");
            foreach (Event e in events)
            {
                mousePosition = e.mousePosition;
                OnGUI(e);
            }
            drawn.Clear();
            OnGUI(new Event { type = EventType.Repaint, mousePosition = mousePosition });
            Event.current = null;
        }

        static void OnGUI(Event e)
        {
            Event.current = e;
            foreach (Component c in Live().Reverse())
                Send(c, "OnGUI");
        }

        static Component[] Live() =>
            components.Where(c => c.gameObject.active && !(c is Behaviour b && !b.enabled)).ToArray();

        // A message is the method of that name on the component's class or its nearest base that declares one.
        internal static void Send(Component c, string message)
        {
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                methods[(c.GetType(), message)] = m;
            }
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static bool Sees(Camera cam, Component c) => (cam.cullingMask & 1 << c.gameObject.layer) != 0;

        // The screen as text: what each enabled camera shows, what OnGUI drew, and what was said since the last call.
        public static string Draw()
        {
            var s = new StringBuilder($"-- {Time.time:0.###} s, screen {Screen.width} x {Screen.height} --\n");
            foreach (Camera cam in Live().OfType<Camera>())
            {
                s.Append($"{cam.name}: at {cam.transform.position} rotation {cam.transform.rotation.eulerAngles} fov {cam.fieldOfView:0.##}\n");
                foreach (Renderer r in Live().OfType<Renderer>().Where(r => Sees(cam, r)))
                {
                    s.Append($"  shows {r.name}");
                    if (r.transform.rotation != Quaternion.identity)
                        s.Append($" rotation {r.transform.rotation.eulerAngles}");
                    if (r.material.properties.TryGetValue("_MainTex", out object offset) && offset is Vector2 o && (o.x != 0f || o.y != 0f))
                        s.Append($" texture offset {o}");
                    s.Append('\n');
                }
                foreach (GUITexture g in Live().OfType<GUITexture>().Where(g => Sees(cam, g)))
                    s.Append($"  gui texture {g.name}: {g.texture?.name} {g.GetScreenRect()}\n");
            }
            s.Append("OnGUI drew:\n");
            foreach (string d in drawn.Concat(lines))
                s.Append($"  {d}\n");
            foreach (string d in said)
                s.Append($"{d}\n");
            said.Clear();
            return s.ToString();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/32 s in this stub, so each Frame adds 0.03125 to Time.time; in Unity
        /// deltaTime is the measured length of the last frame and varies.
        /// </summary>
        public static float deltaTime => 1f / 32f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.said.Add($"log: {message}");
    }

    public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform;
        /// <summary>
        /// Always false in this stub, unlike Unity, where it is true when the game runs inside the
        /// Editor.
        /// </summary>
        public static bool isEditor => false;

        /// <summary>
        /// In this stub this only records the URL for the next Draw, whereas Unity hands it to the
        /// system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.said.Add($"opened {url}");
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        /// <summary>
        /// These are plain writable fields starting at 1024 x 768 in this stub; in Unity,
        /// Screen.width and height are read-only and report the actual display or window size.
        /// </summary>
        public static int width = 1024, height = 768;
        public static ScreenOrientation orientation;
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static DeviceOrientation deviceOrientation;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, ScrollWheel, Repaint }

    public class Event
    {
        public static Event current;
        public EventType type;
        public Vector2 mousePosition;
    }
}

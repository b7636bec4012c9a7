// Stand-in for the Unity engine (UnityEngine.dll): camera mapping, screen, GL lines, sprites, audio and
// input, with no renderer and no sound: each keeps the values set on it for the host to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPostRender;

        public static Camera main {
            get { return Engine.roots.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c); }
        }

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3((p.x - c.x) / halfWidth / 2 + 0.5f, (p.y - c.y) / orthographicSize / 2 + 0.5f, p.z - c.z);
        }
    }

    /// <summary>Keeps the lines drawn in the last frame.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public static readonly List<Vector3> lines = new List<Vector3>();
        public static void Begin(int mode) { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { lines.Add(v); }
        public static void End() { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader.name; }
        public void SetInt(string name, int value) { }
        public bool SetPass(int pass) { return true; }
    }

    /// <summary>A blank placeholder one unit wide.</summary>
    public class Sprite : Object
    {
        public Bounds bounds { get { return new Bounds { size = new Vector3(1, 1, 0) }; } }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public static class Resources
    {
        /// <summary>There is no art here: every asset is a blank placeholder named after its path.</summary>
        public static T Load<T>(string path) where T : Object {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, playOnAwake, isPlaying;
        public void Play(ulong delay = 0) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets one touch a frame; it counts as the mouse too.</summary>
    public static class Input
    {
        internal static Touch? touch;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index) {
            if (index != 0 || !touch.HasValue) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && touch.HasValue && touch.Value.phase == TouchPhase.Began; }

        /// <summary>The touch of the next frame (not a Unity API).</summary>
        public static void SetTouch(Vector2 position, TouchPhase phase) {
            touch = new Touch { position = position, phase = phase };
            mousePosition = position;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1 }
    public enum CullMode { Off = 0 }
    public enum CompareFunction { Always = 8 }
}

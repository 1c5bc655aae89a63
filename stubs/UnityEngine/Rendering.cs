// Stand-in for the Unity engine (not Unity's code): cameras, lights, renderers, materials, GUI textures and GL lines.
// Nothing is rasterised: Engine.Draw lists what each camera shows, and GL records its lines as text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader = new Shader();

        // A name, or shader source as LineRender hands it; nothing is compiled.
        public Material(string nameOrSource) { name = nameOrSource; }

        public void SetColor(string property, Color color) => properties[property] = color;
        public void SetFloat(string property, float value) => properties[property] = value;
        public void SetTextureOffset(string property, Vector2 offset) => properties[property] = offset;
        public void SetPass(int pass) { }
    }

    public class Renderer : Component
    {
        public Material material;
        public Bounds bounds;
    }

    public class Light : Behaviour
    {
        public int cullingMask = -1;
    }

    // A perspective camera: its transform, vertical fieldOfView in degrees and the screen's aspect.
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float fieldOfView = 60f;

        float TanHalfFov => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        static float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 point)
        {
            var local = new Vector3((2f * point.x / Screen.width - 1f) * TanHalfFov * Aspect, (2f * point.y / Screen.height - 1f) * TanHalfFov, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3((local.x / (local.z * TanHalfFov * Aspect) + 1f) * Screen.width / 2f,
                (local.y / (local.z * TanHalfFov) + 1f) * Screen.height / 2f, local.z);
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;

        // The object's position as a fraction of the screen plus pixelInset, y upward.
        public Rect GetScreenRect() =>
            new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
    }

    public class GUIText : Behaviour
    {
    }

    public static class GL
    {
        public const int LINES = 1;
        static readonly List<Vector3> vertices = new List<Vector3>();
        static Color color;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
        public static void Begin(int mode) => vertices.Clear();
        public static void Color(Color c) => color = c;

        public static void Vertex3(float x, float y, float z)
        {
            vertices.Add(new Vector3(x, y, z));
            if (vertices.Count % 2 == 0)
                Engine.lines.Add($"line {vertices[^2]} to {vertices[^1]} {color}");
        }

        public static void End() { }
    }
}

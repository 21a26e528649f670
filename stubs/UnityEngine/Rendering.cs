// Stand-in for the Unity engine: renderers, materials, line renderer, sprite, canvas, camera, quality settings and gizmos, plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        [NonSerialized] private Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }   // for the host; Unity builds materials from shaders

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] private bool ownMaterial;

        // Reading gives this renderer its own copy of the shared material (made once), as Unity does.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = false; }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds"); return; }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect { get { return Host.screenWidth / Host.screenHeight; } }

        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main { get { return Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        // Orthographic projection: the screen point maps onto the camera's view rectangle, looking along forward.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            float x = (pos.x / Host.screenWidth - 0.5f) * 2f * orthographicSize * aspect;
            float y = (pos.y / Host.screenHeight - 0.5f) * 2f * orthographicSize;
            return new Ray(t.position + t.right * x + t.up * y, t.forward);
        }
    }

    public static class QualitySettings
    {
        private static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    // Editor-only drawing: does nothing in a player.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

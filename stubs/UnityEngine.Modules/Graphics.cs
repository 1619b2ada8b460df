// Stand-in for Unity's rendering types used by the game (UnityEngine.Renderer and its kinds, Material, Shader, Sprite,
// Texture2D, Camera, CanvasGroup, ParticleSystem, Animator). Nothing is drawn or animated: each holds the values
// the scripts set and read. Written for this project from the calls its scripts make.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private Shader() { }

        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private const string COLOR = "_Color";
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            name = shader.name;
        }

        public Material(Material source)
        {
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            foreach (KeyValuePair<string, Color> pair in source.m_Colors)
                m_Colors[pair.Key] = pair.Value;
        }

        public Vector2 mainTextureOffset { get; set; }

        public Color color
        {
            get => GetColor(COLOR);
            set => SetColor(COLOR, value);
        }

        public void SetColor(string name, Color value) => m_Colors[name] = value;

        public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color value) ? value : Color.white;
    }

    public class Texture2D : Object { }

    public sealed class Sprite : Object { }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        /// <summary>The renderer's material; one with the default shader is made when none was given.</summary>
        public Material material
        {
            get => m_Material ?? (m_Material = new Material(Shader.Find("Standard")));
            set => m_Material = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);
        [SerializeField] private bool m_FlipX;
        [SerializeField] private bool m_FlipY;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public Vector2 size { get => m_Size; set => m_Size = value; }
        public bool flipX { get => m_FlipX; set => m_FlipX = value; }
        public bool flipY { get => m_FlipY; set => m_FlipY = value; }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private Color m_BackgroundColor = Color.black;

        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }

        /// <summary>The first active and enabled camera.</summary>
        public static Camera main => StandIn.Engine.FindActive<Camera>();
    }

    /// <summary>Fades and blocks a UI subtree; Selectables read interactable from it.</summary>
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] private bool m_EmissionEnabled = true;

        [System.NonSerialized] private bool m_Playing;

        public bool isPlaying => m_Playing;

        public EmissionModule emission => new EmissionModule(this);

        public void Play() => m_Playing = true;

        public void Stop() => m_Playing = false;

        /// <summary>Removes the emitted particles; there are none to keep here.</summary>
        public void Clear() { }

        /// <summary>A view on the system's emission settings, as in Unity: writes go to the system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled
            {
                get => m_System.m_EmissionEnabled;
                set => m_System.m_EmissionEnabled = value;
            }
        }
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> m_Triggers = new HashSet<string>();

        public bool isInitialized => isActiveAndEnabled;

        public void SetTrigger(string name) => m_Triggers.Add(name);

        /// <summary>Back to the default state: pending triggers are dropped.</summary>
        public void Rebind() => m_Triggers.Clear();
    }
}

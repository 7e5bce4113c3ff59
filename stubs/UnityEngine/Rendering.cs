// Stand-in for Unity's rendering (Renderer and its kinds, Material, Texture, RenderTexture, Sprite, Camera, TextMesh, GUISkin,
// QualitySettings, Screen): nothing is drawn; objects keep what the game sets, and a camera maps points through its transform.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        readonly System.Collections.Generic.Dictionary<string, float> m_Floats = new System.Collections.Generic.Dictionary<string, float>();
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
    }

    public partial class Texture : Object
    {
        public int width;
        public int height;
    }

    public partial class Texture2D : Texture
    {
    }

    public partial class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        public void DiscardContents() { }
        public void Release() { }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;

        public Material material
        {
            // A renderer with no material gets a new blank Material on first read; Unity's getter
            // instead returns this renderer's own copy of its assigned material.
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class TextMesh : Component
    {
        public string text = "";
    }

    public partial class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.gameObject.tag == "MainCamera") return camera;
                }
                return null;
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float halfH = HalfHeight(local.z);
            return new Vector3((local.x / (halfH * aspect) + 1f) * 0.5f * pixelWidth, (local.y / halfH + 1f) * 0.5f * pixelHeight, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x / pixelWidth * 2f - 1f) * halfH * aspect, (position.y / pixelHeight * 2f - 1f) * halfH, position.z);
            return transform.TransformPoint(local);
        }

        public void Render() { }
    }

    public partial class GUISkin : Object
    {
    }

    public static partial class QualitySettings
    {
        static int level = 2;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public static partial class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, so pixelWidth, aspect and the screen-point mappings never follow a
        /// real window; Unity reports the current window or display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}

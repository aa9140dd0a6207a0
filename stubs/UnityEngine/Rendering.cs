// Stand-in for Unity's rendering types (UnityEngine): Renderer, SpriteRenderer, Material, Shader, Sprite,
// Texture, Texture2D, RenderTexture, Camera, Canvas, CanvasGroup and RectTransformUtility. They keep the
// values set and draw nothing; the screen mapping is that of an orthographic camera over the whole screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        internal Material()
        {
        }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        Shader()
        {
        }

        /// A stable id per property name for the life of the program.
        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id))
                {
                    id = ids.Count + 1;
                    ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Texture : Object
    {
        internal Texture()
        {
        }

        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        /// A blank texture, as Resources makes for art that no file holds.
        Texture2D() : this(1, 1)
        {
        }

        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        RenderTexture()
        {
        }
    }

    public sealed class Sprite : Object
    {
        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite();
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool isEnabled = true;
        Material instance;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// This renderer's own material, made at the first use as Unity instantiates it.
        public Material material
        {
            get
            {
                if (instance == null) instance = new Material();
                return instance;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite spriteField;
        [SerializeField] Color colorField = Color.white;
        [SerializeField] bool flipXField;
        [SerializeField] Vector2 sizeField = new Vector2(1f, 1f);

        public Sprite sprite
        {
            get { return spriteField; }
            set { spriteField = value; }
        }

        public Color color
        {
            get { return colorField; }
            set { colorField = value; }
        }

        public bool flipX
        {
            get { return flipXField; }
            set { flipXField = value; }
        }

        public Vector2 size
        {
            get { return sizeField; }
            set { sizeField = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float orthographicSizeField = 5f;
        [SerializeField] Color backgroundColorField;
        [SerializeField] RenderTexture targetTextureField;

        /// The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.Objects())
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    foreach (Camera camera in go.GetComponents<Camera>())
                    {
                        if (camera.enabled) return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return orthographicSizeField; }
            set { orthographicSizeField = value; }
        }

        public Color backgroundColor
        {
            get { return backgroundColorField; }
            set { backgroundColorField = value; }
        }

        public RenderTexture targetTexture
        {
            get { return targetTextureField; }
            set { targetTextureField = value; }
        }

        public void Render()
        {
        }

        /// Screen pixels per world unit: the screen's height spans twice the orthographic size.
        internal float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float alphaField = 1f;

        public float alpha
        {
            get { return alphaField; }
            set { alphaField = value; }
        }
    }

    /// With no camera, world units are screen pixels (an overlay canvas); with one, the camera's
    /// orthographic view over the whole screen maps them.
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 c = cam.transform.position;
            float k = cam.PixelsPerUnit;
            return new Vector2((worldPoint.x - c.x) * k + Screen.width / 2f, (worldPoint.y - c.y) * k + Screen.height / 2f);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Vector3 c = cam.transform.position;
                float k = cam.PixelsPerUnit;
                world = new Vector3((screenPoint.x - Screen.width / 2f) / k + c.x, (screenPoint.y - Screen.height / 2f) / k + c.y, rect.position.z);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

// Stand-in for UnityEngine rendering: renderers, materials, sprites, textures, fonts, lights; values only, no drawing.
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    // Blank: a size and no pixels.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Font : Object
    {
    }

    // field types only: src names no value
    public enum FontStyle
    {
    }

    public enum FogMode
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public static class Graphics
    {
        // Image effects draw nothing here.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    // The namespace is only imported by src; it needs one type to exist in the assembly.
    public enum ShadowCastingMode
    {
    }
}

namespace UnityEngine.WSA
{
    // The namespace is only imported by src; it needs one type to exist in the assembly.
    public delegate void AppCallbackItem();
}

// A plain stand-in for the game engine's rendering parts the game touches: sprites, renderers,
// materials, shaders, cameras and the blur image effect. Nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Component
    {
        public float widthMultiplier { get; set; } = 1;
    }

    public class Material : Object
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && cam.enabled && cam.gameObject.InScene && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Shader blurShader;
    }
}

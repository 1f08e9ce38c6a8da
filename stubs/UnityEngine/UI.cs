// Stand-in for the Unity engine (not Unity): UI Text and Image, TextMeshPro and the SceneManager.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        private float fill = 1f;
        public Color color = Color.white;

        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The scene is unloaded and the host builds the new one at the end of the frame
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
    }
}

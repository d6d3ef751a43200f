// Stands in for Unity's UI and scene management: only what the scripts in src/ call.

namespace UnityEngine.UI
{
    public class Image
    {
        public Sprite sprite;
    }

    public class Text
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}

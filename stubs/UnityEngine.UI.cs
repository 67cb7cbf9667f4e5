// Stand-in for the Unity engine's UI and scene modules (UnityEngine.UI, UnityEngine.SceneManagement): texts and
// images as data, and scene loading over the host's scene builders. Only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Font font;
        public Color color = Color.black;
    }

    public class Image : Component
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite && transform is RectTransform r)
            {
                r.rect = new Rect(-sprite.rect.width / 2, -sprite.rect.height / 2, sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class RawImage : Component
    {
        public Texture texture;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        /// <summary>The scene's top objects; those kept by DontDestroyOnLoad are not the scene's.</summary>
        public GameObject[] GetRootGameObjects() => PlayerLoop.objects.Where(g => g.transform.parent is null && !g.kept).ToArray();
    }

    public static class SceneManager
    {
        /// <summary>What each scene holds, by name: the host's builders (not a Unity API).</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.activeScene };

        /// <summary>The swap happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
                return null;
            }
            PlayerLoop.nextScene = sceneName;
            return PlayerLoop.loading = new AsyncOperation();
        }
    }
}

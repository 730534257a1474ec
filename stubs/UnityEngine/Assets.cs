// Stand-in of the Unity engine (not Unity's code): asset bundles and the assets, components,
// attributes, scenes and video player that the game uses. There is no physics, sound or video:
// the host delivers trigger and collision messages, and sources and players only keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host, the editor's part: packs assets under their paths into a bundle file.</summary>
        public static void Build(string path, IDictionary<string, Object> assets)
        {
            var writer = new Serializer.Writer(o => true);
            var names = new JsonObject();
            foreach (var pair in assets) names[pair.Key.ToLowerInvariant()] = writer.Ref(pair.Value)["ref"].GetValue<int>();
            File.WriteAllText(path, new JsonObject { ["assets"] = names, ["objects"] = writer.Objects() }.ToJsonString());
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            if (loaded.Any(b => b.name == bundle.name))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var root = JsonNode.Parse(File.ReadAllText(path));
            var table = new Serializer.Reader(root["objects"].AsArray(), new Object[0]).Read();
            foreach (var asset in table.OfType<ScriptableObject>()) Engine.Send(asset, "Awake", null);
            foreach (var pair in root["assets"].AsObject()) bundle.assets[pair.Key] = table[pair.Value.GetValue<int>()];
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundle[] GetAllLoadedAssetBundles() => loaded.ToArray();

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (var bundle in loaded.ToArray()) bundle.Unload(unloadAllObjects);
        }

        public string[] GetAllAssetNames() => assets.Keys.ToArray();

        /// <summary>Takes the asset's path or its file name without extension.</summary>
        public Object LoadAsset(string name)
        {
            return assets.FirstOrDefault(a => string.Equals(a.Key, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(a.Key), name, StringComparison.OrdinalIgnoreCase)).Value;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name) as T;

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (var asset in assets.Values) asset.destroyed = true;
            }
            destroyed = true;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        [SerializeField] string m_Text;

        public string text => m_Text;

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Text = text;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool freezeRotation;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>What a collision message carries: the other object.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        [SerializeField] List<Sprite> packables = new List<Sprite>();

        /// <summary>Host, the editor's part: packs sprites into the atlas.</summary>
        public void Add(params Sprite[] sprites) => packables.AddRange(sprites);

        /// <summary>
        /// Returns the packed sprite itself, while Unity's GetSprite returns a clone of it.
        /// </summary>
        public Sprite GetSprite(string name) => packables.FirstOrDefault(s => s.name == name);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>There are no scenes to load: LoadScene only makes the name the active scene's.</summary>
    public static class SceneManager
    {
        internal static string activeScene = "";

        public static void LoadScene(string sceneName)
        {
            activeScene = sceneName;
            Debug.Log("LoadScene: " + sceneName);
        }

        public static Scene GetActiveScene() => new Scene { name = activeScene };
    }
}

namespace UnityEngine.Video
{
    /// <summary>Plays for length seconds, one frame a frame, then raises loopPointReached and stops.</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;
        public float length;
        public long frame;
        bool ticking;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (!ticking) Engine.tickers.Add(Advance);
            ticking = true;
        }

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            frame = 0;
        }

        bool Advance()
        {
            ticking = isPlaying && !destroyed;
            if (!ticking) return false;
            frame++;
            if (frame * Time.deltaTime < length - 1e-4f) return true;
            isPlaying = ticking = false;
            loopPointReached?.Invoke(this);
            return false;
        }
    }
}

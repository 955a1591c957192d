// Stands in for the Unity engine's components, input, saved settings and UI that the game's scripts
// call. There is no art, sound or renderer: each keeps the state that the scripts set and read.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No animation assets exist: Play makes a state current until the next Play.
    /// </summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private int state;

        // Not in Unity: the current state's name, for the host to print.
        public string currentStateName => names.GetValueOrDefault(state, "");

        // FNV-1a, so a name gives the same number in every run.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
                hash = (hash ^ c) * 16777619;
            names[(int)hash] = name;
            return (int)hash;
        }

        public void Play(int stateNameHash) => state = stateNameHash;

        public void Play(string stateName) => Play(StringToHash(stateName));

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        private readonly int state;

        public AnimatorStateInfo(int state) => this.state = state;

        public bool IsName(string name) => Animator.StringToHash(name) == state;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    /// <summary>
    /// A 1 x 1 box centred on its object's position.
    /// </summary>
    public class Collider2D : Behaviour { }

    public struct RaycastHit2D
    {
        public Vector2 normal;
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public float aspect;

        public Camera() => main = this;
    }

    public enum KeyCode { Escape }

    /// <summary>
    /// What the host sets for one frame: the frame clears the presses after its Update.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        internal static void Clear()
        {
            mouseDown = mouseUp = false;
            keyDown = null;
        }
    }

    /// <summary>
    /// Values live in memory; Save writes them all to PlayerPrefs.txt in the working directory,
    /// which the first access of a later run reads back.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;

        public static void SetInt(string key, int value) => Values[key] = value.ToString();

        public static string GetString(string key) => Values.GetValueOrDefault(key, "");

        public static void SetString(string key, string value) => Values[key] = value;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save() => File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "\t" + pair.Value));

        public static void DeleteAll() => Values.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour { }

    public class Button : Behaviour { }
}

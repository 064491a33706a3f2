// Stand-in for Unity: rendering, audio, UI, the screen and display settings, the application and the cursor.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class Material
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// Unity keeps an offset for any texture property name. Here every name other than _MainTex
        /// is ignored.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public bool HasColor(string name) => values.TryGetValue(name, out var v) && v is Color;
        public Color GetColor(string name) => HasColor(name) ? (Color)values[name] : default;
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public override string ToString() => string.Join(", ", values.Select(kv => $"{kv.Key}={kv.Value}"));
    }

    /// <summary>Draws nothing; keeps its material and its property block.</summary>
    public class Renderer : Behaviour
    {
        Material shared;
        internal MaterialPropertyBlock block = new MaterialPropertyBlock();
        public Material material { get => shared ??= new Material(); set => shared = value; }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.values.Clear();
            foreach (var kv in block.values) properties.values[kv.Key] = kv.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            foreach (var kv in properties.values) block.values[kv.Key] = kv.Value;
        }

        internal override Component CloneFor(GameObject go)
        {
            var r = (Renderer)base.CloneFor(go);
            r.shared = shared == null ? null : new Material { color = shared.color, mainTextureOffset = shared.mainTextureOffset };
            r.block = new MaterialPropertyBlock();
            return r;
        }
    }

    /// <summary>Draws nothing.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    /// <summary>A blank, named clip.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>The speaker's stand-in: prints one line for each clip it starts playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            if (clip != null) Console.WriteLine($"[sound] {clip.name}{(loop ? " (looping)" : "")}");
        }

        /// <summary>
        /// Unlike Unity's Stop, this one ends nothing, since Play here only prints a line.
        /// </summary>
        public void Stop() { }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Console.WriteLine($"[sound] {clip.name}");
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => $"{width} x {height}";
    }

    /// <summary>A stand-in display.</summary>
    public static class Screen
    {
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 },
        };
        public static Resolution currentResolution { get; private set; } = resolutions[1];
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 5;
        public static int vSyncCount = 1;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void Quit() => Engine.quit = true;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { public float fillAmount = 1f; }
    public class Slider : Behaviour { public float value; }
}

namespace UnityEngine.Audio
{
    /// <summary>Named by the settings menu's usings only.</summary>
    public class AudioMixer : Object { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour { public string text = ""; }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public List<string> options = new List<string>();
        public int value;
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> newOptions) => options.AddRange(newOptions);
        /// <summary>
        /// Unity's dropdown redraws its caption from the chosen option here. This stub shows
        /// nothing, so the call has no effect.
        /// </summary>
        public void RefreshShownValue() { }
    }
}

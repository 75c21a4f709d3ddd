// Stand-in for the Unity engine (the host program, not rebuilt): values, physics parts, audio,
// settings and the static services that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static implicit operator Vector3(Vector2 _value)
        {
            return new Vector3(_value.x, _value.y, 0);
        }

        public static implicit operator Vector2(Vector3 _value)
        {
            return new Vector2(_value.x, _value.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
    }

    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }
    }

    public enum ConfigurableJointMotion { Locked, Limited }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
    }

    public class ConfigurableJoint : Component
    {
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Limited, angularYMotion = ConfigurableJointMotion.Limited;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();

        public static bool HasKey(string _key)
        {
            return prefs.ContainsKey(_key);
        }

        public static int GetInt(string _key)
        {
            return prefs.TryGetValue(_key, out int _value) ? _value : 0;
        }

        public static void SetInt(string _key, int _value)
        {
            prefs[_key] = _value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogError(object _message)
        {
            Console.WriteLine("Error: " + _message);
        }
    }

    public static class Mathf
    {
        public static float Floor(float _value)
        {
            return (float)Math.Floor(_value);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static int loadedLevel { get { return 0; } }

        /// <summary>The scene is unloaded and built again at the end of this frame.</summary>
        public static void LoadLevel(int _level)
        {
            Engine.reload = true;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
}

namespace UnityEngine.UI
{
    using System.Linq;

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);

        /// <summary>No renderer here: the alpha is set at once.</summary>
        public void CrossFadeAlpha(float _alpha, float _duration, bool _ignoreTimeScale)
        {
            color.a = _alpha;
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
        public ToggleGroup group;
    }

    public class ToggleGroup : Behaviour
    {
        public IEnumerable<Toggle> ActiveToggles()
        {
            return Engine.Live().OfType<Toggle>().Where(t => t.group == this && t.isOn);
        }
    }
}

// Stand-in for the engine's sound, animation, particles, camera and immediate-mode GUI (UnityEngine).
// Nothing is rendered or heard: sounds print their clip's name, GUI labels are kept for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept: Unity allocates sample data from the length, channels and
        /// frequency, while this stub ignores those arguments and stream.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;

        public void Play()
        {
            if (!playing && clip != null) Console.WriteLine("play: " + clip.name);
            playing = clip != null;
        }

        public void Stop()
        {
            if (playing) Console.WriteLine("stop: " + clip.name);
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Console.WriteLine("sound: " + clip?.name);
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public float rateOverTime { get => system.emissionRate; set => system.emissionRate = value; }
        }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub does not check
        /// enabled.
        /// </summary>
        public static Camera main => Engine.ActiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Engine.guiLabels.Add(text);
    }
}

// Stand-in for the Unity engine: camera, canvas, animator, particles, audio and render settings.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // An orthographic camera of one world unit a pixel, looking down its forward axis from the centre of the screen.
    public class Camera : Behaviour
    {
        /// <summary>
        /// These are fixed defaults that can be set, whereas Unity's pixelWidth and pixelHeight are
        /// read-only and follow the screen.
        /// </summary>
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public static Camera main
        {
            // Takes the first active and enabled camera of any tag, whereas Unity's Camera.main
            // picks the first enabled camera tagged MainCamera.
            get { return PlayerLoop.FindAll<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(local.x + pixelWidth / 2f, local.y + pixelHeight / 2f, local.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters;

        public bool GetBool(string name)
        {
            return parameters != null && parameters.TryGetValue(name, out bool value) && value;
        }

        /// <summary>
        /// An unknown name is simply added here, whereas Unity's Animator only sets parameters its
        /// controller defines and warns for others.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            parameters = parameters ?? new Dictionary<string, bool>();
            parameters[name] = value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;
        bool playing;
        bool emissionEnabled = true;
        float playStartTime;

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public bool isEmitting
        {
            get { return playing && emissionEnabled && (loop || Time.time - playStartTime < duration); }
        }

        public void Play()
        {
            playing = true;
            playStartTime = Time.time;
        }

        public bool IsAlive()
        {
            return playing && (loop || Time.time - playStartTime < duration + startLifetime);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays by game time: the clip's position runs on from Play, and a clip that does not loop stops at its end.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        float level = 1f;
        bool playing;
        float startTime;
        float pausedAt;

        float Elapsed
        {
            get { return (Time.time - startTime) * pitch; }
        }

        public float volume
        {
            get { return level; }
            set { level = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return playing && (loop || Elapsed < clip.length); }
        }

        public float time
        {
            get { return !playing ? pausedAt : loop ? Elapsed % clip.length : Mathf.Clamp(Elapsed, 0f, clip.length); }
        }

        public void Play()
        {
            startTime = Time.time - pausedAt / pitch;
            playing = true;
        }

        public void Pause()
        {
            pausedAt = time;
            playing = false;
        }

        public void Stop()
        {
            pausedAt = 0f;
            playing = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}

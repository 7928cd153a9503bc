// Stand-in for the Unity engine: the camera, the sound device and the renderer's parts, kept as
// data; a sound that plays prints one line.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A perspective camera with a field of view of 60 degrees over the host's screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            float height = MathF.Tan(30 * Mathf.Deg2Rad), width = height * Host.ScreenWidth / Host.ScreenHeight;
            Vector3 local = new Vector3((2 * position.x / Host.ScreenWidth - 1) * width, (2 * position.y / Host.ScreenHeight - 1) * height, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    /// <summary>
    /// Keeps the values it is given; a trigger reads as true once set.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float spatialBlend;
        public float minDistance = 1, maxDistance = 500;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"♪ {gameObject.name}: {clip?.name} (volume {volume.ToString("0.###", CultureInfo.InvariantCulture)})");
        }

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>Seconds.</summary>
        public double length;
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}

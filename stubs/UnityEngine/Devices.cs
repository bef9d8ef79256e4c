// Stand-in for the Unity engine's assets, devices and services: sprites, audio, particles, movies,
// camera, 2D colliders, canvas groups, PlayerPrefs and scene loading. There is no device here: each
// keeps what it was told so the host and the tests can see it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder image: only its name.</summary>
    public class Sprite : Object { }

    /// <summary>A blank placeholder sound: only its name.</summary>
    public class AudioClip : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The stand-in's own: every one-shot played, in order.</summary>
        public readonly List<AudioClip> OneShots = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => OneShots.Add(oneShot);
    }

    public class ParticleSystem : Component
    {
        /// <summary>The stand-in's own: how many times Play was called.</summary>
        public int PlayCount { get; private set; }

        public void Simulate(float t, bool withChildren, bool restart) { }
        public void Play() => PlayCount++;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        /// <summary>The stand-in's own: the last movie played and how many were played.</summary>
        public static string LastMovie { get; private set; }
        public static int MoviesPlayed { get; private set; }

        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            LastMovie = path;
            MoviesPlayed++;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Screen pixels are world units one to one; z is the distance from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, transform.position.z + position.z);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>Ints and strings kept in a file in the working folder, so they outlive a run.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue("i:" + key, out string v) ? int.Parse(v) : defaultValue;

        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue("s:" + key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set("i:" + key, value.ToString());
        public static void SetString(string key, string value) => Set("s:" + key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "\t" + p.Value));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in the engine.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadAtEndOfFrame(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}

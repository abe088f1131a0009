// Plain stand-in for the Unity engine (the host): the built-in components that scripts read and
// set (renderers, camera, 2D colliders and point raycasts, particles, animator, animation, audio,
// mixer). Nothing is drawn or played; the state the code reads back is kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material((Shader)null);
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public int cullingMask = -1;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled); }
        }

        /// <summary>Orthographic view: the screen centre looks at the camera position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3((world.x - p.x) / unit + Screen.width / 2f, (world.y - p.y) / unit + Screen.height / 2f, world.z - p.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal virtual Rect LocalBounds { get { return new Rect(offset.x - 0.5f, offset.y - 0.5f, 1f, 1f); } }
        internal Rect WorldBounds
        {
            get
            {
                Rect r = LocalBounds;
                Vector3 a = transform.TransformPoint(new Vector3(r.xMin, r.yMin)), b = transform.TransformPoint(new Vector3(r.xMax, r.yMax));
                return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
            }
        }
        public bool OverlapPoint(Vector2 point) { return WorldBounds.Contains(point); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Rect LocalBounds { get { return new Rect(offset.x - size.x / 2, offset.y - size.y / 2, size.x, size.y); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Rect LocalBounds { get { return new Rect(offset.x - radius, offset.y - radius, 2 * radius, 2 * radius); } }
    }

    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        /// <summary>A point raycast: the topmost enabled collider under the point (sorting order, then nearest z).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Collider2D hit = OverlapPointAll(origin, layerMask).FirstOrDefault();
            return new RaycastHit2D { collider = hit, point = origin };
        }
        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers).FirstOrDefault(); }
        internal static IEnumerable<Collider2D> OverlapPointAll(Vector2 point, int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point))
                .OrderByDescending(c => c.GetComponent<Renderer>() is Renderer r && r ? r.sortingOrder : 0)
                .ThenBy(c => c.transform.position.z);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public bool playOnAwake = true;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { }
    }

    /// <summary>Keeps the parameters and the state played; it has no clips, so no animation events of its own.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public string CurrentState { get; private set; }
        public readonly List<string> Triggers = new List<string>();

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetTrigger(string name) { Triggers.Add(name); }
        public void ResetTrigger(string name) { Triggers.Remove(name); }
    }

    public class Animation : Behaviour
    {
        public string Played { get; private set; }
        public bool isPlaying { get { return Played != null; } }
        public bool Play() { Played = name; return true; }
        public bool Play(string animation) { Played = animation; return true; }
        public void Stop() { Played = null; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }

    namespace Audio
    {
        public class AudioMixerGroup : Object
        {
            public AudioMixer audioMixer { get; internal set; }
        }

        /// <summary>Keeps the exposed parameters that the code sets; groups are found by name path.</summary>
        public class AudioMixer : Object
        {
            [NonSerialized] readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
            [NonSerialized] readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
            public AudioMixerGroup outputAudioMixerGroup;

            public AudioMixer(params string[] groups)
            {
                foreach (string g in new[] { "Master" }.Concat(groups))
                    m_Groups.Add(new AudioMixerGroup { name = g, audioMixer = this });
            }
            public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
            public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
            public bool ClearFloat(string name) { return m_Values.Remove(name); }
            public AudioMixerGroup[] FindMatchingGroups(string subPath)
            {
                return m_Groups.Where(g => g.name == subPath || g.name.StartsWith(subPath) || ("Master/" + g.name).StartsWith(subPath)).ToArray();
            }
        }
    }
}

// Plain stand-in for the Unity engine (the host): the built-in components that scripts read and
// set (renderers, camera, 2D colliders and point raycasts, particles, animator, animation, audio,
// mixer). Nothing is drawn or heard; the state the code reads back is kept, and the animator's
// declared clips and the audio sources run on with the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the settable state of Unity's built-in components in fields and draws, hears and
    /// simulates nothing more; Physics2D finds colliders by their bounding rectangles, and Animator
    /// and AudioSource move on through their Advance methods.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material((Shader)null);
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// Only one material is kept: the getter gives a one-element array and the setter keeps the
        /// first, unlike Unity, where a renderer holds one material per submesh.
        /// </summary>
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
            // Ignores rotation and the orthographic flag, always mapping as an unrotated
            // orthographic camera; Unity also handles perspective cameras.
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
        /// <summary>
        /// A circle is tested by its bounding square, so points just outside the circle near its
        /// corners still count, unlike Unity.
        /// </summary>
        internal override Rect LocalBounds { get { return new Rect(offset.x - radius, offset.y - radius, 2 * radius, 2 * radius); } }
    }

    /// <summary>
    /// Has no points: it uses the base unit square around the offset, whereas Unity tests the
    /// polygon's shape.
    /// </summary>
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
            // Direction and distance are ignored and only colliders at the origin are found,
            // ordered by sorting order; Unity casts along the direction and reports hits by
            // distance.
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
        /// <summary>
        /// Pause leaves isStopped true here; in Unity a paused system is neither playing nor
        /// stopped.
        /// </summary>
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { }
    }

    /// <summary>
    /// Keeps the parameters and the state played. The clips that the host declares play as frames run
    /// and send their animation events to the object's scripts: a clip named as a state plays once
    /// Play enters it, one named "parameter=value" while that integer parameter has the value.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        [NonSerialized] AnimationClip m_Clip;
        [NonSerialized] float m_ClipTime;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public string CurrentState { get; private set; }
        public readonly List<string> Triggers = new List<string>();

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; m_Clip = null; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetTrigger(string name) { Triggers.Add(name); }
        public void ResetTrigger(string name) { Triggers.Remove(name); }

        /// <summary>A frame: the clip of the state (started anew when the state changes) moves on and
        /// sends the events it passes, as Unity's SendMessage does.</summary>
        internal void Advance(float deltaTime)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.name == CurrentState || c.name.Split('=') is string[] p && p.Length == 2 && GetInteger(p[0]).ToString() == p[1]);
            if (clip != m_Clip)
            {
                m_Clip = clip;
                m_ClipTime = 0f;
            }
            if (clip == null) return;
            float from = m_ClipTime;
            m_ClipTime += deltaTime * speed;
            foreach (AnimationEvent e in clip.events)
                if (e.time >= from && e.time < m_ClipTime) SendMessage(e.functionName);
        }
    }

    /// <summary>A clip as the scripts meet it: the animation events it sends, each a method name at a time.</summary>
    public class AnimationClip : Object
    {
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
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
        /// <summary>
        /// Does nothing, where Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }

        /// <summary>A frame of real time: a playing source moves on (times pitch); one that does not loop stops at the clip's end.</summary>
        internal void Advance(float deltaTime)
        {
            if (!isPlaying || clip == null) return;
            time += deltaTime * pitch;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else Stop();
        }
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

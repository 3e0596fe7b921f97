// A plain stand-in for the Unity engine: camera, sprites, animation and sound, with no renderer or audio device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string eventWhile;
        string eventMethod;
        float eventInterval;
        float eventTime;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name)
        {
            // No clips play here, so a trigger starts none.
        }

        /// <summary>Stand-in only: a clip event that calls method on this object every interval while the bool is set.</summary>
        public void AddClipEvent(string whileBool, string method, float interval)
        {
            eventWhile = whileBool;
            eventMethod = method;
            eventInterval = interval;
        }

        internal void Tick()
        {
            eventTime = eventMethod != null && GetBool(eventWhile) ? eventTime + Time.deltaTime : 0;
            if (eventTime >= eventInterval && eventTime > 0)
            {
                eventTime -= eventInterval;
                gameObject.Message(eventMethod);
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }
}

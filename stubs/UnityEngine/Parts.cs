// Stand-in for the Unity engine's renderer-side parts (SpriteRenderer, LineRenderer, ParticleSystem,
// Animator, AudioSource, CanvasGroup, Camera, AnimationCurve) and Input: they keep the values set
// on them and do nothing else; keys come from the host (Engine.PressKey), there are no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Component
    {
        public int positionCount;
        public float startWidth, endWidth;
        public Color startColor, endColor;

        public void SetPosition(int index, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying = true;

        public MainModule main { get { return new MainModule { system = this }; } }

        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Simulate(float t, bool withChildren) { }

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor { set { system.startColor = value.color; } }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient { color = color }; }
        }
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop, isPlaying;
        public AudioClip clip;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Camera : Behaviour
    {
        public static Camera main;

        /// <summary>
        /// The point is returned unchanged. Unity converts it through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class AnimationCurve
    {
        /// <summary>A straight curve from (0,0) to (1,1).</summary>
        public float Evaluate(float time) { return Mathf.Clamp(time, 0, 1); }
    }

    public enum KeyCode { Escape, LeftArrow, RightArrow }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// This always returns false, so no screen point ever hits a rectangle here.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return false; }
    }
}

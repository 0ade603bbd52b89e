// Stands in for the Unity engine: Debug, Screen, TextAnchor, attributes, and the components that
// only hold values here (AudioSource, Camera, Canvas) since nothing is drawn or played.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>A portrait phone screen, 1080 x 1920.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        internal const int SystemSetting = -2;
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>Holds its settings; plays nothing.</summary>
    public sealed class AudioSource : Behaviour
    {
        float volumeField = 1f;
        [NotCopied] internal bool isPlaying;

        public float volume { get { return volumeField; } set { volumeField = Math.Clamp(value, 0f, 1f); } }
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>No projection is modelled: world points are screen points.</summary>
    public sealed class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rectangle's world position (no camera projection).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect != null ? rect.position : Vector3.zero;
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return true;
        }
    }
}

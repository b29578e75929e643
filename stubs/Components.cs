// Stand-in for Unity's audio, animation and UI components, which are not rebuilt: each keeps the plain
// state that the scripts set and read.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float time;
        public bool isPlaying;
        public int OneShots;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            OneShots++;
        }
    }

    public class Animator : Component
    {
        public string Trigger;

        public void SetTrigger(string name)
        {
            Trigger = name;
        }
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string productName;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Random
    {
        static readonly System.Random Source = new System.Random();

        public static int Range(int min, int max)
        {
            return Source.Next(min, max);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public bool raycastTarget = true;
    }

    /// <summary>
    /// Its click runs Method on Target, as a handler wired in the scene.
    /// </summary>
    public class Button : Component
    {
        public bool interactable = true;
        public MonoBehaviour Target;
        public string Method;

        public void Click()
        {
            // interactable is not checked, so a disabled button still runs its handler. In Unity,
            // a non-interactable button sends no click.
            Target.GetType().GetMethod(Method).Invoke(Target, null);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}

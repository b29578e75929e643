// Stand-in for the Unity engine's player loop, which is not rebuilt: runs frames of the scene's
// behaviours and the steps they scheduled, by game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<Action> NextFrame = new List<Action>();
        static readonly List<Step> Steps = new List<Step>();

        class Step
        {
            public MonoBehaviour Owner;
            public float Due;
            public float Rate;
            public string Method;
            public IEnumerator Routine;
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            List<Action> answers = NextFrame.ToList();
            NextFrame.Clear();
            foreach (Action answer in answers)
            {
                answer();
            }
            List<MonoBehaviour> fresh = Behaviours().Where(b => !b.Awoken).ToList();
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.Awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in fresh)
            {
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.Awoken))
            {
                if (behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.Destroyed)
                    Call(behaviour, "Update");
            }
            Step step;
            while ((step = Steps.Where(s => s.Due <= Time.time).OrderBy(s => s.Due).FirstOrDefault()) != null)
            {
                Steps.Remove(step);
                // Only destruction stops a step here. Unity also stops an object's coroutines when
                // that object is deactivated, but this stub keeps resuming them.
                if (step.Owner.gameObject.Destroyed)
                    continue;
                if (step.Routine != null)
                {
                    Run(step.Owner, step.Routine);
                    continue;
                }
                if (step.Rate > 0)
                {
                    step.Due += step.Rate;
                    Steps.Add(step);
                }
                Call(step.Owner, step.Method);
            }
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float rate)
        {
            Steps.Add(new Step { Owner = owner, Method = method, Due = Time.time + delay, Rate = rate });
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Steps.Add(new Step { Owner = owner, Routine = routine, Due = Time.time + ((WaitForSeconds)routine.Current).Seconds });
        }

        internal static Dictionary<string, string> ReadPairs(string path)
        {
            return File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (found != null)
                found.Invoke(behaviour, null);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public class WaitForSeconds
    {
        public readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool Awoken;

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(this, methodName, time, repeatRate);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }
    }
}

// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the scene as Unity's player does: one call runs one frame.
    /// </summary>
    public static class PlayerLoop
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public float resumeAt; }

        static readonly List<Routine> routines = new List<Routine>();
        static float now;

        /// <summary>
        /// Awake on every behaviour not yet woken, then Start on each not yet started, then Update on
        /// those whose object is active, then the coroutines whose wait has run out go on.
        /// </summary>
        public static void RunFrame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            Input.keysDown = new HashSet<KeyCode>(keys);
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy)) Send(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.resumeAt <= now) { routines.Remove(r); Step(r.owner, r.steps); }
            }
            Input.keysDown.Clear();
            AudioSource.EndFrame();
        }

        /// <summary>
        /// The window gets or loses focus: OnApplicationFocus goes to each behaviour that has it.
        /// </summary>
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy)) Send(b, "OnApplicationFocus", focus);
        }

        /// <summary>
        /// A button's handler: an exception is logged and the game goes on.
        /// </summary>
        public static void Press(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator steps)
        {
            try
            {
                if (steps.MoveNext())
                    routines.Add(new Routine { owner = owner, steps = steps, resumeAt = now + ((steps.Current as WaitForSeconds)?.seconds ?? 0f) });
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.live.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (b.destroyed) return;
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            try { method?.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { R, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}

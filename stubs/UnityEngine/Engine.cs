// A plain stand-in for the Unity engine, which is not rebuilt: time, keys, the cursor, quitting and
// the frame loop that the host calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        R,
        Space,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    public static class Time
    {
        //the seconds of the current frame, set by the frame loop
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        //keys held in this frame and in the one before it
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        //went down in this frame only
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    }

    public static class Application
    {
        internal static bool quitting;

        //the player stops after this frame
        public static void Quit() => quitting = true;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    /// <summary>
    /// The engine's frame loop, which the host calls once a frame.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Runs one frame with these keys held, then a pending scene load. Returns false once a
        /// script has quit, so the host stops.
        /// </summary>
        public static bool RunFrame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Input.heldBefore = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            Application.quitting = false;

            //a copy, since the scripts add objects while it runs
            foreach (GameObject gameObject in GameObject.loaded.ToArray())
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
                {
                    if (gameObject.activeInHierarchy)
                    {
                        behaviour.RunFrame();
                    }
                }
            }
            SceneManager.LoadPending();
            return !Application.quitting;
        }
    }
}

// Stand-in for the Unity player's frame loop (UnityEngine): the start and the tests call Step once
// a frame; it advances Time and runs Start and Update as the player would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static List<Action> later = new List<Action>();

        public static void Step(float deltaTime)
        {
            List<Action> due = later;
            later = new List<Action>();

            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (Action action in due)
            {
                action();
            }

            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (behaviour.Live)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.Live && behaviour.started)
                {
                    behaviour.Send("Update");
                }
            }
        }

        public static void SendPause(bool paused)
        {
            Behaviours().ForEach(b => b.Send("OnApplicationPause", paused));
        }

        // The player saves PlayerPrefs when it quits.
        public static void SendQuit()
        {
            Behaviours().ForEach(b => b.Send("OnApplicationQuit"));
            PlayerPrefs.Save();
        }

        // Runs an action at the start of the next frame, as a plug-in's late callback comes.
        internal static void Later(Action action)
        {
            later.Add(action);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return GameObject.scene.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}

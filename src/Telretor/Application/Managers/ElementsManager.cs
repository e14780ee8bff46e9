/*
 * Drives every pooled Entities.Element from the global reset, pause and resume events. On reset it
 * tears down created elements and empties each pool. Pause and resume are passed to each pool as
 * they are.
 */
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class ElementsManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        /// <summary>
        /// Hooks reset, pause, resume and update.
        /// </summary>
        static void Subscribe()
        {
            EventsManager.Reset += OnReset;
            EventsManager.Pause += OnPause;
            EventsManager.Resume += OnResume;
            EventsManager.Update += OnUpdate;
        }

        static void Unsubscribe()
        {
        }

        static void OnReset()
        {
            foreach (var pool in PoolsManager.GetPools<Entities.Element>())
            {
                foreach (var element in pool.GetElements())
                {
                    // Only elements whose create state is set have their children torn down. Each
                    // child must carry a Node, or GetComponent returns null and the Destroy call
                    // throws.
                    if (element.states.create)
                    {
                        foreach (Transform child in element.transform)
                        {
                            child.GetComponent<Node>().Destroy(true);
                        }
                    }
                }

                // Every pool is cleared, whether or not its elements were marked as created.
                pool.Clear();
            }
        }

        static void OnPause()
        {
            foreach (var pool in PoolsManager.GetPools<Entities.Element>())
                pool.Pause();
        }

        static void OnResume()
        {
            foreach (var pool in PoolsManager.GetPools<Entities.Element>())
                pool.Resume();
        }

        static void OnUpdate()
        {
        }
    }
}

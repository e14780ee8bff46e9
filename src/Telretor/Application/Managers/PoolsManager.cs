/*
 * Builds one object pool per poolable Node prefab found under Resources "Prefabs" and indexes the
 * pools by the prefab's Node component type. Initialize must run before any CreateElement call,
 * which MusicManager and SoundManager both make.
 */
using System.Collections.Generic;
using System.Linq;
using Telretor.Application.Managers.Abstracts;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class PoolsManager
    {
        private static List<Pool> pools = new List<Pool>();
        private static Dictionary<System.Type, Pool> poolsByTypes = new Dictionary<System.Type, Pool>();

        // Methods
        public static void Initialize()
        {
            foreach (Node mono in GetPoolable())
            {
                Pool pool = new Pool(mono);
                pools.Add(pool);
                // The key is the concrete runtime type, so two poolable prefabs with the same Node
                // type make Dictionary.Add throw.
                poolsByTypes.Add(pool.GetReference().GetComponent<Node>().GetType(), pool);
            }

            Subscribe();
        }
        private static void Subscribe()
        {
        }
        private static void Unsubscribe()
        {
        }

        private static IEnumerable<Node> GetPoolable()
        {
            foreach (Node mono in Resources.LoadAll<Node>("Prefabs"))
            {
                if (typeof(IPoolable).IsAssignableFrom(mono.GetType()))
                {
                    yield return mono;
                }
            }
        }

        public static T CreateElement<T>() where T : Node { return GetPool<T>().Create() as T; }

        /// <summary>
        /// This is an exact-type lookup: T must be a pooled type itself rather than a base of one,
        /// or the indexer throws KeyNotFoundException.
        /// </summary>
        public static Pool GetPool<T>() where T : Node { return poolsByTypes[typeof(T)]; }

        public static IEnumerable<T> GetPoolElements<T>() where T : Node { return GetPool<T>().GetElements().Cast<T>(); }

        public static IEnumerable<Pool> GetPools<T>() where T : Node {
            // IsSubclassOf matches only strictly derived types, so a pool whose type is exactly T
            // is left out.
            return pools.Where(pool => pool.GetReference().GetComponent<Node>().GetType().IsSubclassOf(typeof(T)));
        }
        public static IEnumerable<T> GetPoolsElements<T>() where T : Node
        {
            foreach (Pool pool in GetPools<T>())
            {
                foreach (var element in pool.GetElements())
                {
                    yield return element as T;
                }
            }
        }
    }
}

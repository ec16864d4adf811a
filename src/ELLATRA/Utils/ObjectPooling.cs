/*
 * Keeps a static registry of named pools, each backed by a PoolQueue. CreatePool must come first
 * for a given type and name. Otherwise Push on the missing pool drops the object, and Get reports
 * false with obj left at default. A second CreatePool with an existing name changes nothing and
 * does not run its callback. All pools stay in static state until ClearDatabase empties the
 * registry.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityEngine;
using System;

namespace ELLATRA.Utils
{
    [Serializable]
    public struct ObjectPoolRequest
    {
        /// <summary>
        /// father and allActive are optional. A null father lets PopulatePool create its own parent
        /// object.
        /// </summary>
        public ObjectPoolRequest(string poolName, int quantity, GameObject gameObject, Transform father = null, bool allActive = false)
        {
            this.poolName = poolName;
            this.gameObject = gameObject;
            this.quantity = quantity;
            this.allActive = allActive;
            this.father = father;
        }

        public string poolName;

        public GameObject gameObject;
        public Transform father;
        public int quantity;

        public bool allActive;
    }

    public class ObjectPooling
    {
        /// <summary>
        /// The outer key is the generic T of each call and the inner key is the pool name.
        /// Push&lt;GameObject&gt; and Get&lt;Component&gt; on one name therefore reach different
        /// pools.
        /// </summary>
        public static Dictionary<Type, Dictionary<string, PoolQueue>> pool = new Dictionary<Type, Dictionary<string, PoolQueue>>();

        public static void CreatePool<T>(string _name, int _maxPoolSize = 20, Action DoWhenResize = null)
        {
            if (!pool.ContainsKey(typeof(T)))
            {
                pool.Add(typeof(T), new Dictionary<string, PoolQueue>());
            }

            if (!pool[typeof(T)].ContainsKey(_name))
            {
                pool[typeof(T)].Add(_name, new PoolQueue(_maxPoolSize, DoWhenResize));

                // The resize callback runs once right away, so a filling callback stocks the pool
                // at creation. PoolQueue keeps it and calls it again whenever the pool is empty.
                if (DoWhenResize != null)
                {
                    DoWhenResize();
                }
            }
        }

        public static void Push<T>(ref T obj, string poolName)
        {
            if (pool.ContainsKey(typeof(T)) && pool[typeof(T)].ContainsKey(poolName))
            {
                pool[typeof(T)][poolName].Push(ref obj);
            }
        }
        public static void Push<T>(T obj, string poolName)
        {
            if (pool.ContainsKey(typeof(T)) && pool[typeof(T)].ContainsKey(poolName))
            {
                pool[typeof(T)][poolName].Push(ref obj);
            }
        }

        public static bool Get<T>(out T obj, string poolName)
        {
            obj = default(T);

            if (pool.ContainsKey(typeof(T)) && pool[typeof(T)].ContainsKey(poolName))
            {
                pool[typeof(T)][poolName].Get(out obj);
                // True means only that the pool exists; the object itself comes from
                // PoolQueue.Get.
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when obj waits in the named pool; false for a missing pool.
        /// </summary>
        public static bool IsInPool<T>(T obj, string poolName)
        {
            if (pool.ContainsKey(typeof(T)) && pool[typeof(T)].ContainsKey(poolName))
            {
                return pool[typeof(T)][poolName].Find(obj);
            }

            return false;
        }

        public static void ClearDatabase()
        {
            pool.Clear();
        }


    }
}

/*
 * Fills pools with instantiated copies of a prefab. It also empties the whole pool registry
 * whenever any scene unloads or the helper itself is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELLATRA.Utils
{
    public class ObjectPoolingHelper : MonoBehaviour
    {
        public static void PopulatePool(ObjectPoolRequest poolRequest)
        {
            // Without a father, a new root object named after the pool holds the copies.
            var poolFather = poolRequest.father == null ? new GameObject(poolRequest.poolName + " - Pool").transform : poolRequest.father;

            for(int i = 0; i < poolRequest.quantity; i++)
            {
                var obj = Instantiate(poolRequest.gameObject, poolFather);
                // This resolves to Push<GameObject>, so the pool must have been made with
                // CreatePool<GameObject> under this name. Otherwise the copies are instantiated
                // but not stored.
                ObjectPooling.Push(obj, poolRequest.poolName);
                obj.SetActive(poolRequest.allActive);
            }
        }

        void OnEnable()
        {
            SceneManager.sceneUnloaded += SceneUnloaded;
        }

        void OnDisable()
        {
            SceneManager.sceneUnloaded -= SceneUnloaded;
        }

        void OnDestroy()
        {
            Debug.Log("Il database del ObjectPooling è stato ripulito.");
            ObjectPooling.ClearDatabase();
        }

        private void SceneUnloaded(Scene scene)
        {
            Debug.Log("Il database dell' ObjectPooling è stato ripulito.");
            ObjectPooling.ClearDatabase();
        }
    }
}

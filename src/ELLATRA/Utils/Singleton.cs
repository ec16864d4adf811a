/*
 * Base for MonoBehaviours meant to have one live instance, which is found lazily by a scene search
 * and then cached. Awake destroys the object of any later duplicate. When dontDestroyOnLoad is
 * set, Awake keeps the object across scene loads.
 */
using UnityEngine;


namespace ELLATRA.Utils
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        [SerializeField]private bool dontDestroyOnLoad = false;

        public static T Instance
        {
            get
            {
                if (instance== null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (Instance != null && instance != this)
            {
                Destroy(gameObject);
            }
            if(dontDestroyOnLoad)
            {
                // DontDestroyOnLoad works only on root objects, hence the detach.
                transform.parent = null;
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}

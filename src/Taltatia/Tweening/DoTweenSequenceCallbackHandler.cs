/*
 * Holds named UnityEvent lists on a GameObject. A sequence's callback step calls
 * ExecuteCallbackWithName, which invokes each entry whose name matches exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Taltatia.Tweening
{
    //Used to hold all callback
    public class DoTweenSequenceCallbackHandler : MonoBehaviour
    {
        [SerializeField]
        private List<DoTweenSequenceCallback> callbacks;

        /// <summary>
        /// Every matching entry fires in list order, so duplicate names all run; an unknown name
        /// does nothing.
        /// </summary>
        public void ExecuteCallbackWithName(string callbackName)
        {
            for(int i = 0; i < callbacks.Count; i++)
            {
                if (callbacks[i].CallbackName == callbackName) callbacks[i].Execute();
            }
        }

        [System.Serializable]
        private class DoTweenSequenceCallback
        {
            [SerializeField]
            private string callbackName;
           
            [SerializeField]
            private UnityEvent eventList;

            public string CallbackName { get { return callbackName; } }

            public void Execute()
            {
                // An entry with no event assigned is skipped without error.
                if(eventList != null) eventList.Invoke();
            }
        }
    }
}

/*
 * Acts as a static event bus in which each ushort id maps to one combined delegate. StartListening
 * adds a listener to that delegate, StopListening removes one, and TriggerEvent calls every
 * listener for the id. The three overloads of each method work on different Callback types, so a
 * trigger reaches only listeners added through the overload with the same arity and argument
 * types. An id is removed from the dictionary once its last listener is gone, and Clean drops
 * every id at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLATRA
{
    public class EventManager
    {
        /// <summary>
        /// Holds one combined delegate per event id. It is static, so every scene and object shares
        /// it until Clean runs. Its runtime type is that of the most recent StartListening call for
        /// the id.
        /// </summary>
        private static Dictionary<ushort, System.Delegate> events = new Dictionary<ushort, System.Delegate>();

        #region Callback Delegates
        /// <summary>
        /// Callback&lt;int&gt; and Callback&lt;int, string&gt; are distinct types, so each
        /// TriggerEvent overload reaches only listeners added with the matching overload.
        /// </summary>
        public delegate void Callback();
        public delegate void Callback<T>(T argument1);
        public delegate void Callback<T, U>(T argument1, U argument2);
        #endregion

        #region Invoke TriggerEvent
        public static void TriggerEvent(ushort eventID)
        {
            // Ids with no listeners are skipped. If the stored delegate is a different Callback
            // type, the as cast yields null and ?. turns the call into a no-op.
            if (events.ContainsKey(eventID))
                (events[eventID] as Callback)?.Invoke();
        }

        public static void TriggerEvent<T>(ushort eventID, T arg1)
        {
            if (events.ContainsKey(eventID))
            {
                (events[eventID] as Callback<T>)?.Invoke(arg1);
            }
        }

        public static void TriggerEvent<T,U>(ushort eventID, T arg1, U arg2)
        {
            if (events.ContainsKey(eventID))
            {
                (events[eventID] as Callback<T, U>)?.Invoke(arg1, arg2);
            }
        }
        #endregion

        #region Add Listener Start
        public static void StartListening(ushort eventID, Callback listener)
        {
            // The null placeholder lets the indexer read below succeed, and null combined with
            // listener gives just listener. Adding the same listener twice makes it run twice per
            // trigger.
            if (!events.ContainsKey(eventID))
                events.Add(eventID, null);

            // If the id already holds a delegate of another Callback type, the cast gives null and
            // the existing listeners are replaced by this one.
            events[eventID] = (events[eventID] as Callback) + listener;
        }
        public static void StartListening<T>(ushort eventID, Callback<T> listener)
        {
            if (!events.ContainsKey(eventID))
                events.Add(eventID, null);

            events[eventID] = (events[eventID] as Callback<T>) + listener;
        }

        public static void StartListening<T,U>(ushort eventID, Callback<T, U> listener)
        {
            if (!events.ContainsKey(eventID))
                events.Add(eventID, null);

            events[eventID] = (events[eventID] as Callback<T, U>) + listener;
        }
        #endregion

        #region Remove Listener Start
        public static void StopListening(ushort eventID, Callback handler)
        {
            if (events.ContainsKey(eventID))
            {
                // Delegate subtraction removes the last occurrence of handler. A handler that was
                // never registered leaves the delegate unchanged.
                events[eventID] = (events[eventID] as Callback) - handler;

                // When the last listener goes, the result is null and the key is dropped, so
                // ContainsKey means the id still has listeners.
                if (events[eventID] == null) events.Remove(eventID);
            }
        }
        public static void StopListening<T>(ushort eventID, Callback<T> handler)
        {
            if (events.ContainsKey(eventID))
            {
                events[eventID] = (events[eventID] as Callback<T>) - handler;

                if (events[eventID] == null) events.Remove(eventID);
            }
        }

        public static void StopListening<T,U>(ushort eventID, Callback<T, U> handler)
        {
            if (events.ContainsKey(eventID))
            {
                events[eventID] = (events[eventID] as Callback<T, U>) - handler;

                if (events[eventID] == null) events.Remove(eventID);
            }
        }
        #endregion

        /// <summary>
        /// Removes the listeners of every id at once, then logs a warning. Listeners must register
        /// again afterward.
        /// </summary>
        public static void Clean()
        {
            events.Clear();
            Debug.LogWarning("Pulizia degli eventi eseguita!");
        }
    }

    /// <summary>
    /// Ids are grouped by range: 0-10 game flow, 100s objects, 200s choices, 300s dialogue. Listener
    /// and trigger must agree on both id and argument types.
    /// </summary>
    public class EventsID 
    {
        #region Defaults 
        /// <summary>
        /// Ids must stay distinct, because the dictionary key is the bare number and two constants
        /// with one value would share listeners.
        /// </summary>
        public const ushort NONE = 0;
        public const ushort GAMESTARTED = 1;
        public const ushort GAMESTATECHANGED = 2;
        public const ushort PLAYERDEAD = 3;
        public const ushort GAMEOVER = 4;
        public const ushort GAMEWIN = 5;
        public const ushort GAMEPAUSED = 10;
        public const ushort SAVELOADED = 6;
        public const ushort ONPAUSECHANGE = 7;

        public const ushort LEVELEND = 8;
        public const ushort LEVELLOADED = 9;

        public const ushort PICKOBJECT = 100;
        public const ushort DROPOBJECT = 101;
        public const ushort RELEASEOBJECT = 102;


        public const ushort CHECKCYPHER = 103;
        #endregion

        #region DialogManager           

        public const ushort CHOICESTART = 200;
        public const ushort CHOICESELECTED = 201;
        public const ushort CHOICEEND = 202;


        public const ushort DIALOGUESTART = 300;
        #endregion

        public const ushort GAMEEVENTCALL = 900;

    }
}

/*
 * Builds a DOTween Sequence from steps stored in a ScriptableObject asset and runs it on a
 * DoTweenSequenceTarget. Steps in the main list are added in list order as intervals, named
 * callbacks, joined tweens or appended tweens. Steps in the insert list are then placed at fixed
 * times. Callbacks reach the target's CallbackHandler by name, and every tween comes from the
 * item's GenerateTween with the target, the relative flag and an optional path. The finished
 * sequence is stored on the target as RunningSequence and returned; two helpers scan the main list
 * for path or callback steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace Taltatia.Tweening
{
    [CreateAssetMenu(menuName = "DoTween/New DoTween Sequence")]
    public class DoTweenSequence : ScriptableObject
    {
        /// <summary>
        /// Display name that the controller matches by string when a slot is started or stopped by
        /// name.
        /// </summary>
        [SerializeField]
        private string sequenceName;
        public string SequenceName { get { return sequenceName; } }

        /// <summary>
        /// Steps laid out in order; each one is an interval, a callback, a joined tween or an
        /// appended tween.
        /// </summary>
        [SerializeField]
        private List<DoTweenSequenceItem> sequenceItemList = new List<DoTweenSequenceItem>();

        /// <summary>
        /// Steps placed at an absolute time in seconds, independent of the main list's order.
        /// </summary>
        [SerializeField]
        private List<InsertItem> insertItemList = new List<InsertItem>();

        /// <summary>
        /// Lifecycle hooks are UnityEvents whose Invoke is passed as the DOTween callback, so the
        /// listeners on the event when it fires are the ones called. A null event attaches nothing.
        /// The same asset can build any number of independent sequences, one per call.
        /// </summary>
        public Sequence StartSequence(DoTweenSequenceTarget sequenceTarget, bool relativeToStart = false, UnityEvent onStart = null, UnityEvent onComplete = null, UnityEvent onKill = null, Vector3[] path = null)
        {
            // ToArray copies both lists, so the loops below work on a snapshot of the asset's
            // steps.
            DoTweenSequenceItem[] sequenceItemArray = sequenceItemList.ToArray();
            InsertItem[] insertItems = insertItemList.ToArray();

            Sequence tweenSequence = DOTween.Sequence();

            // Hooks are attached before any step is added, because the steps below do not depend
            // on them.
            if (onStart != null) tweenSequence.OnStart(onStart.Invoke);

            if (onComplete != null) tweenSequence.OnComplete(onComplete.Invoke);

            if (onKill != null) tweenSequence.OnKill(onKill.Invoke);

            for (int i = 0; i < sequenceItemArray.Length; i++)
            {
                // The checks run in a fixed order: an item flagged both as an interval and as a
                // callback is treated only as an interval, and Join is read only for items that
                // are neither.
                if (sequenceItemArray[i].IsInterval)
                {
                    tweenSequence.AppendInterval(sequenceItemArray[i].Duration);
                }
                else if (sequenceItemArray[i].IsCallback)
                {
                    // The handler is checked when the sequence is built. A target without one
                    // loses the callback step and keeps all the others, so later steps move
                    // earlier by nothing, since a callback takes no time.
                    if(sequenceTarget.CallbackHandler == null)
                    {
                        Debug.Log("There is no callback handler on the target");
                        continue;
                    }

                    // The name is copied into a local inside the loop, so each lambda keeps its
                    // own name and not a shared loop variable.
                    string callbackName = sequenceItemArray[i].CallbackName;

                    // The handler is read again when the callback fires, so it uses the target's
                    // handler at that moment.
                    tweenSequence.AppendCallback(() => sequenceTarget.CallbackHandler.ExecuteCallbackWithName(callbackName));
                }
                else if (sequenceItemArray[i].Join)
                {
                    // Join starts this tween at the same time as the previous appended step. For
                    // example, a 1 s move followed by a joined 0.5 s fade both begin at 0 s, and
                    // the next appended step begins at 1 s.
                    tweenSequence.Join(sequenceItemArray[i].GenerateTween(sequenceTarget, relativeToStart, path));
                }
                else
                {
                    tweenSequence.Append(sequenceItemArray[i].GenerateTween(sequenceTarget, relativeToStart, path));
                }
            }

            // Inserts run after the whole main list is built; each goes at InsertAt seconds from
            // the sequence start. An insert that ends after the appended steps makes the sequence
            // longer.
            for (int i = 0; i < insertItems.Length; i++)
            {
                if (insertItems[i].Item.IsCallback)
                {
                    // As with appended callbacks, a target without a handler skips the call.
                    if (sequenceTarget.CallbackHandler == null)
                    {
                        Debug.Log("There is no callback handler on the target");
                        continue;
                    }

                    string callbackName = insertItems[i].Item.CallbackName;

                    tweenSequence.InsertCallback(insertItems[i].InsertAt, () => sequenceTarget.CallbackHandler.ExecuteCallbackWithName(callbackName));
                }
                else
                {
                    tweenSequence.Insert(insertItems[i].InsertAt, insertItems[i].Item.GenerateTween(sequenceTarget, relativeToStart, path));
                }
            }

            // A target keeps only its latest sequence here; a later call replaces the reference.
            sequenceTarget.RunningSequence = tweenSequence;
            return tweenSequence;
        } 

        /// <summary>
        /// Same construction as StartSequence, but the hooks are TweenCallback delegates attached
        /// directly instead of UnityEvents.
        /// </summary>
        public Sequence StartSequenceWithCallback(DoTweenSequenceTarget sequenceTarget, bool relativeToStart = false, TweenCallback onStart = null, TweenCallback onComplete = null, TweenCallback onKill = null, Vector3[] path = null)
        {
            DoTweenSequenceItem[] sequenceItemArray = sequenceItemList.ToArray();
            InsertItem[] insertItems = insertItemList.ToArray();

            Sequence tweenSequence = DOTween.Sequence();

            if(onStart != null) tweenSequence.OnStart(onStart);

            if (onComplete != null) tweenSequence.OnComplete(onComplete);

            if (onKill != null) tweenSequence.OnKill(onKill);

            for(int i = 0; i < sequenceItemArray.Length; i++)
            {
                if (sequenceItemArray[i].IsInterval)
                {
                    tweenSequence.AppendInterval(sequenceItemArray[i].Duration);
                }
                else if (sequenceItemArray[i].IsCallback)
                {
                    if (sequenceTarget.CallbackHandler == null)
                    {
                        Debug.Log("There is no callback handler on the target");
                        continue;
                    }

                    string callbackName = sequenceItemArray[i].CallbackName;

                    tweenSequence.AppendCallback(() => sequenceTarget.CallbackHandler.ExecuteCallbackWithName(callbackName));
                }
                else if (sequenceItemArray[i].Join)
                {
                    tweenSequence.Join(sequenceItemArray[i].GenerateTween(sequenceTarget, relativeToStart, path));
                }
                else
                {
                    tweenSequence.Append(sequenceItemArray[i].GenerateTween(sequenceTarget, relativeToStart, path));
                }
            }

            for (int i = 0; i < insertItems.Length; i++)
            {
                if (insertItems[i].Item.IsCallback)
                {
                    if (sequenceTarget.CallbackHandler == null)
                    {
                        Debug.Log("There is no callback handler on the target");
                        continue;
                    }

                    string callbackName = insertItems[i].Item.CallbackName;

                    tweenSequence.InsertCallback(insertItems[i].InsertAt, () => sequenceTarget.CallbackHandler.ExecuteCallbackWithName(callbackName));
                }
                else
                {
                    tweenSequence.Insert(insertItems[i].InsertAt, insertItems[i].Item.GenerateTween(sequenceTarget, relativeToStart, path));
                }
            }

            sequenceTarget.RunningSequence = tweenSequence;
            return tweenSequence;
        }

        public bool SequenceHasPath()
        {
            bool returnVal = false;
            // The loop body is empty: after each step the iterator ORs in the item's flag, and the
            // condition stops at the first true one. For [false, true, false], the loop reads
            // items 0 and 1 and returns true. Only the main list is scanned, not the insert list.
            for (int i = 0; i < sequenceItemList.Count && !returnVal; returnVal |= sequenceItemList[i].IsPathTween, i++) ;
            return returnVal;
        }

        public bool SequenceHasCallback()
        {
            bool returnVal = false;
            // Same early-stop scan as SequenceHasPath, reading IsCallback; callbacks in the insert
            // list are not counted.
            for (int i = 0; i < sequenceItemList.Count && !returnVal; returnVal |= sequenceItemList[i].IsCallback, i++) ;
            return returnVal;
        }

        /// <summary>
        /// Pairs a step with the time in seconds at which StartSequence inserts it.
        /// </summary>
        [Serializable]
        public class InsertItem
        {
            [SerializeField]
            private float insertAt;

            [SerializeField]
            private DoTweenSequenceItem item;

            /// <summary>
            /// Inspector label; for example insertAt 1.5 gives "Event at 1.5 seconds (" followed by
            /// the item's SequenceItemName and ")". It reads item, so it needs an assigned item.
            /// </summary>
            public string InsertItemName { get { return string.Format("Event at {0} seconds ({1})", insertAt, ItemName); } }
            public float InsertAt { get { return insertAt; } }
            public DoTweenSequenceItem Item { get { return item; } }
            private string ItemName { get { return item.SequenceItemName; } }
        }
    }
}

/*
 * Starts and stops DoTweenSequence assets that sit in numbered slots on a GameObject. Each start
 * first takes the controller's target, relative flag and event settings. A slot may replace the
 * target settings, the event settings or both. In single-target mode the sequence is kept on the
 * slot as RunningSequence; in multi-target mode each target gets its own sequence in
 * RunningSequences. StopSequence picks the mode with the same condition, so it kills the sequences
 * the last start created. Start resolves targets and slots before the optional automatic start,
 * and name lookups pick the first slot whose name matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace Taltatia.Tweening
{
    public class DoTweenSequenceController : MonoBehaviour
    {
        [SerializeField]
        private string sequenceControllerName;

        /// <summary>
        /// When set, Start plays the slot named by sequenceToPlay once the slots are initialized.
        /// </summary>
        [SerializeField]
        private bool executeAtStart;

        [SerializeField]
        private string sequenceToPlay;

        /// <summary>
        /// When set, Start replaces sequenceTarget with this GameObject's DoTweenSequenceTarget,
        /// adding one if none exists.
        /// </summary>
        [SerializeField]
        private bool targetIsThisGameobject;

        /// <summary>
        /// Picks sequenceTargets instead of sequenceTarget, unless a slot overrides target settings
        /// and so decides with its own flag.
        /// </summary>
        [SerializeField]
        private bool multipleTargets;

        [SerializeField]
        private DoTweenSequenceTarget sequenceTarget;

        [SerializeField]
        private List<DoTweenSequenceTarget> sequenceTargets;

        /// <summary>
        /// Default relative flag passed to every built sequence; a slot with target overrides uses
        /// its own.
        /// </summary>
        [SerializeField]
        private bool tweenRelativeToStart;

        /// <summary>
        /// Default hooks; a slot with event overrides replaces all three of them together, even
        /// with events it left empty.
        /// </summary>
        [SerializeField]
        private UnityEvent OnStart;

        [SerializeField]
        private UnityEvent OnComplete;

        [SerializeField]
        private UnityEvent OnKill;

        [SerializeField]
        private DoTweenSequenceControllerSlot[] sequences;

        public DoTweenSequenceControllerSlot[] Seqeunces { get { return sequences; } }

        /// <summary>
        /// When false, the plain start methods return null without doing anything; the Override
        /// forms and overrideActivation=true still start.
        /// </summary>
        public bool controllerIsActive = true;

        #region Unity Callback Methods
        /// <summary>
        /// The target is found before the slots are initialized, and both happen before
        /// executeAtStart, so the automatic start sees targets that are already resolved.
        /// </summary>
        private void Start()
        {
            if(targetIsThisGameobject)
            {
                sequenceTarget = GetComponent<DoTweenSequenceTarget>();

                if(sequenceTarget == null)
                {
                    // A freshly added target is filled in from this GameObject; an existing
                    // component is used as it is.
                    sequenceTarget = this.gameObject.AddComponent<DoTweenSequenceTarget>();
                    sequenceTarget.InitTweenTargetFromGameobject(this.gameObject);
                }
            }

            for (int i = 0; i < sequences.Length; i++) sequences[i].InitSequenceControllerSlot(this.gameObject, this);

            if (executeAtStart)
            {
                StartSequence(sequenceToPlay);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The void forms discard the returned Sequence; the forms without Override all respect
        /// controllerIsActive.
        /// </summary>
        public void StartSequence(int sequenceIndex) { StartSequenceAndReturn(sequenceIndex); }
        public Sequence StartSequenceAndReturn(int sequenceIndex) { return StartSequence(sequenceIndex, false); }

        public void StartSequence(string sequenceName) { StartSequenceAndReturn(sequenceName); }
        public Sequence StartSequenceAndReturn(string sequenceName) { return StartSequence(sequenceName, false); }

        public Sequence StartSequenceOverrideAndReturn(string sequenceName) { return StartSequence(sequenceName, true); }

        /// <summary>
        /// The Override forms pass overrideActivation=true and so ignore controllerIsActive.
        /// </summary>
        public void StartSequenceOverride(int sequenceIndex) { StartSequence(sequenceIndex, true); }
        public Sequence StartSequenceOverrideAndReturn(int sequenceIndex) { return StartSequence(sequenceIndex, true); }

        public void StartSequenceOverride(string sequenceName) { StartSequence(sequenceName, true); }

        //Used to give a sequence a target outside it's given targets
        public Sequence StartSequenceWithTarget(int sequenceIndex, DoTweenSequenceTarget sequenceTarget, bool overrideActivation = false)
        {
            // The given target always replaces both the controller's and the slot's target and
            // multi-target settings; only the slot's relative flag and events still apply.
            if (!controllerIsActive && !overrideActivation) return null;

            bool tweenRelativeToStartSetting = tweenRelativeToStart;

            UnityEvent onStartSetting = OnStart;
            UnityEvent onCompleteSetting = OnComplete;
            UnityEvent onKillSetting = OnKill;

            if (sequences[sequenceIndex].OverrideGeneralTargetSettings)
            {
                tweenRelativeToStartSetting = sequences[sequenceIndex].TweenRelativeToStart;
            }

            if (sequences[sequenceIndex].OverrideGeneralEventSettings)
            {
                onStartSetting = sequences[sequenceIndex].OnStart;
                onCompleteSetting = sequences[sequenceIndex].OnComplete;
                onKillSetting = sequences[sequenceIndex].OnKill;
            }

            // The path goes onto the target's RotationHandler before the sequence is built, and
            // only when the asset contains a path tween and the slot has a path.
            if(sequences[sequenceIndex].SequenceHasPath && sequences[sequenceIndex].Path != null)
            {
                sequenceTarget.RotationHandler.CurrentPath = sequences[sequenceIndex].Path;
            }

            // The result is not stored on the slot, so StopSequence on this index does not reach
            // it; the target still records it as RunningSequence.
            return sequences[sequenceIndex].Sequence.StartSequence(sequenceTarget, tweenRelativeToStartSetting, onStartSetting, onCompleteSetting, onKillSetting, sequences[sequenceIndex].PathAsVector3Array);
        }

        public Sequence StartSequence(int sequenceIndex, bool overrideActivation = false)
        {
            // The index is not range-checked here, unlike in StopSequence.
            if (controllerIsActive == false && !overrideActivation) return null;

            DoTweenSequenceTarget target = sequenceTarget;
            List<DoTweenSequenceTarget> multiTargets = sequenceTargets;

            bool tweenRelativeToStartSetting = tweenRelativeToStart;

            UnityEvent onStartSetting = OnStart;
            UnityEvent onCompleteSetting = OnComplete;
            UnityEvent onKillSetting = OnKill;

            // Target overrides replace either the target list or the single target, depending on
            // the slot's mode, and always replace the relative flag.
            if (sequences[sequenceIndex].OverrideGeneralTargetSettings) 
            {
                if(sequences[sequenceIndex].MultipleTargets)
                {
                    multiTargets = sequences[sequenceIndex].SequenceTargets;
                }
                else
                {
                    target = sequences[sequenceIndex].SequenceTarget;
                }

                tweenRelativeToStartSetting = sequences[sequenceIndex].TweenRelativeToStart;
            }

            if(sequences[sequenceIndex].OverrideGeneralEventSettings)
            {
                onStartSetting = sequences[sequenceIndex].OnStart;
                onCompleteSetting = sequences[sequenceIndex].OnComplete;
                onKillSetting = sequences[sequenceIndex].OnKill;
            }

            // An overriding slot decides the mode by its own flag; otherwise the controller does.
            if(sequences[sequenceIndex].OverrideGeneralTargetSettings ? sequences[sequenceIndex].MultipleTargets : multipleTargets)
            {
                int multiTargetCount = multiTargets.Count;
                // A new array replaces the slot's earlier one on every start, so StopSequence
                // afterwards reaches only this call's sequences.
                sequences[sequenceIndex].RunningSequences = new Sequence[multiTargetCount];

                // Computed once, since it does not depend on the target.
                bool sequenceHasPath = sequences[sequenceIndex].SequenceHasPath && sequences[sequenceIndex].Path != null;
                for (int i = 0; i < multiTargetCount; i++)
                {
                    if(sequenceHasPath)
                    {
                        multiTargets[i].RotationHandler.CurrentPath = sequences[sequenceIndex].Path;
                    }

                    // Each target gets its own sequence built from the same asset with the same
                    // events. With three targets the slot holds three sequences, and each shared
                    // UnityEvent fires three times, once for each sequence.
                    sequences[sequenceIndex].RunningSequences[i] = 
                        sequences[sequenceIndex].Sequence.StartSequence(multiTargets[i], tweenRelativeToStartSetting, onStartSetting, onCompleteSetting, onKillSetting, sequences[sequenceIndex].PathAsVector3Array);
                }

                // Only the first target's sequence is returned; an empty target list returns null.
                return multiTargetCount > 0 ? sequences[sequenceIndex].RunningSequences[0] : null;
            }
            else
            {
                // Single-target mode: the path goes onto the chosen target's RotationHandler
                // before the sequence is built.
                if (sequences[sequenceIndex].SequenceHasPath && sequences[sequenceIndex].Path != null)
                {
                    target.RotationHandler.CurrentPath = sequences[sequenceIndex].Path;
                }

                // Kept on the slot so StopSequence can kill it later; a new start replaces the
                // reference.
                sequences[sequenceIndex].RunningSequence = sequences[sequenceIndex].Sequence.StartSequence(target, tweenRelativeToStartSetting, onStartSetting, onCompleteSetting, onKillSetting, sequences[sequenceIndex].PathAsVector3Array);
                return sequences[sequenceIndex].RunningSequence;
            }
        }

        /// <summary>
        /// An unknown name returns null. If several slots share a name, the first one is started.
        /// </summary>
        public Sequence StartSequence(string sequenceName, bool overrideActivation = false)
        {
            int index = GetIndexFromSequenceName(sequenceName);
            if (index == -1) return null;
            return StartSequence(index, overrideActivation);
        }

        public void StopSequence(int sequenceIndex)
        {
            // Indices at or past the slot count are rejected with a warning.
            if (sequenceIndex >= sequences.Length)
            {
                Debug.LogWarning("The Sequence Controller is trying to access an invalid Sequence Slot.");
                return;
            }

            // Same condition as StartSequence, so a slot is stopped through the field it started.
            if(sequences[sequenceIndex].OverrideGeneralTargetSettings ? sequences[sequenceIndex].MultipleTargets : multipleTargets)
            {
                // Nothing happens in multi-target mode if the slot was never started.
                if (sequences[sequenceIndex].RunningSequences != null)
                {
                    int sequenceCount = sequences[sequenceIndex].RunningSequences.Length;

                    for(int i = 0; i < sequenceCount; i++)
                    {
                        if(sequences[sequenceIndex].RunningSequences[i] != null)
                        {
                            // Kill ends each sequence; OnKill hooks attached at start fire for
                            // each one.
                            sequences[sequenceIndex].RunningSequences[i].Kill();
                        }
                        else
                        {
                            Debug.LogWarning("The Sequence Controller is trying to stop a sequence that is not running.");
                        }
                    }
                }
            }
            else
            {
                if (sequences[sequenceIndex].RunningSequence != null)
                {
                    sequences[sequenceIndex].RunningSequence.Kill();
                }
                else
                {
                    Debug.LogWarning("The Sequence Controller is trying to stop a sequence that is not running.");
                }
            }

        }

        /// <summary>
        /// An unknown name is ignored without a warning.
        /// </summary>
        public void StopSequence(string sequenceName)
        {
            int index = GetIndexFromSequenceName(sequenceName);
            if (index == -1) return;
            StopSequence(index);
        }

        /// <summary>
        /// Sets only the controller-level single target; slots with target overrides and
        /// multi-target mode do not use it.
        /// </summary>
        public void SetTarget(DoTweenSequenceTarget target)
        {
            sequenceTarget = target;
        }

        public void ActivateController(bool active)
        {
            controllerIsActive = active;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the first slot whose SequenceName equals the given string, or -1. Empty slots
        /// all report "Empty Slot", so that string matches the first empty slot.
        /// </summary>
        private int GetIndexFromSequenceName(string sequenceName)
        {
            for (int i = 0; i < sequences.Length; i++) if (sequences[i].SequenceName == sequenceName) return i;
            return -1;
        }
        #endregion

        #region Serialized Classes
        /// <summary>
        /// One entry in the controller's list: an asset, an optional path, optional target and
        /// event overrides, and the sequences it last started.
        /// </summary>
        [System.Serializable]
        public class DoTweenSequenceControllerSlot
        {
            [SerializeField]
            private DoTweenSequence sequence;

            [SerializeField]
            private DoTweenPath path;

            [Space]
            [SerializeField]
            private bool overrideGeneralTargetSettings;

            /// <summary>
            /// Resolved by InitSequenceControllerSlot. It matters only when target overrides are on
            /// and multipleTargets is off.
            /// </summary>
            [SerializeField]
            private bool targetIsThisGameobject;

            [SerializeField]
            private bool multipleTargets;

            [SerializeField]
            private DoTweenSequenceTarget sequenceTarget;

            [SerializeField]
            private List<DoTweenSequenceTarget> sequenceTargets;

            [SerializeField]
            private bool tweenRelativeToStart;

            [Space]
            [SerializeField]
            private bool overrideGeneralEventSettings;

            [SerializeField]
            private UnityEvent onStart;

            [SerializeField]
            private UnityEvent onComplete;

            [SerializeField]
            private UnityEvent onKill;

            //Get a reference to parent sequenceController
            private DoTweenSequenceController thisController;

            /// <summary>
            /// runningSequence is used in single-target mode and runningSequences in multi-target
            /// mode; both are set by the controller's StartSequence.
            /// </summary>
            private Sequence runningSequence;
            private Sequence[] runningSequences;

            /// <summary>
            /// Slots without an asset are named "Empty Slot" so that name lookups still have a
            /// string to compare.
            /// </summary>
            public string SequenceName { get { return sequence == null ? "Empty Slot" : sequence.SequenceName; } }
            public DoTweenSequence Sequence { get { return sequence; } }
            public bool OverrideGeneralTargetSettings { get { return overrideGeneralTargetSettings; } }
            public bool TargetIsThisGameObject { get { return targetIsThisGameobject; } }
            public bool MultipleTargets { get { return multipleTargets; } }
            public DoTweenSequenceTarget SequenceTarget { get { return sequenceTarget; } }
            public List<DoTweenSequenceTarget> SequenceTargets { get { return sequenceTargets; } }
            public bool TweenRelativeToStart { get { return tweenRelativeToStart; } }
            public bool OverrideGeneralEventSettings { get { return overrideGeneralEventSettings; } }
            public UnityEvent OnStart { get { return onStart; } }
            public UnityEvent OnComplete { get { return onComplete; } }
            public UnityEvent OnKill { get { return onKill; } }
            public Sequence RunningSequence { get { return runningSequence; } set { runningSequence = value; } }
            public Sequence[] RunningSequences { get { return runningSequences; } set { runningSequences = value; } }
            /// <summary>
            /// Both flags report false for an empty slot instead of reading the missing asset.
            /// </summary>
            public bool SequenceHasPath { get { return sequence == null ? false : sequence.SequenceHasPath(); } }
            public bool SequenceHasCallback { get { return sequence == null ? false : sequence.SequenceHasCallback(); } }
            /// <summary>
            /// Passed to the asset's StartSequence; null when the slot has no path.
            /// </summary>
            public Vector3[] PathAsVector3Array { get { return path == null ? null : path.PathAsVector3Array; } }
            public DoTweenPath Path { get { return path; } set { path = value; } }

            /// <summary>
            /// Stores the owning controller and resolves the slot's own GameObject target. The
            /// controller calls this from Start for every slot, before any automatic start.
            /// </summary>
            public void InitSequenceControllerSlot(GameObject thisGameObject, DoTweenSequenceController dotweenSequenceController = null)
            {
                thisController = dotweenSequenceController;

                if (targetIsThisGameobject)
                {
                    sequenceTarget = thisGameObject.GetComponent<DoTweenSequenceTarget>();

                    if (sequenceTarget == null)
                    {
                        sequenceTarget = thisGameObject.AddComponent<DoTweenSequenceTarget>();
                        sequenceTarget.InitTweenTargetFromGameobject(thisGameObject);
                    }
                }
            }

            /// <summary>
            /// True when the asset contains a path tween but the slot has no path or a path with
            /// zero points.
            /// </summary>
            public bool CheckIfSequenceSlotNeedsPath()
            {
                return (SequenceHasPath && (path == null || path.PathAsVector3Array.Length == 0));
            }

            private void StartThisSequence()
            {
                if(thisController != null)
                {
                   // Starts by name through the controller, so the controller's activation check
                   // applies and the first slot with this name is the one started.
                   thisController.StartSequence(SequenceName);
                }
            }
        }
        #endregion
    }
}

/*
 * Gathers what a DOTween sequence can animate on one target: a transform, rigidbody, canvas group,
 * material, light and callback handler, set in the inspector or read from a game object. A
 * snapshot of the target transform is taken in Awake and again after
 * InitTweenTargetFromGameobject, so pre-tween values stay readable. The sequence driving the
 * target is held so KillSequence can stop it.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Taltatia.Tweening
{
    public class DoTweenSequenceTarget : MonoBehaviour
    {
        /// <summary>
        /// Vector3 and Quaternion are value types, so this snapshot keeps its values when the
        /// source transform later moves.
        /// </summary>
        public struct StoredTransform
        {
            private Vector3 position;
            private Vector3 localPosition;
            private Vector3 scale;
            private Quaternion rotation;
            private Quaternion localRotation;

            public StoredTransform(Transform source)
            {
                position = source.position;
                // Only the local scale is captured; the world scale is not stored.
                scale = source.localScale;
                localPosition = source.localPosition;
                rotation = source.rotation;
                localRotation = source.localRotation;
            }

            //MARK: - Properties
            public Vector3 Position
            {
                get { return position; }
            }

            public Vector3 LocalPosition
            {
                get { return localPosition; }
            }

            public Vector3 Scale
            {
                get { return scale; }
            }

            public Quaternion Rotation
            {
                get { return rotation; }
            }

            public Quaternion LocalRotation
            {
                get { return localRotation; }
            }
        }
        
        [SerializeField] private Transform transformTarget;
        [SerializeField] private Rigidbody rigidbodyTarget;
        [SerializeField] private CanvasGroup canvasGroupTarget;
        [SerializeField] private Material materialTarget;
        [SerializeField] private Light lightTarget;
        [SerializeField] private DoTweenSequenceCallbackHandler callbackHandler;

        private DoTweenSequenceRotationHandler rotationHandler;
        private StoredTransform originalTransform;

        private Sequence runningSequence;

        //MARK: - Properties
        public Transform Transform
        {
            get { return transformTarget; }
        }

        public Rigidbody Rigidbody
        {
            get { return rigidbodyTarget; }
        }

        public CanvasGroup CanvasGroup 
        {
            get { return canvasGroupTarget; }
        }
        
        public Material Material
        {
            get { return materialTarget; }
        }

        public Light Light
        {
            get { return lightTarget; }
        }

        public DoTweenSequenceCallbackHandler CallbackHandler
        {
            get { return callbackHandler; }
        }

        public DoTweenSequenceRotationHandler RotationHandler
        {
            // Built once on first read and bound to this component's own game object, not to
            // transformTarget, with whatever rigidbodyTarget holds at that moment; assigning a
            // rigidbody afterwards does not reach an existing handler.
            get
            {
                if (rotationHandler == null)
                {
                    rotationHandler = new DoTweenSequenceRotationHandler(gameObject, rigidbodyTarget);
                }

                return rotationHandler;
            }
        }

        public StoredTransform OriginalTransform
        {
            get { return originalTransform; }
        }

        public Sequence RunningSequence
        {
            get { return runningSequence; }
            set { runningSequence = value; }
        }

        //MARK: - MonoBehaviour methods
        void Awake()
        {
            // With no serialized transformTarget the snapshot is skipped and originalTransform
            // keeps its default values.
            StoreOriginalTransform();
        }

        //MARK: - Public methods
        public void InitTweenTargetFromGameobject(GameObject target)
        {
            transformTarget = target.transform;
            // Optional components overwrite their fields only when the target has them, so a
            // target without a Rigidbody keeps any rigidbody set earlier.
            Rigidbody rigidbody = target.GetComponent<Rigidbody>();

            if (rigidbody != null)
            {
                rigidbodyTarget = rigidbody;
            }

            CanvasGroup canvasGroup = target.GetComponent<CanvasGroup>();

            if (canvasGroup != null)
            {
                canvasGroupTarget = canvasGroup;
            }

            MeshRenderer meshRenderer = target.GetComponent<MeshRenderer>();

            if (meshRenderer != null)
            {
                // Renderer.material gives this renderer its own material instance, so tweening it
                // leaves other objects sharing the asset unchanged.
                materialTarget = meshRenderer.material;
            }

            Light light = target.GetComponent<Light>();

            if (light != null)
            {
                lightTarget = light;
            }
            
            // Runs after transformTarget is replaced so the snapshot describes the new target.
            StoreOriginalTransform();
        }

        public void KillSequence()
        {
            if (runningSequence != null)
            {
                runningSequence.Pause();
                // Kill(false) stops the sequence where it is instead of completing it, so targets
                // keep their mid-tween values.
                runningSequence.Kill(false);
            }
            else
            {
                Debug.Log("The sequence is not killed!");
            }
        }

        public void OnTweenChangeWaypoint(int waypointIndex)
        {
            Debug.Log(waypointIndex);
        }
        
        //MARK: - Private methods
        private void StoreOriginalTransform()
        {
            if (transformTarget == null)
            {
                return;
            }
            
            originalTransform = new StoredTransform(transformTarget);
        }

        private void GetComponents()
        {
            // Every lookup is assigned directly, so a missing component sets its field to null;
            // only the material stays unchanged when no MeshRenderer exists.
            transformTarget = GetComponent<Transform>();
            rigidbodyTarget = GetComponent<Rigidbody>();
            canvasGroupTarget = GetComponent<CanvasGroup>();

            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

            if (meshRenderer != null)
            {
                materialTarget = meshRenderer.material;
            }

            lightTarget = GetComponent<Light>();
        }

        private void AddCallbackHandler()
        {
            // Reuses a handler already on this object and adds one only when none is found, so
            // repeated calls do not stack components.
            callbackHandler = GetComponent<DoTweenSequenceCallbackHandler>();

            if (callbackHandler == null)
            {
                callbackHandler = gameObject.AddComponent<DoTweenSequenceCallbackHandler>();
            }
        }
    }
}

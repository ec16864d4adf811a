using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Taltatia.Tweening
{
    /// <summary>
    /// Turns the object between the rotations of consecutive waypoints of currentPath as the path
    /// tweener moves it, easing only over the look-ahead share at the end of each segment.
    /// </summary>
    public class DoTweenSequenceRotationHandler
    {
        private GameObject thisGameObject;
        private Rigidbody thisRigidbody;

        private DoTweenPath currentPath;                   //The path that this handler has to use for managing the rotation
        private TweenerCore<Vector3, Path, PathOptions> currentPathTweener; //The path Tweener that this handler uses

        private float currentLookAheadPercentage = 1f;     //The current look ahead conformance of the tween with the previously set path, used to release the rotation
        private float currentPathLength;                   //The path lenght of the currently set path
        private int currentWaypointIndex;                  //Index of the current waypoint for the tween 
        private float currentDistanceToTheLastWaypoint;    //The current distance for the tween and the last waypoint
        private float currentDistanceFromBeginning;        //The current distance from the start of the path for the tween
        private Vector3 previousPosition;                  //The previous known position of the tween
        
        /// <summary>
        /// The rigidbody is only used by OnTweenUpdateRigidbodyRotation and may stay null
        /// otherwise.
        /// </summary>
        public DoTweenSequenceRotationHandler(GameObject gameObject, Rigidbody rigidbody = null)
        {
            thisGameObject = gameObject;
            thisRigidbody = rigidbody;
        }
        
        //MARK: - Properties
        public DoTweenPath CurrentPath
        {
            set { currentPath = value; }
        }

        public TweenerCore<Vector3, Path, PathOptions> CurrentPathTweener
        {
            private get { return currentPathTweener; }
            set
            {
                currentPathTweener = value;
                // A new path run measures its travelled distance from where the object is now.
                currentDistanceFromBeginning = 0;
                previousPosition = thisGameObject.transform.position;

                if (currentPathTweener == null)
                {
                    Debug.Log("Path Tweener is null");
                }
            }
        }

        public float CurrentPathLength
        {
            private get { return currentPathLength; }
            set { currentPathLength = value; }
        }

        //MARK: - Tween delegates

        public void OnTweenChangeWaypoint(int waypointIndex)
        {
            // The updates read waypoint index + 1, so an index with no following waypoint is
            // ignored and the previous segment stays in use.
            if (waypointIndex == -1)
                return;
            if (waypointIndex >= (currentPath.Length - 1))
                return;
            
            currentWaypointIndex = waypointIndex;
            // The look-ahead of the waypoint being approached decides how late in the segment the
            // turn starts.
            currentLookAheadPercentage = currentPath.GetLookAheadWithIndex(currentWaypointIndex + 1);
            
            currentDistanceToTheLastWaypoint = 0;
            
            // Summing wpLengths up to the current index gives the distance from the path start to
            // the current waypoint; the segment being travelled has length wpLengths[index + 1].
            for (int i = 0; i <= currentWaypointIndex; i++)
            {
                currentDistanceToTheLastWaypoint += CurrentPathTweener.changeValue.wpLengths[i];
            }
            
            // The next update measures travelled distance from this position.
            previousPosition = thisGameObject.transform.position;
        }

        public void OnTweenUpdateRotation()
        {
            // wpLengths is read below, so nothing runs before the tween is initialized or after it
            // completes.
            if (!CurrentPathTweener.IsInitialized() || CurrentPathTweener.IsComplete())
                return;

            // Path distance is approximated by summing straight-line steps between updates.
            currentDistanceFromBeginning += Vector3.Distance(previousPosition, thisGameObject.transform.position);
            previousPosition = thisGameObject.transform.position;

            // Share of the current segment already travelled, e.g. 4 units past the waypoint on a
            // 10 unit segment gives 0.4.
            float percentageOfRotation =
                (currentDistanceFromBeginning - currentDistanceToTheLastWaypoint) /
                CurrentPathTweener.changeValue.wpLengths[currentWaypointIndex + 1];
            percentageOfRotation = Mathf.Clamp01(percentageOfRotation);
            
            // With look-ahead 0.25 the rotation holds until 0.75 of the segment, then 0.9 maps to
            // (0.9 - 0.75) / 0.25 = 0.6. With look-ahead 0 this test can never pass after
            // clamping, so the division is never reached.
            if (percentageOfRotation > (1 - currentLookAheadPercentage))
            {
                percentageOfRotation =
                    (percentageOfRotation - (1 - currentLookAheadPercentage)) / currentLookAheadPercentage;
            }
            else
            {
                percentageOfRotation = 0;
            }
            
            thisGameObject.transform.rotation = Quaternion.Lerp(currentPath[currentWaypointIndex].rotation,
                currentPath[currentWaypointIndex + 1].rotation, percentageOfRotation);
        }

        /// <summary>
        /// Same calculation as OnTweenUpdateRotation, applied through the rigidbody given to the
        /// constructor.
        /// </summary>
        public void OnTweenUpdateRigidbodyRotation()
        {
            if (!CurrentPathTweener.IsInitialized() || CurrentPathTweener.IsComplete())
                return;

            currentDistanceFromBeginning += Vector3.Distance(previousPosition, thisGameObject.transform.position);
            previousPosition = thisGameObject.transform.position;

            float percentageOfRotation =
                (currentDistanceFromBeginning - currentDistanceToTheLastWaypoint) /
                CurrentPathTweener.changeValue.wpLengths[currentWaypointIndex + 1];
            percentageOfRotation = Mathf.Clamp01(percentageOfRotation);
            
            if (percentageOfRotation > (1 - currentLookAheadPercentage))
            {
                percentageOfRotation =
                    (percentageOfRotation - (1 - currentLookAheadPercentage)) / currentLookAheadPercentage;
            }
            else
            {
                percentageOfRotation = 0;
            }
            
            thisRigidbody.MoveRotation(Quaternion.Lerp(currentPath[currentWaypointIndex].rotation,
                currentPath[currentWaypointIndex + 1].rotation, percentageOfRotation));
        }

    }
}

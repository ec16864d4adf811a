using System;
using System.Collections.Generic;
using UnityEngine;

namespace Taltatia.Tweening
{
    /// <summary>
    /// A path placed in the scene: waypoint i is a Transform, whose rotation the rotation handler
    /// turns to, and whose look-ahead is the share of the segment ending there over which it turns.
    /// Index i is the path tween's waypoint i.
    /// </summary>
    public class DoTweenPath : MonoBehaviour
    {
        [SerializeField]
        private List<Waypoint> waypoints = new List<Waypoint>();

        public int Length { get { return waypoints.Count; } }

        public Transform this[int index] { get { return waypoints[index].Point; } }

        public Vector3[] PathAsVector3Array
        {
            get
            {
                Vector3[] positions = new Vector3[waypoints.Count];
                for (int i = 0; i < waypoints.Count; i++) positions[i] = waypoints[i].Point.position;
                return positions;
            }
        }

        public float GetLookAheadWithIndex(int index) { return waypoints[index].LookAhead; }

        [Serializable]
        public class Waypoint
        {
            [SerializeField]
            private Transform point;

            [SerializeField]
            private float lookAhead;

            public Transform Point { get { return point; } }
            public float LookAhead { get { return lookAhead; } }
        }
    }
}

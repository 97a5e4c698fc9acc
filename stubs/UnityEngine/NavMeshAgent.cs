// Stand-in for Unity's NavMeshAgent (Unity is not on these machines): a flat, open NavMesh, so
// every path is the straight line to the destination.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [NonSerialized] private Vector3? _destination;
        [NonSerialized] private Vector3 _simulated;
        private bool _updatePosition = true;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; private set; }
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public bool hasPath => _destination != null;
        public bool pathPending => false;

        /// <summary>When off, the agent only plans: its simulated position is nextPosition, which the owner sets.</summary>
        public bool updatePosition
        {
            get => _updatePosition;
            set
            {
                _simulated = transform.position;
                _updatePosition = value;
            }
        }
        public Vector3 nextPosition
        {
            get => _updatePosition ? transform.position : _simulated;
            set => _simulated = value;
        }
        public float remainingDistance => hasPath ? Vector3.Distance(nextPosition, _destination.Value) : 0f;

        /// <summary>Toward the destination at speed, slowing so as not to pass it in one frame.</summary>
        public Vector3 desiredVelocity =>
            hasPath && !isStopped && remainingDistance > stoppingDistance
                ? (_destination.Value - nextPosition).normalized * Math.Min(speed, remainingDistance / Time.deltaTime)
                : Vector3.zero;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            return true;
        }

        private void NavigationStep()
        {
            velocity = desiredVelocity;
            if (_updatePosition) transform.position += velocity * Time.deltaTime;
            else _simulated += velocity * Time.deltaTime;
        }
    }
}

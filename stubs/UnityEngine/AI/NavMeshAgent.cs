// Stand-in for Unity's navigation (UnityEngine.AI): an agent walks straight to its destination at
// its speed. The walkable area is everywhere but the filled cells of tilemap colliders: an agent
// stops at them, and one moved onto them by its script is put back where it stood.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;

        [NonSerialized] private Vector3 _destination;
        [NonSerialized] private bool _hasPath;
        [NonSerialized] private Vector3? _lastFree;

        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent.");
                return false;
            }
            _destination = target;
            _hasPath = true;
            return true;
        }

        /// <summary>One frame of walking; a disabled agent forgets its path.</summary>
        internal void Step()
        {
            velocity = Vector3.zero;
            if (!enabled)
            {
                _hasPath = false;
                _lastFree = null;
                return;
            }
            if (Physics2D.Blocked(transform.position) && _lastFree.HasValue) transform.position = _lastFree.Value;
            var from = transform.position;
            if (_hasPath)
            {
                var target = new Vector3(_destination.x, _destination.y, from.z);
                var next = Vector3.MoveTowards(from, target, speed * Time.deltaTime);
                if (!Physics2D.Blocked(next) || Physics2D.Blocked(from)) transform.position = next;
                _hasPath = transform.position != target;
                velocity = (transform.position - from) / Time.deltaTime;
            }
            if (!Physics2D.Blocked(transform.position)) _lastFree = transform.position;
        }
    }
}

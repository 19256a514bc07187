// Stand-in for Unity's physics (UnityEngine) and navigation (UnityEngine.AI). Every collider is an
// axis-aligned box with rounded edges (a sphere has no box, a box no rounding, a character controller is a
// capsule); rotation is not applied to its shape. The whole floor is walkable, and agents walk straight.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Extents => Vector3.zero;
        internal virtual float Radius => 0;
        internal Vector3 Center => transform.position + transform.rotation * center;

        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = Center, e = Extents;
            var box = new Vector3(Math.Clamp(position.x, c.x - e.x, c.x + e.x), Math.Clamp(position.y, c.y - e.y, c.y + e.y), Math.Clamp(position.z, c.z - e.z, c.z + e.z));
            var outside = position - box;
            return outside.magnitude <= Radius ? position : box + outside.normalized * Radius;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size / 2;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override float Radius => radius;
        internal override Vector3 Extents => new Vector3(0, Math.Max(0, height / 2 - radius), 0);

        /// <summary>Moves unless that would push it into a solid collider that it does not touch already.</summary>
        public void Move(Vector3 motion)
        {
            var solids = UnityStub.Engine.Live<Collider>().Where(c => c.enabled && !c.isTrigger && c.gameObject != gameObject).ToList();
            var touched = solids.Where(c => Physics.Overlap(this, c)).ToList();
            var from = transform.position;
            transform.position = from + motion;
            // Unlike Unity's CharacterController.Move, which slides along whatever it hits and
            // returns collision flags, a blocked move here is undone whole, so the controller
            // stays where it started.
            if (solids.Any(c => !touched.Contains(c) && Physics.Overlap(this, c))) transform.position = from;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public static class Physics
    {
        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
            var gap = new Vector3(Math.Abs(d.x) - e.x, Math.Abs(d.y) - e.y, Math.Abs(d.z) - e.z);
            var outside = new Vector3(Math.Max(0, gap.x), Math.Max(0, gap.y), Math.Max(0, gap.z));
            return outside.magnitude < a.Radius + b.Radius || (gap.x < 0 && gap.y < 0 && gap.z < 0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Cast(origin, direction, 0, maxDistance, layerMask, out hitInfo);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Cast(origin, direction, radius, maxDistance, layerMask, out hitInfo);

        /// <summary>
        /// queryTriggerInteraction is ignored here, so triggers are hit even when it is
        /// QueryTriggerInteraction.Ignore, which Unity uses to skip them.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
            => Cast(start, end - start, 0, Vector3.Distance(start, end), layerMask, out hitInfo);

        /// <summary>The nearest enabled collider in the mask that the swept ray enters ahead of the origin.</summary>
        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, out RaycastHit hit)
        {
            var dir = direction.normalized;
            float best = maxDistance;
            Collider found = null;
            foreach (var c in UnityStub.Engine.Live<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 e = c.Extents + Vector3.one * (c.Radius + radius), from = origin - c.Center;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-6f)
                    {
                        if (Math.Abs(from[i]) > e[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-e[i] - from[i]) / dir[i], t2 = (e[i] - from[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= best)
                {
                    best = near;
                    found = c;
                }
            }
            hit = found == null ? default : new RaycastHit { point = found.ClosestPoint(origin + dir * best), transform = found.transform };
            return found != null;
        }
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // maxDistance and areaMask are ignored, and the point comes back unchanged with true.
            // Unity moves the point onto the nearest mesh point and returns false when none lies
            // within maxDistance.
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour { }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public Vector3 velocity;
        public bool isStopped, hasPath;
        Vector3 destination;

        public bool pathPending => false;
        public bool isOnNavMesh => enabled;
        public float remainingDistance => hasPath ? Vector3.Distance(destination, transform.position) : 0;

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        public void ResetPath() => hasPath = false;

        /// <summary>With a path it walks straight to within stoppingDistance, facing its way; without one it
        /// drifts by the velocity that was set.</summary>
        internal void Walk(float deltaTime)
        {
            if (!enabled) return;
            if (hasPath)
                velocity = isStopped || remainingDistance <= stoppingDistance ? Vector3.zero : (destination - transform.position).normalized * speed;
            if (hasPath && velocity.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(velocity);
            transform.position += velocity * deltaTime;
        }
    }
}

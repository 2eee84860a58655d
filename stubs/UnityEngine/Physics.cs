// Stand-in for the Unity engine's physics: box colliders, triggers, rays and rigidbodies, without a solver.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public class Collider : Component {
        public bool isTrigger;
    }

    // An axis-aligned box at the object's position plus center.
    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The transform's rotation and scale are ignored here, unlike the engine, whose box turns
        /// and scales with its object.
        /// </summary>
        Vector3 min => transform.position + center - size / 2;
        Vector3 max => transform.position + center + size / 2;

        internal bool Overlaps(BoxCollider other) {
            Vector3 a = min, b = max, c = other.min, d = other.max;
            for (int i = 0; i < 3; i++) if (a[i] >= d[i] || c[i] >= b[i]) return false;
            return true;
        }

        // A ray that starts inside the box does not hit it.
        internal bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal) {
            Vector3 low = min, high = max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++) {
                if (direction[i] == 0) {
                    if (origin[i] < low[i] || origin[i] > high[i]) far = float.NegativeInfinity;
                    continue;
                }
                float a = (low[i] - origin[i]) / direction[i], b = (high[i] - origin[i]) / direction[i];
                if (a > b) (a, b) = (b, a);
                if (a > near) { near = a; axis = i; }
                far = Math.Min(far, b);
            }
            float[] n = new float[3];
            n[axis] = -Math.Sign(direction[axis]);
            normal = new Vector3(n[0], n[1], n[2]);
            distance = near;
            return near >= 0 && near <= far;
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public float mass = 1;

        // A force over this frame; the spin from the point of application is left out.
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity += force / mass * Time.deltaTime;
    }

    public static class Physics {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        // Ignores layer 2, Ignore Raycast, as the engine's default mask does.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, float.PositiveInfinity, ~4, QueryTriggerInteraction.UseGlobal);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) {
            hitInfo = default;
            bool hit = false;
            direction = direction.normalized;
            foreach (BoxCollider box in Engine.All<BoxCollider>()) {
                if ((layerMask & 1 << box.gameObject.layer) == 0 || box.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                if (box.Intersect(origin, direction, out float distance, out Vector3 normal) && distance <= maxDistance && (!hit || distance < hitInfo.distance)) {
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + direction * distance, normal = normal, distance = distance };
                }
            }
            return hit;
        }

        // OnTriggerEnter and OnTriggerExit to both objects when boxes, one of them a trigger, begin or stop overlapping.
        internal static void Triggers() {
            List<BoxCollider> boxes = Engine.All<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            // No Rigidbody is needed here, unlike the engine, which sends trigger messages only
            // when one of the two objects has one.
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach (var pair in now) if (!touching.Contains(pair)) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching) if (!now.Contains(pair)) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((BoxCollider a, BoxCollider b) pair, string message) {
            if (pair.a) Engine.Send(pair.a.gameObject, message, pair.b);
            if (pair.b) Engine.Send(pair.b.gameObject, message, pair.a);
        }
    }
}

// Stand-in for the game engine's built-in components: box physics, Rigidbody, Camera, Light, Font, TextMesh, Animator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box: centre transform.position, size transform.localScale.
    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
    }

    public static class Physics
    {
        // Every collider that the ray enters within distance, nearest first; none that holds the origin.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                Collider collider = go.GetComponent<Collider>();
                if (collider == null) continue;
                Vector3 centre = go.transform.position, half = go.transform.localScale * 0.5f, normal = Vector3.zero;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int k = 0; k < 3; k++)
                {
                    if (d[k] == 0)
                    {
                        if (Math.Abs(origin[k] - centre[k]) > half[k]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (centre[k] - half[k] - origin[k]) / d[k], t2 = (centre[k] + half[k] - origin[k]) / d[k];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        normal = Vector3.zero;
                        normal[k] = -Math.Sign(d[k]);
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > 0 && near <= far && near <= distance)
                    hits.Add(new RaycastHit { collider = collider, point = origin + d * near, normal = normal, distance = near });
            }
            // Sorting by distance is this stub's own; Unity's RaycastAll gives its hits in no set
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            RaycastHit[] hits = RaycastAll(start, end - start, (end - start).magnitude);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position => transform.position;
        /// <summary>
        /// Both only log here, so the body never moves or turns, whereas Unity applies them in the
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 force) => Console.WriteLine("[Physics] " + name + " force " + force);
        public void AddTorque(Vector3 torque) => Console.WriteLine("[Physics] " + name + " torque " + torque);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Light : Behaviour { }

    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values;
        public Quaternion rootRotation;
        public void SetBool(string key, bool value) => Set(key, value);
        public void SetFloat(string key, float value) => Set(key, value);

        void Set(string key, object value)
        {
            values = values ?? new Dictionary<string, object>();
            if (values.GetValueOrDefault(key, value is bool ? (object)false : 0f).Equals(value)) return;
            values[key] = value;
            Console.WriteLine("[Animator " + name + "] " + key + " = " + value);
        }
    }
}

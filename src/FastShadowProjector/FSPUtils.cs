using UnityEngine;

namespace FastShadowProjector
{
    public static class FSPUtils
    {
        // The point where three planes meet; a plane holds the points p with normal·p + distance = 0.
        public static Vector3 Get3PlaneConcurrencePoint(Plane a, Plane b, Plane c)
        {
            Vector3 bc = Vector3.Cross(b.normal, c.normal), ca = Vector3.Cross(c.normal, a.normal), ab = Vector3.Cross(a.normal, b.normal);
            float det = Vector3.Dot(a.normal, bc);
            return (bc * a.distance + ca * b.distance + ab * c.distance) * (-1f / det);
        }
    }
}

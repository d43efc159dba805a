/*
 * Draws a camera's view frustum as a wireframe with Gizmos. It takes the six planes Unity computes
 * for the camera and finds each of the eight corners as the point where the near or far plane
 * meets one side plane and the top or bottom plane. It then draws four edges of the near face,
 * four of the far face and four joining them.
 */
using UnityEngine;

namespace FastShadowProjector
{
    public static class FSPDebugUtils
    {
        /// <summary>
        /// Uses Gizmos, so it draws only when called during gizmo rendering such as OnDrawGizmos.
        /// </summary>
        public static void DrawCameraFrustumPlanes(Camera camera)
        {
            var planesArray = GeometryUtility.CalculateFrustumPlanes(camera);
            // Each index relies on FrustumPlaneId values matching the plane order returned by
            // CalculateFrustumPlanes: left, right, bottom, top, near, far.
            Vector3 leftTopNear = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Near], planesArray[(int)FrustumPlaneId.Left], planesArray[(int)FrustumPlaneId.Top]);
            Vector3 rightTopNear = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Near], planesArray[(int)FrustumPlaneId.Right], planesArray[(int)FrustumPlaneId.Top]);
            Vector3 rightBottomNear = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Near], planesArray[(int)FrustumPlaneId.Right], planesArray[(int)FrustumPlaneId.Bottom]);
            Vector3 leftBottomNear = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Near], planesArray[(int)FrustumPlaneId.Left], planesArray[(int)FrustumPlaneId.Bottom]);
            Gizmos.DrawLine(leftTopNear, rightTopNear);
            Gizmos.DrawLine(rightTopNear, rightBottomNear);
            Gizmos.DrawLine(rightBottomNear, leftBottomNear);
            Gizmos.DrawLine(leftBottomNear, leftTopNear);

            Vector3 leftTopFar = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Far], planesArray[(int)FrustumPlaneId.Left], planesArray[(int)FrustumPlaneId.Top]);
            Vector3 rightTopFar = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Far], planesArray[(int)FrustumPlaneId.Right], planesArray[(int)FrustumPlaneId.Top]);
            Vector3 rightBottomFar = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Far], planesArray[(int)FrustumPlaneId.Right], planesArray[(int)FrustumPlaneId.Bottom]);
            Vector3 leftBottomFar = FSPUtils.Get3PlaneConcurrencePoint(planesArray[(int)FrustumPlaneId.Far], planesArray[(int)FrustumPlaneId.Left], planesArray[(int)FrustumPlaneId.Bottom]);

            Gizmos.DrawLine(leftTopFar, rightTopFar);
            Gizmos.DrawLine(rightTopFar, rightBottomFar);
            Gizmos.DrawLine(rightBottomFar, leftBottomFar);
            Gizmos.DrawLine(leftBottomFar, leftTopFar);

            // These four lines join matching near and far corners, giving the side edges of the
            // frustum.
            Gizmos.DrawLine(leftTopNear, leftTopFar);
            Gizmos.DrawLine(rightTopNear, rightTopFar);
            Gizmos.DrawLine(leftBottomNear, leftBottomFar);
            Gizmos.DrawLine(rightBottomNear, rightBottomFar);
        }
    }
}

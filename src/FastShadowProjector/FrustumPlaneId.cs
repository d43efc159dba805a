namespace FastShadowProjector
{
    // The frustum planes in GeometryUtility.CalculateFrustumPlanes's order.
    public enum FrustumPlaneId { Left = 0, Right = 1, Bottom = 2, Top = 3, Near = 4, Far = 5 }
}

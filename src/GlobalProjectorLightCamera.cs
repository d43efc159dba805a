/*
 * Forwards the camera's pre-cull and post-render events to optional delegates that other code
 * assigns.
 */
using System;
using UnityEngine;

public class GlobalProjectorLightCamera : MonoBehaviour
{
    public Action PreCullCallback;
    public Action PostRenderCallback;

    void OnPreCull()
    {
        if (PreCullCallback != null)
            PreCullCallback();
    }

    void OnPostRender()
    {
        if (PostRenderCallback != null)
            PostRenderCallback();
    }
}

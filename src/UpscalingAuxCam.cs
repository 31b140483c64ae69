/*
 * Replaces this camera's output with the assigned render texture; with none assigned nothing is
 * copied.
 */
using UnityEngine;

public class UpscalingAuxCam : MonoBehaviour {

    public RenderTexture m_RenderTex = null;


    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        if(m_RenderTex)
        {
            Graphics.Blit(m_RenderTex, dst);
        }
    }
}

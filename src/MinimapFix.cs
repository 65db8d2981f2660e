/*
 * Swaps the minimap between two render textures. The full-size flag selects renderTexture2 and
 * otherwise renderTexture. The same texture goes to both the camera target and the RawImage, so
 * the image shows what the camera renders.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapFix : MonoBehaviour
{
    public RenderTexture renderTexture;
    public RenderTexture renderTexture2;

    public RawImage img;
    public Camera minimapCamera;

    public void Change(bool isFullSize)
    {
        
        if (isFullSize)
        {
            img.texture = renderTexture2;

            minimapCamera.targetTexture = renderTexture2;
        }
        else
        {
            img.texture = renderTexture;
            minimapCamera.targetTexture = renderTexture;
        }
    }
}

/*
 * Passes each frame this camera renders through material, both in play mode and in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CRTEffect : MonoBehaviour {

    public Material material;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}

using UnityEngine;

/// <summary>
/// The camera's full-screen image effect: the rendered frame goes through the material last set.
/// </summary>
public class OnRenderImageEffect : MonoBehaviour
{
    public Material material;

    public void SetMaterial(Material newMaterial)
    {
        material = newMaterial;
    }
}

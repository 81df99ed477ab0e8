/*
 * Keeps one singleton that owns three image-effect materials (normal, night and flux) and hands
 * one of them to the required OnRenderImageEffect component. The chosen effect and the brightness
 * are stored in PlayerPrefs under string keys, so Awake can restore both on load. Awake must run
 * before any static method is called, because every static method dereferences instance and the
 * materials that Awake creates. SetBrightness and SetLevelsCorrection write the same uniform to
 * all three materials, so the values survive a change of effect.
 */
using UnityEngine;

[RequireComponent(typeof(OnRenderImageEffect))]
public class CameraPostProcessing : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the static methods use it without a null check.
    /// </summary>
    public static CameraPostProcessing instance;

    public OnRenderImageEffect onRenderImageEffect;

    /// <summary>
    /// Not persisted, so it starts at 0 on every load and Awake pushes that value to the materials.
    /// </summary>
    private float levelsCorrection;
    private Material nightShaderMat;
    private Material fluxShaderMat;
    private Material normalShaderMat;

    public enum PostProcessingEffect
    {
        None,
        FluxMode,
        NightMode
    }

    void Awake()
    {
        instance = this;

        normalShaderMat = new Material(Shader.Find("PostProcessing/NormalMode"));
        nightShaderMat = new Material(Shader.Find("PostProcessing/NightMode"));
        fluxShaderMat = new Material(Shader.Find("PostProcessing/FluxMode"));

        // Color takes channels in the 0..1 range, so each byte value is divided by 255.
        fluxShaderMat.SetColor("_FluxColor", new Color(249f / 255f, 211f / 255f, 171f / 255f));

        SetLevelsCorrection(levelsCorrection);

        // SetBrightness ends by calling SetEffect, so the effect is applied here and applied again
        // on the next line.
        SetBrightness(GetBrightness());
        
        // apply the effect
        SetEffect(GetActiveEffect());
    }
    public static void SetEffect(PostProcessingEffect effect)
    {
        // Stores the lowercase name rather than the enum number; GetActiveEffect maps it back.
        PlayerPrefs.SetString("PostProcessingEffect", GetNameOfEffect(effect));

        switch (effect)
        {
            case PostProcessingEffect.None:
            // Any enum value without its own case uses the normal material. The component is
            // enabled in every branch, so None still renders through the normal shader.
            default:
                instance.onRenderImageEffect.enabled = true;
                instance.onRenderImageEffect.SetMaterial(instance.normalShaderMat);
                break;
            case PostProcessingEffect.NightMode:
                instance.onRenderImageEffect.enabled = true;
                instance.onRenderImageEffect.SetMaterial(instance.nightShaderMat);
                break;
            case PostProcessingEffect.FluxMode:
                instance.onRenderImageEffect.enabled = true;
                instance.onRenderImageEffect.SetMaterial(instance.fluxShaderMat);
                break;
        }
    }

    public static void SetLevelsCorrection(float correction)
    {
        instance.levelsCorrection = correction;
        // Written to all three materials so the value holds whichever one becomes active later.
        instance.fluxShaderMat.SetFloat("_LevelsCorrection", correction);
        instance.nightShaderMat.SetFloat("_LevelsCorrection", correction);
        instance.normalShaderMat.SetFloat("_LevelsCorrection", correction);
    }

    public static void SetBrightness(float brightness)
    {
        PlayerPrefs.SetFloat("Brightness", brightness);
        instance.fluxShaderMat.SetFloat("_Brightness", brightness);
        instance.nightShaderMat.SetFloat("_Brightness", brightness);
        instance.normalShaderMat.SetFloat("_Brightness", brightness);

        // update shader
        SetEffect(GetActiveEffect());
    }

    private static float GetBrightness()
    {
        return PlayerPrefs.GetFloat("Brightness", 1f);
    }

    public static PostProcessingEffect GetActiveEffect()
    {
        // Matching is exact and case-sensitive: "flux" gives FluxMode, while "Flux", an unknown
        // string or a missing key gives None.
        string name = PlayerPrefs.GetString("PostProcessingEffect", "none");
        switch (name)
        {
            case "night": return PostProcessingEffect.NightMode;
            case "flux": return PostProcessingEffect.FluxMode;
            case "none":
            default: return PostProcessingEffect.None;
        }
    }

    /// <summary>
    /// The inverse of GetActiveEffect; both switches must use the same strings.
    /// </summary>
    private static string GetNameOfEffect(PostProcessingEffect effect)
    {
        switch (effect)
        {
            case PostProcessingEffect.NightMode: return "night";
            case PostProcessingEffect.FluxMode: return "flux";
            case PostProcessingEffect.None:
            default: return "none";
        }
    }
}

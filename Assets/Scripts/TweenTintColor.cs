/*
 * Tweens the _TintColor property of this object's renderer material from one color to another.
 * Awake caches the material, the tweener calls OnUpdate with a factor, and Color.Lerp writes the
 * blended color through the color property.
 */
using UnityEngine;

public class TweenTintColor : UITweener
{
    private Material targetMaterial;
    public Color from = Color.white;
    public Color to = Color.white;

    public Color color
    {
        get
        {
            if (targetMaterial != null)
            {
                return targetMaterial.GetColor("_TintColor");
            }
            return Color.black;
        }

        set
        {
            if (targetMaterial != null)
            {
                targetMaterial.SetColor("_TintColor", value);
            }
        }
    }

    public static TweenTintColor createTintTween(GameObject go, float duration, Color from, Color to)
    {
        TweenTintColor effect = go.AddComponent<TweenTintColor>();
        effect.ignoreTimeScale = false;
        effect.duration = duration;
        effect.from = from;
        effect.to = to;
        return effect;
    }

    void Awake()
    {
        Renderer rendererInstance = GetComponent<Renderer>();
        // Using sharedMaterial means the tint reaches every renderer that shares this material;
        // with no Renderer the field stays null and the color setter does nothing.
        targetMaterial = rendererInstance != null ? rendererInstance.sharedMaterial : null;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }
}

/*
 * Switches the project quality level between two inspector-set levels, then sets the shadow
 * distance; Awake applies the low level. Values are read through virtual properties so subclasses
 * can supply others.
 */
using UnityEngine;

/// <summary>
/// シャドウの品質を切り替えるクラス。
/// </summary>
public class ShadowSetting : MonoBehaviour
{
    /// <summary>
    /// シャドウの描画距離。
    /// </summary>
    [SerializeField]
    private int _distance;
    
    /// <summary>
    /// 低品質シャドウに設定する際の品質レベル。
    /// </summary>
    [SerializeField] 
    private int _lowQualitySetting;

    /// <summary>
    /// 高品質シャドウに設定する際の品質レベル。
    /// </summary>
    [SerializeField] 
    private int _highQualitySetting;


    /// <summary>
    /// 実行時の設定値。
    /// </summary>
    protected virtual int lowQualitySetting => _lowQualitySetting;
    protected virtual int highQualitySetting => _highQualitySetting;
    protected virtual int distance => _distance;

    protected virtual void Awake()
    {
        ApplySetting(false);
    }

    /// <summary>
    /// 品質レベルとシャドウの描画距離を設定。
    /// </summary>
    /// <param name="isHeightSetting"></param>
    public virtual void ApplySetting(bool isHeightSetting)
    {
        QualitySettings.SetQualityLevel(isHeightSetting ? highQualitySetting : lowQualitySetting);
        // Set after the level switch, because changing the level loads that level's own shadow
        // distance, which this line then overrides.
        QualitySettings.shadowDistance = distance;
    }
}

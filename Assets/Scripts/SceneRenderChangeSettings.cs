/*
 * Moves the scene's fog colour, fog start and end distances and ambient light through a list of
 * presets, changing linearly from the current values to each preset over its changeTime seconds.
 * Start and SetChangeRenderSettings put per-second rates into secondsChangeVar. FixedUpdate adds
 * those rates to RenderSettings and counts cntTimer. When a segment's time is up, it snaps to the
 * finished preset and takes rates toward the next one, wrapping to the first preset after the
 * last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーンのレンダー設定を変更するコンポーネント
/// </summary>
public class SceneRenderChangeSettings : MonoBehaviour
{
    /// <summary>
    /// Holds either a preset (target values, plus changeTime as the seconds taken to reach them)
    /// or, in secondsChangeVar, the per-second change toward the current preset, with changeTime as
    /// the length of that segment.
    /// </summary>
    [System.Serializable]
    public class ChangeRenderSettings
    {
        public Color fogColor;
        public float fogStartDistance;
        public float fogEndDistance;
        public Color ambientLight;

        public float changeTime;
    }

    /// <summary>
    /// ループ設定をするかのフラグ
    /// </summary>
    public bool isLoop;

    /// <summary>
    /// １秒間の変化量
    /// </summary>
    public ChangeRenderSettings secondsChangeVar;
    /// <summary>
    /// 経過時間のタイマー
    /// </summary>
    public float cntTimer;

    /// <summary>
    /// 現在選択しているレンダー設定
    /// </summary>
    public int nowSelect = 0;

    /// <summary>
    /// 変化していくレンダー設定の一覧
    /// </summary>
    public List<ChangeRenderSettings> renderSetting;

    private void Awake()
    {
        // Resets the index so Start always begins with the first preset, whatever the inspector
        // held.
        nowSelect = 0;
    }

    private void Start()
    {
        secondsChangeVar = new ChangeRenderSettings();

        // Each rate is (target − current) / changeTime; e.g. fogEndDistance 100 toward 300 over 4
        // seconds gives 50 per second, so a 0.02 s step adds 1. Index 0 is read, so the list needs
        // at least one entry.
        secondsChangeVar.fogColor = (renderSetting[nowSelect].fogColor - RenderSettings.fogColor) / renderSetting[nowSelect].changeTime;
        secondsChangeVar.fogStartDistance = (renderSetting[nowSelect].fogStartDistance - RenderSettings.fogStartDistance) / renderSetting[nowSelect].changeTime;
        secondsChangeVar.fogEndDistance = (renderSetting[nowSelect].fogEndDistance - RenderSettings.fogEndDistance) / renderSetting[nowSelect].changeTime;
        secondsChangeVar.ambientLight = (renderSetting[nowSelect].ambientLight - RenderSettings.ambientLight) / renderSetting[nowSelect].changeTime;

        secondsChangeVar.changeTime = renderSetting[nowSelect].changeTime;
        cntTimer = 0;
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer counts fixed
        // steps; it advances even when isLoop is false, though nothing is then applied.
        if(renderSetting.Count > nowSelect)
        {
            cntTimer += Time.deltaTime;
        }
        else
        {
            // Reached only after the last preset has finished: wraps to the first preset and
            // measures new rates from the current values, since the last preset was not snapped.
            nowSelect = 0;
            secondsChangeVar.fogColor = (renderSetting[nowSelect].fogColor - RenderSettings.fogColor) / renderSetting[nowSelect].changeTime;
            secondsChangeVar.fogStartDistance = (renderSetting[nowSelect].fogStartDistance - RenderSettings.fogStartDistance) / renderSetting[nowSelect].changeTime;
            secondsChangeVar.fogEndDistance = (renderSetting[nowSelect].fogEndDistance - RenderSettings.fogEndDistance) / renderSetting[nowSelect].changeTime;
            secondsChangeVar.ambientLight = (renderSetting[nowSelect].ambientLight - RenderSettings.ambientLight) / renderSetting[nowSelect].changeTime;

            secondsChangeVar.changeTime = renderSetting[nowSelect].changeTime;
            cntTimer = 0;
        }

        if (!isLoop)
            return;

        if(renderSetting.Count > nowSelect)
        {
            AddRenderSetting(secondsChangeVar);

            // When the time is up, snap to the finished preset's exact values so per-frame rounding
            // does not drift. The new rates are measured from those values.
            if (secondsChangeVar.changeTime <= cntTimer)
            {
                cntTimer = 0;
                nowSelect++;
                // Past the last preset it returns without snapping; the wrap branch above handles
                // it on the next call.
                if (renderSetting.Count <= nowSelect)
                    return;
                SetRenderSetting(renderSetting[nowSelect - 1]);

                secondsChangeVar.fogColor = (renderSetting[nowSelect].fogColor - RenderSettings.fogColor) / renderSetting[nowSelect].changeTime;
                secondsChangeVar.fogStartDistance = (renderSetting[nowSelect].fogStartDistance - RenderSettings.fogStartDistance) / renderSetting[nowSelect].changeTime;
                secondsChangeVar.fogEndDistance = (renderSetting[nowSelect].fogEndDistance - RenderSettings.fogEndDistance) / renderSetting[nowSelect].changeTime;
                secondsChangeVar.ambientLight = (renderSetting[nowSelect].ambientLight - RenderSettings.ambientLight) / renderSetting[nowSelect].changeTime;

                secondsChangeVar.changeTime = renderSetting[nowSelect].changeTime;
            }
        }
    }

    /// <summary>
    /// レンダー設定を上書き
    /// </summary>
    /// <param name="setting"></param>
    void SetRenderSetting(ChangeRenderSettings setting)
    {
        // Overwrites the four values at once; used to snap to a finished preset before rates
        // toward the next are taken.
        RenderSettings.fogColor = setting.fogColor;
        RenderSettings.fogStartDistance = setting.fogStartDistance;
        RenderSettings.fogEndDistance = setting.fogEndDistance;
        RenderSettings.ambientLight = setting.ambientLight;
    }
    /// <summary>
    /// 秒ごとの加算を行う
    /// </summary>
    /// <param name="setting"></param>
    void AddRenderSetting(ChangeRenderSettings setting)
    {
        // Advances each value by its rate times this step's delta, so after changeTime seconds the
        // values land near the preset.
        RenderSettings.fogColor = RenderSettings.fogColor + setting.fogColor * Time.deltaTime;
        RenderSettings.fogStartDistance = RenderSettings.fogStartDistance + setting.fogStartDistance * Time.deltaTime;
        RenderSettings.fogEndDistance = RenderSettings.fogEndDistance + setting.fogEndDistance * Time.deltaTime;
        RenderSettings.ambientLight = RenderSettings.ambientLight + setting.ambientLight * Time.deltaTime;
    }

    /// <summary>
    /// Jumps to a point totalTime seconds into the sequence by summing changeTimes in order until
    /// the sum exceeds totalTime; e.g. with changeTimes 5 and 10, totalTime 7 selects index 1 with
    /// 8 seconds left. At or past the total nothing changes. secondsChangeVar must already exist,
    /// as created in Start.
    /// </summary>
    public void SetChangeRenderSettings(float totalTime)
    {
        float times = 0;

        for (int i = 0; i < renderSetting.Count; i++)
        {
            times += renderSetting[i].changeTime;
            if (totalTime < times)
            {
                nowSelect = i;

                // The previous preset's values are applied before the rates are taken, so rates are
                // measured from them.
                if (nowSelect > 0)
                    SetRenderSetting(renderSetting[nowSelect - 1]);

                // cng is the seconds left in this preset. A totalTime exactly on a boundary selects
                // the following preset.
                var cng = times - totalTime;

                // For index 0 no snap happens, so rates start from the current RenderSettings
                // values.
                secondsChangeVar.fogColor = (renderSetting[nowSelect].fogColor - RenderSettings.fogColor) / cng;
                secondsChangeVar.fogStartDistance = (renderSetting[nowSelect].fogStartDistance - RenderSettings.fogStartDistance) / cng;
                secondsChangeVar.fogEndDistance = (renderSetting[nowSelect].fogEndDistance - RenderSettings.fogEndDistance) / cng;
                secondsChangeVar.ambientLight = (renderSetting[nowSelect].ambientLight - RenderSettings.ambientLight) / cng;

                secondsChangeVar.changeTime = cng;
                cntTimer = 0;

                return;
            }
        }
    }
}

/*
 * Scrolls material textures with separate U and V control. Each array entry keeps its own timer,
 * curve and enable flag for the U axis and for the V axis. Every frame it recomputes the enabled
 * axes into result_uv and writes result_uv to the material's main texture offset. Under the Once
 * style each axis stops on its own. A stopped axis keeps its last value, because result_uv is only
 * updated while that axis is enabled.
 */
using UnityEngine;

public class TweenUV2 : MonoBehaviour
{
    [SerializeField]
    private TweenUVData[] m_DataList = new TweenUVData[1];
    private bool init_status;

    private void Update()
    {
        foreach (var data in m_DataList)
        {
            data.Update();
        }
    }

    [System.Serializable]
    public class TweenUVData
    {
        public enum Style
        {
            Once,
            Loop,
        }

        public bool enabled_texu;
        public bool enabled_texv;
        public Material targetMat;
        public Style style;
        public Vector2 to;

        public AnimationCurve animationCurveTexU;
        public AnimationCurve animationCurveTexV;

        private float deltaTime_texu;
        private float deltaTime_texv;

        private Vector2 result_uv;

        /// <summary>
        /// Defaults for a new entry: both curves rise from 0 to 1 over one second, the style is
        /// Loop and both axes are enabled.
        /// </summary>
        public TweenUVData()
        {
            animationCurveTexU = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
            animationCurveTexV = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
            deltaTime_texu = 0.0f;
            deltaTime_texv = 0.0f;
            result_uv = new Vector2(0.0f, 0.0f);
            style = Style.Loop;
            enabled_texu = true;
            enabled_texv = true;
        }

        internal void Update()
        {
            if (enabled_texu)
            {
                deltaTime_texu += Time.deltaTime;

                // This uses the same wrap rule as the V axis. With Loop, the timer returns to the
                // first key's time. With Once, only U is switched off, and V keeps running.
                if (animationCurveTexU[animationCurveTexU.length - 1].time < deltaTime_texu)
                {
                    if (style == Style.Loop)
                    {
                        deltaTime_texu = animationCurveTexU[0].time;
                    }
                    else
                    {
                        enabled_texu = false;
                    }
                }

                if (targetMat != null)
                {
                    // For example, to.x = 2 at a curve value of 0.25 puts U at 0.5.
                    var result_u = to.x * animationCurveTexU.Evaluate(deltaTime_texu);
                    result_uv.x = result_u;
                }
            }

            if (enabled_texv)
            {
                deltaTime_texv += Time.deltaTime;

                // V wraps or stops from its own curve's last key, independent of U's timing.
                if (animationCurveTexV[animationCurveTexV.length - 1].time < deltaTime_texv)
                {
                    if (style == Style.Loop)
                    {
                        deltaTime_texv = animationCurveTexV[0].time;
                    }
                    else
                    {
                        enabled_texv = false;
                    }
                }

                if (targetMat != null)
                {
                    var result_v = to.y * animationCurveTexV.Evaluate(deltaTime_texv);
                    result_uv.y = result_v;
                }
            }

            // The offset is written even after both axes have stopped, reapplying the held values.
            // With no material set, neither axis updates result_uv.
            if (targetMat != null)
            {
                targetMat.mainTextureOffset = result_uv;
            }
        }
    }
}

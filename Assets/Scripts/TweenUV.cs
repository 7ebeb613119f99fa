/*
 * Scrolls material textures. Each frame, every TweenUVData entry advances its own timer and sets
 * its material's main texture offset to `to` scaled by the curve's value at that time.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenUV : MonoBehaviour 
{
    [SerializeField]
    private List<TweenUVData> m_DataList = new List<TweenUVData>();

    public List<TweenUVData> TweenUVDataList
    {
        get { return m_DataList; }
    }

    private void Update() 
    {
        foreach(var data in m_DataList)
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

        public Material targetMat;
        public bool enabled = true;
        public Style style = Style.Loop;
        public Vector2 from;
        public Vector2 to;

        /// <summary>
        /// The default curve rises from 0 to 1 over one second.
        /// </summary>
        public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        private float deltaTime;

        internal void Update()
        {
            if (!enabled)
            {
                return;
            }

            deltaTime += Time.deltaTime;

            // Once the timer passes the last key's time, Loop resets it to the first key's time.
            // With the default curve, a timer of 1.02 becomes 0, so the offset snaps back to zero.
            // Once disables the entry instead, but still writes one last offset for this frame.
            if (animationCurve[animationCurve.length - 1].time < deltaTime)
            {
                if (style == Style.Loop)
                {
                    deltaTime = animationCurve[0].time;
                }
                else if (style == Style.Once)
                {
                    enabled = false;
                }
            }

            if (targetMat != null)
            {
                // The offset is `to` times the curve value. For example, to = (0.5, 0) at a curve
                // value of 0.5 gives (0.25, 0).
                var result = to * animationCurve.Evaluate(deltaTime);
                targetMat.mainTextureOffset = result;
            }
        }
    }
}

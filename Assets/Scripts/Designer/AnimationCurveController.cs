/*
 * Exposes an AnimationCurve sampled at the time since Start, with the clock advancing only while a
 * curve is assigned.
 */
using UnityEngine;

namespace Designer
{
	public class AnimationCurveController : MonoBehaviour
	{
		[SerializeField]
		[Header("アニメーションカーブ")]
		private AnimationCurve FadeCurve;

		private float ElapsedTime;

		public virtual float Value
		{
			get
			{
				// Without a curve, Value is 0.
				return (!(FadeCurve != null)) ? 0f : FadeCurve.Evaluate(ElapsedTime);
			}
		}

		protected virtual void Start()
		{
			ElapsedTime = 0f;
		}

		protected virtual void Update()
		{
			if (!(FadeCurve == null))
			{
				ElapsedTime += Time.deltaTime;
			}
		}
	}
}

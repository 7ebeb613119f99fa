/*
 * Scales the three faction bars so the largest rate fills the width recorded at Init and the
 * others shrink in proportion, never below a scale of 1.
 */
using UnityEngine;

namespace WvW
{
	public class ForceBarPanel2 : WvWForceBarPanel
	{
		public override void Init()
		{
			base.Init();
			// The red bar's starting x scale becomes full width; Init must run before SetForce.
			BarSizeX = RedBar.transform.localScale.x;
		}

		/*
		 * 陣営の勢力比の更新
		 */
		public override void SetForce(float red_rate, float blue_rate, float green_rate)
		{
			// Example: rates 0.5, 0.25, 0.25 with width 200 give scales 200, 100, 100.
			float maxRate = Mathf.Max(red_rate, blue_rate, green_rate);
			RedBar.transform.SetLocalScaleX(Mathf.Max(red_rate / maxRate * BarSizeX, 1f));
			Bluebar.transform.SetLocalScaleX(Mathf.Max(blue_rate / maxRate * BarSizeX, 1f));
			GreenBar.transform.SetLocalScaleX(Mathf.Max(green_rate / maxRate * BarSizeX, 1f));
		}
	}
}

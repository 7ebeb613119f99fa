/*
 * Moves the vertical and horizontal shake offsets back and forth between plus and minus amplitude
 * on each physics step while shaking, until shakeEndTime passes.
 */
using UnityEngine;

public partial class FieldPlayerController : MonoBehaviour {
	void FixedUpdate () {
		if(isShaking)
		{
			if(Time.time >= shakeEndTime) //終了時刻到達で終了
			{
				isShaking = false;
				shakeVerticalVal = 0.0f;
				shakeHorizontalVal = 0.0f;
			}
			
			//上下方向の揺れ
			shakeVerticalVal += shakeVerticalDir;
			// The check runs after the step, so amplitude 1 with step 0.3 reaches 1.2 before the
			// direction reverses.
			if(shakeVerticalVal >= shakeVerticalAmp) //揺れ幅方向最大に到達で反転
				shakeVerticalDir = -shakeVerticalDir;
			else if(shakeVerticalVal <= -shakeVerticalAmp) //揺れ幅方向最小に到達で反転
				shakeVerticalDir = -shakeVerticalDir;
			
			//左右方向の揺れ
			shakeHorizontalVal += shakeHorizontalDir;
			if(shakeHorizontalVal >= shakeHorizontalAmp) //揺れ幅方向最大に到達で反転
				shakeHorizontalDir = -shakeHorizontalDir;
			else if(shakeHorizontalVal <= -shakeHorizontalAmp) //揺れ幅方向最小に到達で反転
				shakeHorizontalDir = -shakeHorizontalDir;
			
		}
	}
}

/*
 * Runs once in Awake and fits the RectTransform anchors inside the device safe area, so later
 * changes to the safe area are not followed.
 */
using UnityEngine;


//セーフエリア設定クラス
namespace UGUI
{
    public class SafeRect : MonoBehaviour 
    {
		private void Awake()
		{
			Rect safeArea = ScreenResolution.safeArea;

			//絶対値を比率に変換する
			Vector2 anchorMin = safeArea.position;
			Vector2 anchorMax = safeArea.position + safeArea.size;
			

			// The pixel values become 0–1 anchors. For example, on a screen 1000 wide with a safe
			// area from x=50 to x=950, the range is 0.05–0.95, so an anchor at 0 clamps to 0.05
			// and an anchor at 1 clamps to 0.95.
			anchorMin.x /= ScreenResolution.DeviceScreenWidth;
			anchorMin.y /= ScreenResolution.DeviceScreenHeight;
			anchorMax.x /= ScreenResolution.DeviceScreenWidth;
			anchorMax.y /= ScreenResolution.DeviceScreenHeight;

			//そのコンポーネントを置く
			RectTransform transform = this.RectTransform();

			//RectTransformの値を修正する
			transform.anchorMin = new Vector2((Mathf.Clamp(transform.anchorMin.x, anchorMin.x, anchorMax.x)), (Mathf.Clamp(transform.anchorMin.y, anchorMin.y, anchorMax.y)));
			transform.anchorMax = new Vector2((Mathf.Clamp(transform.anchorMax.x, anchorMin.x, anchorMax.x)), (Mathf.Clamp(transform.anchorMax.y, anchorMin.y, anchorMax.y)));
		}
    }
}

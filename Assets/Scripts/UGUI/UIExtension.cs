using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace UGUI
{
    public static class UIExtension
    {
		/// <summary>
		/// These accessors add the component if absent, so calling them changes the object.
		/// </summary>
		public static CanvasGroup CanvasGroup (this Component com) {
			return com.GetOrAddComponent<CanvasGroup>();
		}
		
		public static CanvasGroup CanvasGroup ( this GameObject obj ) {
			return obj.GetOrAddComponent<CanvasGroup>();
		}
		
		public static RectTransform RectTransform ( this Component com ) {
			return com.GetOrAddComponent<RectTransform>();
		}

        public static RectTransform RectTransform(this GameObject obj)
		{
			return obj.GetOrAddComponent<RectTransform>();
		}
		
		public static T GetOrAddComponent<T>(this GameObject obj) where T: Component {
			T component = obj.GetComponent<T>();
			if (!component) {
				component = obj.AddComponent<T>();
			}
			return component;
		}
		
		public static T GetOrAddComponent<T>(this Component com) where T: Component {
			T component = com.GetComponent<T>();
			if (!component) {
				component = com.gameObject.AddComponent<T>();
			}
			return component;
		}

        /// <summary>
        /// RectTransformのサイズを親の座標も考慮して計算する
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <returns></returns>
        public static Vector2 Size(this RectTransform rectTransform)
        {
            return SizeInternal(rectTransform, true, true);
        }

        /// <summary>
        /// RectTransformのサイズを親の座標も考慮して計算する
        /// 指定されたAxisを無効化することで、sizeDeltaを参照せずにアンカーだけでサイズを推定できる
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="checkX"></param>
        /// <param name="checkY"></param>
        /// <returns></returns>
        static Vector2 SizeInternal(this RectTransform rectTransform, bool checkX, bool checkY)
        {
            // Size is sizeDelta plus the anchor span times the parent size; e.g. anchors 0 to 0.5
            // in a 800 wide parent with sizeDelta.x 20 gives 420.
            Vector2 result = rectTransform.sizeDelta;
            Vector2 anchorSize = rectTransform.anchorMax - rectTransform.anchorMin;
            
            // An axis with no anchor span needs no parent size; once both are false recursion
            // stops.
            checkX = checkX && (anchorSize.x != 0.0f);
            checkY = checkY && (anchorSize.y != 0.0f);
            
            if (checkX || checkY)
            {
                // Recurses up while an axis stretches; a stretching RectTransform with no parent
                // throws here.
                Vector2 parentSize = rectTransform.parent.RectTransform().SizeInternal(checkX, checkY);
                parentSize.x *= anchorSize.x;
                parentSize.y *= anchorSize.y;
                result += parentSize;
            }
            return result;
        }

        /// <summary>
        /// 自分の親オブジェクトのへ継続して通知（バブリング処理）する
        /// 親オブジェクトが通知IFをimplementしていなければスルー
        /// 送信イベントをeatしたい場合は、送信者は親オブジェクトで、子から通知を受けることを明確に行うこと。
        /// </summary>
        /// <param name="self"></param>
        /// <param name="action"></param>
        /// <typeparam name="T"></typeparam>
        public static void DoParentEventSystemHandler<T>(this Transform self, Action<T> action) where T : IEventSystemHandler
        {
            // Starts from the parent so the caller's own handlers are skipped; self must have a
            // parent.
            var root = self.transform.parent;

            // 自分の親以下から（自分以外から）送信し、自分は受けない。
            // 理由：UIコンポーネントなどが親なのにイベントを受けてしまうときがある
            foreach (var c in root.GetComponentsInParent<T>())
            {
                // Every implementing ancestor receives the action, nearest first; none can stop
                // the rest.
                action(c);
            }
        }
    }
}

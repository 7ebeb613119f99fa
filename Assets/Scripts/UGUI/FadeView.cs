/*
 * Provides one full-screen Image overlay, built on first use under the UI manager's Middle1 layer,
 * that covers or reveals the screen. Show and Hide set its alpha at once and stop any running
 * tween. FadeIn and FadeOut start an alpha tween and store it in tween, whose enabled flag drives
 * isFading. The Task versions wait until that tween stops before starting theirs, so fades can be
 * chained in a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using uTools;

namespace UGUI {
	public class FadeView : MonoBehaviour
	{
		private static FadeView _instance;
		public const float StandardFadeTime = 0.4f;

		public static FadeView instance {
			get {
				// AddComponent runs Awake at once, so the image is built and hidden before
				// parenting; passing false to SetParent keeps its local layout rather than its
				// world position.
				if (_instance == null) {
					GameObject go = new GameObject("[FadeView]");
					_instance = go.AddComponent<FadeView>();
					go.transform.SetParent(UIManager.instance.GetLayer(UIManager.Layer.Middle1), false);
				}

				return _instance;
			}
		}

		private Image fadeImage {
			get;
			set;
		}

		private Tweener tween {
			get;
			set;
		}

		/// <summary>
		/// True only while a started tween is still enabled; Show and Hide make it false by
		/// disabling the tween.
		/// </summary>
		public bool isFading => tween && tween.enabled;

		private void Awake () {
			fadeImage = gameObject.AddComponent<Image>();
			RectTransform rt = fadeImage.rectTransform;
			// Anchors 0 to 1 with a zero sizeDelta stretch the image to fill its parent.
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.sizeDelta = Vector2.zero;
			rt.localPosition = Vector3.zero;

			Hide();
		}

		/// <summary>
		/// Unless withSetAlpha is set, the current alpha is kept, so a tint applied mid-fade leaves
		/// the fade's opacity alone.
		/// </summary>
		public void SetColor (Color color, bool withSetAlpha = false) {
			if (!withSetAlpha) {
				color.a = fadeImage.color.a;
			}
			fadeImage.color = color;
		}

		public void Show () {
			if (tween) {
				tween.enabled = false;
			}
			fadeImage.enabled = true;
			Color color = fadeImage.color;
			color.a = 1.0f;
			fadeImage.color = color;
		}

		public void Hide () {
			if (tween) {
				tween.enabled = false;
			}
			fadeImage.enabled = false;
			Color color = fadeImage.color;
			color.a = 0;
			fadeImage.color = color;
		}

		// ------- Fades -------
		public void FadeIn (float time = StandardFadeTime) {
			fadeImage.enabled = true;
			// The alpha goes from 1 to 0 over time with no delay. Listeners are cleared first, so
			// only OnFadeInFinished runs when it ends, even if the returned tween already had
			// listeners.
			tween = uTools.TweenAlpha.Begin(fadeImage.gameObject, 1, 0, time, 0);
			tween.onFinished.RemoveAllListeners();
			tween.onFinished.AddListener(OnFadeInFinished);
		}
			

		public void FadeOut (float time = StandardFadeTime) {
			fadeImage.enabled = true;
			tween = uTools.TweenAlpha.Begin(fadeImage.gameObject, 0, 1, time, 0);
			tween.onFinished.RemoveAllListeners();
			tween.onFinished.AddListener(OnFadeOutFinished);
		}

		public IEnumerator FadeInTask (float time = StandardFadeTime) {

			while (isFading) {
				yield return null;
			}
			
			FadeIn(time);
		}

		public IEnumerator FadeOutTask (float time = StandardFadeTime) {
			while (isFading) {
				yield return null;
			}

			FadeOut(time);
		}
		

		private void OnFadeInFinished () {
			// Once the reveal ends, the image is disabled so the transparent overlay no longer
			// draws.
			fadeImage.enabled = false;
		}

		private void OnFadeOutFinished () {
		}
	}
}

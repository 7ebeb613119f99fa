using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
	/// <summary>
	/// A full-size backdrop behind a uGUI window showing a still of the screen taken by Capture,
	/// whitened so the window stands out (the backdrop of the shop, preview and gacha result).
	/// </summary>
	public class BlurView : MonoBehaviour
	{
		private static readonly Color BACKDROP_COLOR = new Color(1f, 1f, 1f, 0.6f);

		private RawImage image;
		private Texture2D captured;

		/// <summary>
		/// Adds the backdrop as a child stretched over parent; callers move it to sibling 0 so it draws
		/// behind the window.
		/// </summary>
		public static BlurView Create(Transform parent)
		{
			var go = new GameObject("BlurView", typeof(RectTransform));
			var rect = go.GetComponent<RectTransform>();
			rect.SetParent(parent, false);
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
			rect.anchoredPosition = Vector2.zero;
			var view = go.AddComponent<BlurView>();
			view.image = go.AddComponent<RawImage>();
			view.image.color = BACKDROP_COLOR;
			view.image.enabled = false;
			return view;
		}

		/// <summary>
		/// Takes the screen at the end of this frame, without the backdrop itself, and shows it.
		/// </summary>
		public void Capture()
		{
			StartCoroutine(CaptureTask());
		}

		private IEnumerator CaptureTask()
		{
			image.enabled = false;
			yield return new WaitForEndOfFrame();
			if (captured == null || captured.width != Screen.width || captured.height != Screen.height)
			{
				if (captured != null)
				{
					Destroy(captured);
				}
				captured = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			}
			captured.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
			captured.Apply();
			image.texture = captured;
			image.enabled = true;
		}

		private void OnDestroy()
		{
			if (captured != null)
			{
				Destroy(captured);
			}
		}
	}
}

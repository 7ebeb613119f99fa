using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PaidShop
{
	/// <summary>
	/// Page turning of the shop's detail window: the prev/next buttons, or a horizontal swipe of the
	/// page past a threshold, raise onClickPrev/onClickNext; the window then plays the page change.
	/// </summary>
	public class PaidShopDetailWindowSwipe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		private const float ANIMATION_TIME = 0.2f;

		[SerializeField] private RectTransform _page;
		[SerializeField] private Button _prevButton;
		[SerializeField] private Button _nextButton;
		[SerializeField] private float _swipeThreshold = 100f;

		/// <summary>
		/// Where the page was let go, so the next page slides in from that side.
		/// </summary>
		private float releasedX;
		private Coroutine slide;

		public Button.ButtonClickedEvent onClickPrev { get { return _prevButton.onClick; } }
		public Button.ButtonClickedEvent onClickNext { get { return _nextButton.onClick; } }

		public void OnBeginDrag(PointerEventData eventData)
		{
			StopAnimation();
		}

		public void OnDrag(PointerEventData eventData)
		{
			var position = _page.anchoredPosition;
			position.x += eventData.delta.x;
			_page.anchoredPosition = position;
		}

		/// <summary>
		/// A swipe to the right turns to the previous page, to the left to the next; a short one
		/// springs back.
		/// </summary>
		public void OnEndDrag(PointerEventData eventData)
		{
			releasedX = _page.anchoredPosition.x;
			if (releasedX > _swipeThreshold)
			{
				onClickPrev.Invoke();
			}
			else if (releasedX < -_swipeThreshold)
			{
				onClickNext.Invoke();
			}
			else
			{
				PageResetAnimation();
			}
		}

		/// <summary>
		/// Slides the new page in from the side the old one left by (from the right after a button).
		/// </summary>
		public void PageChangeAnimation()
		{
			float from = releasedX > 0f ? -_page.rect.width : _page.rect.width;
			releasedX = 0f;
			StartAnimation(from);
		}

		/// <summary>
		/// Moves the page back to its place from wherever a drag left it.
		/// </summary>
		public void PageResetAnimation()
		{
			releasedX = 0f;
			StartAnimation(_page.anchoredPosition.x);
		}

		public void ResetPosition()
		{
			StopAnimation();
			releasedX = 0f;
			SetX(0f);
		}

		private void StartAnimation(float fromX)
		{
			StopAnimation();
			SetX(fromX);
			if (gameObject.activeInHierarchy)
			{
				slide = StartCoroutine(SlideTask(fromX));
			}
			else
			{
				SetX(0f);
			}
		}

		private void StopAnimation()
		{
			if (slide != null)
			{
				StopCoroutine(slide);
				slide = null;
			}
		}

		private IEnumerator SlideTask(float fromX)
		{
			float time = 0f;
			while (time < ANIMATION_TIME)
			{
				time += Time.deltaTime;
				SetX(Mathf.Lerp(fromX, 0f, Mathf.SmoothStep(0f, 1f, time / ANIMATION_TIME)));
				yield return null;
			}
			SetX(0f);
			slide = null;
		}

		private void SetX(float x)
		{
			var position = _page.anchoredPosition;
			position.x = x;
			_page.anchoredPosition = position;
		}
	}
}

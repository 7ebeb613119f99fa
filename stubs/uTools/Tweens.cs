// Stands in for uTools, tweens for uGUI as the game calls them (Tweener, TweenAlpha): on the engine's frame
// loop (Update) a value moves from -> to over the duration after the delay, then the tween disables itself
// and invokes onFinished.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
	public abstract class Tweener : MonoBehaviour
	{
		public float duration = 1f;
		public float delay;
		public bool ignoreTimeScale = true;
		public UnityEvent onFinished = new UnityEvent();

		float mElapsed;

		/// <summary>Starts again from "from" after delay.</summary>
		internal void ResetToBeginning()
		{
			mElapsed = 0f;
			Sample(0f);
		}

		protected virtual void Update()
		{
			mElapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = mElapsed - delay;
			if (t < 0f) return;
			float factor = duration > 0f ? Mathf.Clamp01(t / duration) : 1f;
			Sample(factor);
			if (factor >= 1f)
			{
				enabled = false;
				onFinished.Invoke();
			}
		}

		protected abstract void Sample(float factor);
	}

	public class TweenAlpha : Tweener
	{
		public float from = 1f;
		public float to = 1f;

		/// <summary>Alpha of the CanvasGroup on this object, or else of its uGUI graphics.</summary>
		float alpha
		{
			get
			{
				CanvasGroup group = GetComponent<CanvasGroup>();
				if (group != null) return group.alpha;
				Graphic g = GetComponent<Graphic>();
				return g != null ? g.color.a : 1f;
			}
			set
			{
				CanvasGroup group = GetComponent<CanvasGroup>();
				if (group != null)
				{
					group.alpha = value;
					return;
				}
				foreach (Graphic g in GetComponents<Graphic>())
				{
					Color c = g.color;
					c.a = value;
					g.color = c;
				}
			}
		}

		protected override void Sample(float factor)
		{
			alpha = Mathf.Lerp(from, to, factor);
		}

		/// <summary>The TweenAlpha on go (added when missing), restarted to fade from -> to over duration after delay.</summary>
		public static TweenAlpha Begin(GameObject go, float from, float to, float duration, float delay = 0f)
		{
			TweenAlpha comp = go.GetComponent<TweenAlpha>();
			if (comp == null) comp = go.AddComponent<TweenAlpha>();
			comp.from = from;
			comp.to = to;
			comp.duration = duration;
			comp.delay = delay;
			comp.ResetToBeginning();
			comp.enabled = true;
			return comp;
		}
	}
}

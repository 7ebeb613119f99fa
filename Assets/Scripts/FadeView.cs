/*
 * Drives the alpha of a full-screen white sprite for screen transitions, and SetSprite must supply
 * that sprite before a fade starts. StartFadeOut raises alpha from 0 to 1, and the state then
 * stays in Waiting at full alpha until StartFadeIn lowers it back to 0. After the fade-in the
 * state returns to Ready and the sprite is disabled. IsFading stays true from the start of the
 * fade-out until the fade-in ends.
 */
using UnityEngine;

public class FadeView : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	public static FadeView inst;

	/// <summary>
	/// フェード状態.
	/// </summary>
	public enum FadeState
	{
		Ready,
		Fadeout,
		Waiting,
		Fadein,
	}

	private UISprite bgSprite;

	private float fadeOutStartTime= 0.0f;
	private float fadeOutDuration = 0.0f;
	private float fadeInStartTime = 0.0f;
	private float fadeInDuration = 0.0f;

	private bool isFading = false;//以下、ステートを管理する.
	private FadeState fadeState = FadeState.Ready;

	public bool IsFading { get { return isFading; } }

	public FadeState GetState() { return fadeState; }

	public bool IsFadeout
	{
		get
		{
			if (fadeState == FadeState.Fadeout)
				return true;
			else
				return false;
		}
	}

	void Awake()
	{
		if (inst == null)
		{
			inst = this;
		}
	}

	/// <summary>
	/// 画面フェード用のSprite設定関数
	/// </summary>
	public void SetSprite(UISprite sprite)
	{
		bgSprite = sprite;
		bgSprite.color = new Color(1.0f, 1.0f, 1.0f , 0.0f);
		// Sized to the UI root plus 8 units on each axis, so it is slightly larger than the root
		// area.
		bgSprite.transform.localScale = new Vector3(GameSystemBase.UIRootWidth  + 8.0f, GameSystemBase.UIRootHeight + 8.0f , 1.0f);
	}
	public void SetSprite(UISprite sprite , bool colorAlfa)
	{
		bgSprite = sprite;
		if( colorAlfa )
		{
			bgSprite.color = new Color(1.0f , 1.0f , 1.0f , 1.0f);
		}
		else
		{
			bgSprite.color = new Color(1.0f , 1.0f , 1.0f , 0.0f);
		}
		
		bgSprite.transform.localScale = new Vector3(GameSystemBase.UIRootWidth  + 8.0f, GameSystemBase.UIRootHeight + 8.0f , 1.0f);
	}

	/// <summary>
	/// フェードアウト開始.
	/// </summary>
	/// <param name="duration">フェードにかかる時間</param>
	public void StartFadeOut(float duration)
	{
		isFading = true;
		fadeOutStartTime = Time.time;
		fadeOutDuration = duration;

		fadeState = FadeState.Fadeout;

		// The sprite is disabled again only when a fade-in completes.
		bgSprite.enabled = true;
	}

	/// <summary>
	/// フェードイン開始.
	/// </summary>
	/// <param name="duration">フェードにかかる時間</param>
	public void StartFadeIn(float duration)
	{
		isFading = true;
		// Clearing the fade-out time lets a fade-in take over even while a fade-out is still
		// running.
		fadeOutStartTime = 0.0f;
		fadeInStartTime = Time.time;
		fadeInDuration = duration;

		fadeState = FadeState.Fadein;
	}

	// Update is called once per frame
	void Update()
	{
		if (bgSprite != null)
		{
			float alpha;

			if (isFading)
			{
				// A fade-out start time of 0 marks an inactive fade-out, so a fade-out started at
				// Time.time 0 is treated as not running; the fade-in follows the Fadein state.
				if (fadeOutStartTime > 0.0f) {
					// Once the duration has passed, the state moves to Waiting, and the branch
					// further down then holds alpha at 1.
					if( Time.time > fadeOutStartTime + fadeOutDuration ) {
						fadeOutStartTime = 0.0f;
						fadeState = FadeState.Waiting;
					}
				}

				if (fadeState == FadeState.Fadein) {
					// For example, a 0.5 second fade-in started at time 10 gives alpha 1 - 0.2 /
					// 0.5 = 0.6 at time 10.2.
					alpha = 1.0f - ( Time.time - fadeInStartTime ) / fadeInDuration;
					if( Time.time > fadeInStartTime + fadeInDuration ) {
						isFading = false;
						alpha = 0.0f;
						fadeState = FadeState.Ready;
						bgSprite.enabled = false;
					}
				} else if (fadeOutStartTime > 0.0f) {
					alpha = ( Time.time - fadeOutStartTime ) / fadeOutDuration;
				} else {
					alpha = 1.0f;
				}

				bgSprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			}
		}
	}
}

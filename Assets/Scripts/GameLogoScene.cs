/*
 * Runs the logo splash scene. On wake it builds the loading window and starts game-system
 * initialization. Start plays BGM and fades a black sprite away over the logo. Once that fade
 * ends, FixedUpdate waits for m_waitTime or any key, then DeleteLogo waits for initialization and
 * loads either FirstPlayScene or the opening scene. Update drives one alpha fade on bgSprite for
 * StartFadeIn and StartFadeOut, where a start time of zero means that fade is idle.
 * LoadingImageLoadTask can fetch a random background image, wrap it in an atlas and fade it in;
 * the atlas is freed when replaced and on destroy.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameLogoScene : MonoBehaviour
{
	public enum FadeState
	{
		Ready,
		Fadeout,
		Waiting,
		Fadein
	}

	/// <summary>
	/// Seconds counted in FixedUpdate once the logo is visible; compared against m_waitTime.
	/// </summary>
	private float m_time;
	public float m_fadeTime = 1.5f;
	/// <summary>
	/// Set when Start finishes and cleared as soon as DeleteLogo is launched, so FixedUpdate starts
	/// the scene switch only once.
	/// </summary>
	private bool m_fadeFlag;

	public float m_waitTime;

	[SerializeField]
	private UISprite m_LogoBackground;

	[SerializeField]
	private UISlicedSprite m_LogoMark;

	[SerializeField]
	private UISprite m_BlackSprite;

	[SerializeField]
	private UISprite m_LoadLogoBackground;

	private UISprite bgSprite;
	private float fadeOutStartTime;
	private float fadeOutDuration;
	private float fadeInStartTime;
	private float fadeInDuration;
	private bool isFading;
	private FadeState fadeState;

	[SerializeField]
	private UITweener tween;

	private UIRoot uiRoot;

	private GameObject m_LoadingWindow;

	public LoadingWindow m_LoadingCom;
	public AudioListener audioListener;
	/// <summary>
	/// Guards LoadingImageLoadTask to a single run and numbers the atlas and sprite names it
	/// creates.
	/// </summary>
	private int loadCnt;

	private bool loadBgFadeIn;
	private float loadBgFadeTimeCount;
	private float loadBgFadeTime = 1.0f;

	public static GameLogoScene inst;

	private UIAtlas m_loading_image_atlas;


	private void Awake()
	{
		inst = this;

		// uiRoot.manualHeight is the reference height for every scale computed in this class.
		uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;

		m_LoadingWindow = CommonApi.CreateUi(CommonApi.LOADING_WINDOW_NAME, CommonApi.LOADING_WINDOW_NAME + ".prefab", true);
		m_LoadingWindow.SetLayerIncludeChild(AvabelLayerMask.inst.FULLSCREEN_UI);
		m_LoadingCom = m_LoadingWindow.GetComponent<LoadingWindow>();
		m_LoadingCom.LogoNoDisp();  // ロゴ表示を消す
		m_LoadLogoBackground.gameObject.SetActive(false);
		CommonApi.InitGameSystemTask();
	}

	// Use this for initialization
	private IEnumerator Start()
	{
		var initGameSystem = CommonApi.GetInitGameSystemTask();
		initGameSystem.AllowShowDialog = true;

		// BGM事前再生
		StartCoroutine(PlayBGM());

		SetSprite(m_BlackSprite, true);
		// The black sprite starts opaque, so Update lowers its alpha from 1 to 0 over m_fadeTime
		// plus 0.5 seconds and reveals the logo.
		StartFadeIn(m_fadeTime + 0.5f);
		yield return null;

		while (isFading)
		{
			yield return null;
		}
		// Width uses integer arithmetic before the cast. For example, 1920x1080 with manualHeight
		// 720 gives 1920*720/1080 = 1280.
		m_LogoBackground.transform.localScale = new Vector3((float)(Screen.width * uiRoot.manualHeight / Screen.height), uiRoot.manualHeight, 1);
		m_fadeFlag = true;
	}

	private IEnumerator PlayBGM()
	{
		yield return new WaitUntil(() => AssetBundleManager.inst);
		yield return new WaitUntil(() => SoundManager.inst);

		//BGM
		Action<string, UnityEngine.Object> cb = (errorText, asset) =>
		{
			if(asset != null)
			{
				AudioSource bgm = ((GameObject)asset).GetComponent<AudioSource>();

				SoundManager.inst.PlayBgm(bgm.clip, false);

			}
		};
		//アセットバンドルからBGM読み込み
		AssetBundleManager.LoadResourceStart(cb, ResourcesUtil.LOGO_SCENE_BGM); //ファイル名は小文字
		// The listener is removed once GameSystem.inst exists, whether or not the BGM load has
		// completed.
		yield return new WaitUntil(() => GameSystem.inst);

		Destroy(audioListener);
	}

	void FixedUpdate()
	{
		if (m_fadeFlag == true)
		{
			// Either the elapsed wait or any held key ends the logo display.
			if(m_time >= m_waitTime || Input.anyKey)
			{
				StartCoroutine(DeleteLogo());
				m_fadeFlag = false;
			}
			m_time += Time.deltaTime;
		}
		//背景のフェードイン
		if (loadBgFadeIn == true)
		{
			// Mathf.InverseLerp clamps to 0..1. With loadBgFadeTime 0.5 and a 0.02 fixed step, the
			// image is fully shown after 25 steps.
			loadBgFadeTimeCount += Time.fixedDeltaTime;
			float alpha = Mathf.InverseLerp(0, loadBgFadeTime, loadBgFadeTimeCount);
			m_LoadLogoBackground.color = new Color(1, 1, 1, 1 * alpha);
			if (alpha >= 1)
			{
				loadBgFadeIn = false;
			}
		}
	}

	public IEnumerator DeleteLogo()
	{
		var initGameSystem = CommonApi.GetInitGameSystemTask();
		yield return new WaitWhile(() => !initGameSystem.IsDoneInit);

		int? charaCount = initGameSystem.charaCount;

		// FirstPlayScene is loaded only when a character count is known, is zero or less, and
		// banLv is below 2. A null count goes to the opening scene.
		if (charaCount.HasValue && charaCount.Value <= 0 && NetManager.inst.banLv < 2)
		{
			// This branch fades through FadeView instead of this class's own bgSprite fade.
			FadeView.inst.StartFadeOut(m_fadeTime);

			while (FadeView.inst.IsFadeout)
			{
				yield return null;
			}

			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("FirstPlayScene");
		}
		else
		{
			StartFadeOut(m_fadeTime);

			// Update switches the state to Waiting after the duration. The sprite then stays
			// opaque because both start times are zero, which gives value 1.
			while (fadeState == FadeState.Fadeout)
			{
				yield return null;
			}

			//本来のオープニングへ
			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(ResourcesUtil.OPENING_SCENE);
		}
	}

	public void SetSprite(UISprite sprite)
	{
		bgSprite = sprite;
		bgSprite.color = new Color(1, 1, 1, 0.0f);
		// The sprite is scaled 8 units larger than the screen-aspect size on both axes.
		bgSprite.transform.localScale = new Vector3((float)(Screen.width * uiRoot.manualHeight / Screen.height + 8), uiRoot.manualHeight + 8, 1);
	}

	public void SetSprite(UISprite sprite, bool colorAlfa)
	{
		bgSprite = sprite;
		if (!colorAlfa)
		{
			bgSprite.color = new Color(1, 1, 1, 0.0f);
		}
		else
		{
			bgSprite.color = new Color(1, 1, 1, 1);
		}
		bgSprite.transform.localScale = new Vector3((float)(Screen.width * uiRoot.manualHeight / Screen.height + 8), uiRoot.manualHeight + 8, 1);
	}

	public void StartFadeOut(float duration)
	{
		isFading = true;

		fadeOutStartTime = Time.time;
		fadeOutDuration = duration;
		// Clearing the fade-in start makes Update follow only the fade-out branch.
		fadeInStartTime = 0;
		fadeState = FadeState.Fadeout;
	}

	public void StartFadeIn(float duration)
	{
		isFading = true;

		fadeOutStartTime = 0;
		fadeState = FadeState.Fadein;
		fadeInStartTime = Time.time;
		fadeInDuration = duration;
	}

	private void Update()
	{
		if(bgSprite != null && isFading)
		{
			float value;

			#region フェードアウト

			// Time.time is a start marker here; a start time of 0 means that fade is inactive.
			if (fadeOutStartTime > 0 && Time.time > fadeOutStartTime + fadeOutDuration)
			{
				fadeOutStartTime = 0;
				fadeState = FadeState.Waiting;
			}
			#endregion

			#region フェードイン

			if (fadeInStartTime > 0 && Time.time > fadeInStartTime + fadeInDuration)
			{
				fadeInStartTime = 0;
				isFading = false;
				fadeState = FadeState.Ready;
				// Ending a fade-in forces alpha to 0, clears isFading, and returns before the
				// value below is applied.
				bgSprite.color = new Color(1, 1, 1, 0.0f);
				return;
			}
			#endregion

			if (fadeOutStartTime > 0)
			{
				// Alpha ramps up. For example, 0.75 s into a 1.5 s fade-out gives 0.5.
				value = (Time.time - fadeOutStartTime) / fadeOutDuration;
			}
			else if (fadeInStartTime > 0)
			{
				// Alpha ramps down. For example, 0.5 s into a 2 s fade-in gives 0.75.
				value = 1 - (Time.time - fadeInStartTime) / fadeInDuration;
			}
			else
			{
				value = 1;
			}

			bgSprite.color = new Color(1, 1, 1, value);

		}
	}

	/// <summary>
	/// ロード画像のロード処理
	/// </summary>
	/// <returns></returns>
	public IEnumerator LoadingImageLoadTask()
	{
		// Only the first call proceeds, so target is always 1.
		if (loadCnt > 0)
		{
			yield break;
		}

		loadCnt++;
		int target = loadCnt;
		var backImages = AvabelSetting.Instance.GetDataOnPlatform().GameLogoSceneBackImageList;
		if (backImages != null && backImages.Length > 0)
		{
			// リスト内で乱数を使って一つを参照する。
			var randIdx = UnityEngine.Random.Range(0, backImages.Length);
			var imgUrl = backImages[randIdx].ImgUrl;
			var mainProgressY = backImages[randIdx].mainProgressY;
			var subProgressY = backImages[randIdx].subProgressY;

			loadBgFadeTimeCount = 0;
			loadBgFadeTime = 0.5f;

			Texture2D img = null;
			string wwwError = null;

			if (imgUrl != string.Empty)
			{
				yield return WWWUtil.LoadWWW((error, texture) =>
				{
					img = texture;
					wwwError = error;
				}, imgUrl, new byte[1], new Dictionary<string, string>() { { "HEADER_KEY", "HEADER_VALUE" } }, 30f, 6);
			}

			// On a download error or missing texture nothing is shown and loadBgFadeIn stays
			// false.
			if (img == null || wwwError != null)
			{
				yield break;
			}

			// 画像の大きさから表示先のUISpriteのサイズを設定する。
			var size = new Vector3((float)(img.width * uiRoot.manualHeight / img.height), uiRoot.manualHeight, 1f);
			var scale = Vector3.one;
			scale.x = size.x;
			scale.y = size.y;
			m_LoadLogoBackground.transform.localScale = scale;

			var path = "LoadingImg" + target;

			// Any earlier atlas material is destroyed before the new atlas replaces the reference.
			DestroyLoadingImageAtlas();

			m_loading_image_atlas = UIUtil.CreateAtlas(img, "Loading" + target, path);
			m_loading_image_atlas.transform.parent = transform;
			m_LoadLogoBackground.atlas = m_loading_image_atlas;
			m_LoadLogoBackground.spriteName = path;

			m_LoadLogoBackground.gameObject.SetActive(true);

			m_LoadLogoBackground.color = new Color(1, 1, 1, 0);
			// The fade from alpha 0 is handed to FixedUpdate, which uses the 0.5 s loadBgFadeTime
			// set above.
			loadBgFadeIn = true;
			m_LoadingCom.MoveProgressBar_GameLogoSceneLoadingBgDisp(mainProgressY, subProgressY);
		}
	}

	/// <summary>
	/// ロード画像用アトラス破棄
	/// </summary>
	private void DestroyLoadingImageAtlas()
	{
		if (m_loading_image_atlas != null)
		{
			// Only the atlas's sprite material is destroyed here; the atlas fields are then
			// cleared so a second call does nothing.
			UnityEngine.Object.Destroy(m_loading_image_atlas.spriteMaterial);
			m_loading_image_atlas.spriteMaterial = null;
			m_loading_image_atlas = null;
		}
	}

	void OnDestroy()
	{
		DestroyLoadingImageAtlas();
	}
}

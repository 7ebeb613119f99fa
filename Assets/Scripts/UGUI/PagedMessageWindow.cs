/*
 * Shows a message split into pages, with an optional speaker name, background image and sound for
 * each page. SetMessageInfo cuts the text on a page-break tag. The InitSetting coroutine then
 * passes each segment to ExtractingCell, which strips its tags, loads its assets and breaks it
 * into Cell pages in cellList. Once parsing is done and waitSeconds have passed, input is enabled
 * and the first page is shown. Each background click or pad CIRCLE press calls ChangeNextPage,
 * after fading the image out first if needed. Moving past the last page, or pressing skip,
 * destroys the window and runs the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace UGUI {
	/// <summary>
	/// 1ページに複数ページあるものを表示するクラス
	/// </summary>
	public class PagedMessageWindow : UIPanel
	{
		private static readonly string UI_PATH = UIConst.MESSAGE_UI_PATH;

		private static readonly string ARROW_SPRITE_NAME = Const.AtlasConst.Image.NEXT;


		private const float FADE_TIME = 0.5f;//	フェードにかかる時間

		private static readonly string NEXT_TAG = UIConst.HTMLTag.NEW_LINE;
		private static readonly string EMPTY_TAG = UIConst.HTMLTag.PAGE_EMPTY;
		private static readonly string IMAGE_TAG_HEAD = UIConst.HTMLTag.PAGE_IMAGE;
		private static readonly string SOUND_TAG_HEAD = UIConst.HTMLTag.PAGE_SOUND_SE;
		private static readonly string NAME_TAG_HEAD = UIConst.HTMLTag.PAGE_NAME;
		private static readonly string TAG_BOTTOM = UIConst.HTMLTag.END_OF_TAG;
		private static readonly string REMOVE_NAME_HEAD = UIConst.HTMLTag.PAGE_NAME_OLD;

		/// <summary>
		/// The single live window. Create replaces it, and CloseTask clears it.
		/// </summary>
		private static PagedMessageWindow inst;

		[SerializeField]
		private AudioSource audioSource = null;
		[SerializeField]
		private Image canvasImage = null;
		[SerializeField]
		private Text messageText = null;
		[SerializeField]
		private AtlasImage nextArrowImage = null;
		[SerializeField]
		private GameObject npcNameWindowObj = null;
		[SerializeField]
		private Text npcNameText = null;
		[SerializeField]
		private Button backGroundButton = null;
		[SerializeField]
		private Button skipButton = null;
		[SerializeField]
		private Text skipButtonText = null;


		/// <summary>
		/// Delay after parsing finishes, before the first page appears and input is accepted.
		/// </summary>
		private float waitSeconds;

		//コールバック
		private Action callBack;

		private string[] messageArray;
		private string defaultNpcName;
		private List<Cell> cellList;
		private Dictionary<string, Sprite> spriteDictionary;

		/// <summary>
		/// Index of the next page to show, not the one on screen. While page k is displayed,
		/// nowPage is k+1.
		/// </summary>
		private int nowPage;
		private int maxPageNum;

		/// <summary>
		/// Path of the sprite currently on canvasImage. IsSwitchImage compares against it to avoid
		/// fading in the same image twice.
		/// </summary>
		private string currectImagePath;

		/// <summary>
		/// The last tween started by FadeCampusImage. It stays null until the first fade, which
		/// NoSwitchImageTask and EmptyTagTask check for.
		/// </summary>
		private uTools.TweenAlpha tweenImage;
		/// <summary>
		/// Set only when a fade-in finishes. OnBackGroundButton fades out before paging only while
		/// this is true.
		/// </summary>
		private bool isImageDrew;
		/// <summary>
		/// Blocks input until cellList is built and the wait has passed.
		/// </summary>
		private bool isInit;

		private UISoundConfig soundConfig { get { return GameSystem.inst.uiSoundConfig; } }

		#region 内部構造体
		/// <summary>
		/// One displayed page. When a segment is broken into several pages, only the first page
		/// keeps the segment's image, sound and empty flag.
		/// </summary>
		private struct Cell {
			public string message;
			public string npcName;
			public string imagePath;
			public string soundPath;
			public bool isEmpty;

			public Cell(string _message, string _npcName, string _imagePath, string _soundPath, bool _isEmpty) {
				this.message = _message;
				this.npcName = _npcName;
				this.imagePath = _imagePath;
				this.soundPath = _soundPath;
				this.isEmpty = _isEmpty;
			}
		}
		#endregion

		public static PagedMessageWindow Create(Action callBack) {
			return Create(callBack, 0);
		}
		public static PagedMessageWindow Create(float waitSeconds) {
			return Create(null, waitSeconds);
		}
		/// <summary>
		/// Opening a new window closes any existing one, which also runs that window's callback.
		/// </summary>
		public static PagedMessageWindow Create(Action callBack = null, float waitSeconds = 0) {
			//同時に生成するのを防ぐ
			if (inst != null)
				inst.CloseTask();

			inst = UIUtil.CreateUI<PagedMessageWindow>(UI_PATH, UIManager.Layer.Front);
			inst.callBack = callBack;
			inst.waitSeconds = waitSeconds;
			return inst;
		}


		#region 初期化
		/// <summary>
		/// Hides other UI through enableNGUI; DestroyWindow sets it back.
		/// </summary>
		private void Awake() {
			//見えなくする
			UIUtil.enableNGUI = false;

			//コレクション初期化
			this.cellList = new List<Cell>();
			this.spriteDictionary = new Dictionary<string, Sprite>();

			//音声
			UISoundManager.PlaySound(UISoundManager.SoundType.NpcText);
		}

		/// <summary>
		/// 初期化設定　
		/// </summary>
		public void SetMessageInfo(string msg) {
			this.SetMessageInfo(msg, null);
		}
		/// <summary>
		/// Call this after Create to start building pages. A null or empty msg closes the window at
		/// once through DestroyWindow.
		/// </summary>
		public void SetMessageInfo(string msg, string npcName) {
			this.isInit = false;

			//メッセージが空なら閉じる
			if(string.IsNullOrEmpty(msg)) {
				DestroyWindow();
				return;
			}

			msg = UIUtil.GetModifiedMessage(msg);

			// StringSplitOptions.None keeps empty pieces, which ExtractingCell then skips. For
			// example, "A", two page breaks, then "B" splits into "A", "" and "B", and yields at
			// least two pages.
			this.messageArray = msg.Split(new string[] { NEXT_TAG }, StringSplitOptions.None);
			this.defaultNpcName = npcName;

			this.StartCoroutine(this.InitSetting());
		}

		private IEnumerator InitSetting() {
			//ページ番号から開始
			this.nowPage = 0;

			//背景画像の情報を初期化
			this.currectImagePath = string.Empty;

			//ボタンコールバック登録
			this.backGroundButton.onClick.AddListener(this.OnBackGroundButton);
			this.skipButton.onClick.AddListener(this.OnSkipButton);
			this.skipButtonText.text = StringTable.GetStringTable(StringTable.TableData.WORD_SKIP);


			//テキスト内で使用する矢印をそろえる
			if (AtlasResources.inst != null)
				AtlasResources.inst.SetMainSpriteAtlas(this.nextArrowImage, ARROW_SPRITE_NAME);
			// The arrow keeps blinking for the life of the window, separately from paging.
			this.StartCoroutine(this.NextArrowFlashingTask());

			// Shows the default name while parsing is still running.
			this.SetNPCName(defaultNpcName);

			//解析したメッセージ内容を保存していく
			yield return this.ExtractingCell();

			//コレクション削除
			this.messageArray = null;
			// The page count is fixed here. It covers every extra page that GetSpritTexts
			// produced, not just the number of segments.
			this.maxPageNum = this.cellList.Count;

			yield return new WaitForSeconds(this.waitSeconds);

			//ボタンの挙動見させるためユーザー操作可にする
			this.isInit = true;

			// The first page is shown without a click, so nowPage becomes 1 here.
			this.ChangeNextPage();
		}

		/// <summary>
		/// Segments are handled one at a time: the next segment starts only after this one's image
		/// and sound callbacks have both reported back. The loaders' lambdas write into the
		/// captured local cell. A failed load therefore clears its path before the cell is copied
		/// into cellList.
		/// </summary>
		private IEnumerator ExtractingCell() {
			foreach(string message in this.messageArray) {
				Cell cell = new Cell();
				bool isImageFinish = false;
				bool isSoundFinish = false;

				//改行情報を作成順に積む
				string msg = message;
				if(string.IsNullOrEmpty(msg))
					continue;

				// All three tags are found before any text is removed. GetTag returns each full
				// tag, including its head and terminator, so Replace can cut it out whole.
				string npcName = this.GetTag(NAME_TAG_HEAD, msg);
				string imagePath = this.GetTag(IMAGE_TAG_HEAD, msg);
				string soundPath = this.GetTag(SOUND_TAG_HEAD, msg);

				//空の場合のみ入る
				if(this.IsEmptyTag(msg)) {
					msg = msg.Replace(EMPTY_TAG, string.Empty);
					cell.isEmpty = true;
				}
				if(!string.IsNullOrEmpty(npcName)) {
					// Replace removes every copy of this exact tag text. The name itself is what
					// is left after the first and last characters go and the
					// REMOVE_NAME_HEAD-length prefix is cut.
					msg = msg.Replace(npcName, string.Empty);
					cell.npcName = this.RemoveParenthesisTag(npcName).Substring(REMOVE_NAME_HEAD.Length);
				}
				if(!string.IsNullOrEmpty(imagePath)) {
					msg = msg.Replace(imagePath, string.Empty);
					cell.imagePath = this.RemoveParenthesisTag(imagePath);
					// On a cache hit, the callback can run right away, before LoadImage returns.
					this.LoadImage((result) => { 
						if(!result) {
							cell.imagePath = string.Empty; 
						}
						isImageFinish = true;
					}, cell.imagePath);
				} else {
					isImageFinish = true;
				}
				if(!string.IsNullOrEmpty(soundPath)) {
					msg = msg.Replace(soundPath, string.Empty);
					cell.soundPath = this.RemoveParenthesisTag(soundPath);
					this.LoadSound((result) => { 
						if(!result) {
							cell.soundPath = string.Empty; 
						}
						isSoundFinish = true;
					}, cell.soundPath);
				} else {
					isSoundFinish = true;
				}

				//画像と音の読み込みが終わったら表示
				yield return new WaitWhile(() => { return !isImageFinish || !isSoundFinish; });

				//一旦表示したいもの以外をスプリットで区切りリスト化
				string[] spritTexts = UIUtil.GetSpritTexts(this.messageText, msg);
				if(spritTexts.Length > 0) {
					this.cellList.Add(new Cell(spritTexts[0], cell.npcName, cell.imagePath, cell.soundPath, cell.isEmpty));
					for(int i = 1; i < spritTexts.Length; i++) {
						//追加処理 新しい改行タグエリアを設け、表示情報を格納
						this.cellList.Add(new Cell(spritTexts[i], cell.npcName, string.Empty, string.Empty, false));
					}
				} else {
					// If nothing is left to display, a page is still added. SetMessageText then
					// keeps the previous text, while the image and sound of this segment still
					// apply.
					this.cellList.Add(new Cell(string.Empty, cell.npcName, cell.imagePath, cell.soundPath, cell.isEmpty));
				}
			}
		}

		/// <summary>
		/// HTMLタグ取得
		/// </summary>
		private string GetTag(string tagHead, string message) {
			if (string.IsNullOrEmpty(tagHead))
				return string.Empty;

			if(string.IsNullOrEmpty(message))
				return string.Empty;

			int indexOfHead = message.IndexOf(tagHead);
			if(indexOfHead < 0)
				return string.Empty;

			int indexOfBottom = message.IndexOf(TAG_BOTTOM, indexOfHead);
			if(indexOfBottom < 0)
				return string.Empty;

			int tagLength = indexOfBottom - indexOfHead;
			string resultTag = message.Substring(indexOfHead, tagLength + 1);
			return resultTag;
		}

		/// <summary>
		/// 空文字の判定
		/// </summary>
		/// <returns><c>true</c>, if empty tag was ised, <c>false</c> otherwise.</returns>
		/// <param name="message">Message.</param>
		private bool IsEmptyTag(string message) {
			// More than one piece after the split means the empty tag appears at least once.
			string[] parts = message.Split(new string[] { EMPTY_TAG }, StringSplitOptions.None);
			//分割できたら空タグを含む
			if(parts.Length > 1)
				return true;

			return false;
		}

		/// <summary>
		/// 指定されたタグ情報から特別な文字を削除
		/// </summary>
		private string RemoveParenthesisTag(string tag) {
			// Drops the first and last character of the tag. The tag must be at least two
			// characters long.
			tag = tag.Substring(1, tag.Length - 2);

			return tag;
		}

		/// <summary>
		/// Loads the image.
		/// </summary>
		private void LoadImage(Action<bool> result, string path) {
			//読込済みか
			if(this.spriteDictionary.ContainsKey(path)) {
				result(true);
				return;
			}

			// The result is true whenever an asset arrived, even if it had no SpriteRenderer,
			// Image or UITexture. In that case no sprite is cached, and SwitchImageTask later
			// returns false for that path.
			AssetBundleManager.LoadResourceStart((errorText, asset) => {
				if(asset) {
					UITexture texture;
					Image image;
					SpriteRenderer sprite;

					if((sprite = ((GameObject)asset).GetComponent<SpriteRenderer>())) {
						this.spriteDictionary.Add(path, sprite.sprite);
					} else if((image = ((GameObject)asset).GetComponent<Image>())) {
						this.spriteDictionary.Add(path, image.sprite);
					} else if((texture = ((GameObject)asset).GetComponent<UITexture>())) {
						Texture2D temp = (Texture2D)texture.mainTexture;

						// The UITexture is turned into a sprite that covers the whole texture,
						// with a centred pivot.
						Sprite sprite2D = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), new Vector2(0.5f, 0.5f));

						this.spriteDictionary.Add(path, sprite2D);
					}
				}

				result((bool)asset);
			}, path, AssetBundleManager.UnloadTiming.FewSecondsLater, AssetBundleManager.LOAD_PRIORITY.HIGH);
		}

		/// <summary>
		/// This only checks that the clip can be loaded; a non-null clip counts as success. The
		/// clip is not kept, and PlaySound loads it again by path.
		/// </summary>
		private void LoadSound(Action<bool> result, string path) {
			this.StartCoroutine(SoundManager.LoadAudioClipAsync((str, clip) => {
				result(clip);
			}, path, AssetBundleManager.LOAD_PRIORITY.HIGH));
		}
		#endregion

		/// <summary>
		/// ネクストアロー点滅
		/// </summary>
		private IEnumerator NextArrowFlashingTask() {
			bool isFrip = false;
			while(this.nextArrowImage != null) {
				isFrip = !isFrip;
				yield return null;
				yield return UIUtil.Fade(isFrip, this.nextArrowImage.gameObject, 0.5f);
			}
		}

		/// <summary>
		/// The pad CIRCLE button acts exactly like a click on the background.
		/// </summary>
		private void Update() {
			if (PadInput.GetButtonDown(PadInput.Axes.CIRCLE)) {
				OnBackGroundButton();
			}
		}

		/// <summary>
		/// 背景ボタン
		/// </summary>
		private void OnBackGroundButton() {
			if(!this.isInit)
				return;

			//効果音
			UISoundManager.PlaySound(UISoundManager.SoundType.NpcText);

			//画像が表示されていてフェードが必要なときはフェードアウト後にページ切り替え
			if (this.isImageDrew && this.IsPossibleFadeOut())
			{
				this.FadeCampusImage(() => { this.ChangeNextPage(); }, false);
				this.isImageDrew = false;
			} else {
				this.ChangeNextPage();
			}
		}
		/// <summary>
		/// フェードが必要なページであるか
		/// </summary>
		private bool IsPossibleFadeOut() {
			int judgeNum = this.nowPage;

			//最終ページ以降は常にフェードさせる
			if(judgeNum >= this.maxPageNum)
				return true;

			return this.IsSwitchImage(judgeNum);
		}

		/// <summary>
		/// ページ切り替え
		/// </summary>
		private void ChangeNextPage() {
			if(this.audioSource.isPlaying) {
				this.audioSource.Stop();
			}

			//終了処理
			if(this.nowPage >= this.maxPageNum) {
				DestroyWindow();
				return;
			}

			this.UpdateScene(this.nowPage);

			this.nowPage++;
		}

		/// <summary>
		/// シーン状態を切り替え
		/// </summary>
		/// <param name="index">Index.</param>
		private void UpdateScene(int index) {
			//テキスト文字列状態
			this.SetMessageText(this.cellList[index].message);
			this.SetNPCName(this.cellList[index].npcName);

			//画像切り替え
			if(this.IsSwitchImage(index)) {
				//新規に読み込むとき
				if(this.cellList[index].isEmpty) {
					this.EmptyTagTask();
				} else {
					Cell cell = this.cellList[index];
					bool res = this.SwitchImageTask(cell.imagePath);
					//もし何らかの原因で読み込めなかったら画像切り替えはしない
					if(!res)
						this.NoSwitchImageTask();
				}
			} else {
				this.NoSwitchImageTask();
			}

			//音声再生
			Cell c = this.cellList[index];
			this.PlaySound(c.soundPath);
		}

		/// <summary>
		/// メッセージの内容を設定する
		/// </summary>
		private void SetMessageText(string message) {
			if(!String.IsNullOrEmpty(message))
				this.messageText.text = message;
		}

		/// <summary>
		/// NPCの名前を設定
		/// </summary>
		private void SetNPCName(string name) {
			if(this.npcNameText.text == name) {
				return;
			}
			this.npcNameWindowObj.SetActive(true);

			if(string.IsNullOrEmpty(name)) {
				name = this.defaultNpcName;
				if(string.IsNullOrEmpty(name)) {
					this.npcNameWindowObj.SetActive(false);
					return;
				}
			}

			// Replaces line breaks with spaces and strips colour codes before wrapping the name in
			// the name head and tail.
			name = name.Replace(UIConst.HTMLTag.NEW_LINE2, " ");
			name = UIUtil.GetMessageStripNGUIColorCode(name);
			this.npcNameText.text = string.Format(Const.UI.NPC_NAME_FORMAT, Const.UI.NPC_NAME_HEAD, name, Const.UI.NPC_NAME_TAIL);
		}

		/// <summary>
		/// 画像切り替えが有効かどうか
		/// </summary>
		/// <returns><c>true</c>, if switch image was ised, <c>false</c> otherwise.</returns>
		private bool IsSwitchImage(int index) {
			Cell cell = this.cellList[index];

			//空のページは常に切り替える
			if(cell.isEmpty)
				return true;

			string path = cell.imagePath;

			//ページ内に画像が入っていなかったら切り替えない
			if(string.IsNullOrEmpty(path))
				return false;

			//表示中と同じ画像なら切り替えない
			if(path == this.currectImagePath)
				return false;

			return true;
		}

		/// <summary>
		/// なんらかの事情により画像が読み込まれなかっった場合、今回のタスクではスルーする。
		/// </summary>
		private void NoSwitchImageTask() {
			//表示が出ているもの
			var alpha = 0f;
			if(this.tweenImage == null) {
				this.isImageDrew = false;
				return;
			}

			if(this.tweenImage.isActiveAndEnabled) {
				//終了地点を取る
				alpha = this.tweenImage.to;
			} else {
				//アクティブでない状態のアルファを補う
				//フェードアウトした時点の最終数値
				var fadeOutEndValue = this.tweenImage.to;

				if (fadeOutEndValue > 0) {
					alpha = 1.0f;
				} else {
					alpha = 0f;
				}
			}

			this.SetCanvasImageAlpha(alpha);
			this.tweenImage.enabled = false;
			this.isImageDrew = alpha >= 1;
		}

		/// <summary>
		/// 新規画が存在しない場合の切り替わり処理上書き
		/// </summary>
		private void EmptyTagTask() {
			this.isImageDrew = false;
			this.currectImagePath = string.Empty;
			if(this.tweenImage != null)
				this.tweenImage.enabled = false;
			this.SetCanvasImageAlpha(0);
		}

		/// <summary>
		/// 切り替えタスク
		/// -画像をフェードインさせながら画像を切り替えをする-
		/// </summary>
		/// <returns><c>true</c>, 正常に処理できた場合

		/// <c>false</c>, 何らかの理由により読み込めなかった時

		/// Switch image task.
		/// </returns>
		/// <param name="path">読み込む画像のファイルパス文字列</param>
		private bool SwitchImageTask(string path) {
			if(!String.IsNullOrEmpty(path)) {
				if(this.spriteDictionary.ContainsKey(path)) {
					//現在表示している画像情報を格納
					this.currectImagePath = path;

					this.FadeCampusImage(() => { 
						this.isImageDrew = true; 
					}, true);

					var sprite = this.spriteDictionary[this.currectImagePath];
					this.canvasImage.sprite = sprite;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 背景フェードイン、フェードアウト処理
		/// </summary>
		/// <param name="fadeIn">If set to <c>true</c> fade in.</param>
		private void FadeCampusImage(System.Action onFinished, bool fadeIn) {
			//フェードインか
			var fadeInResult = 0f;
			var fadeOutResult = 1f;
			if(fadeIn) {
				fadeInResult = 0f;
				fadeOutResult = 1f;
			} else {
				fadeInResult = 1f;
				fadeOutResult = 0f;
			}

			//開始と最後のフェード数値、フェードにかかる時間を指定して、フェード処理開始
			this.tweenImage = uTools.TweenAlpha.Begin(this.canvasImage.gameObject, fadeInResult, fadeOutResult, FADE_TIME, 0);

			// Clears listeners left on the returned tween by an earlier fade, so only this call's
			// onFinished runs.
			this.tweenImage.onFinished.RemoveAllListeners();
			this.tweenImage.onFinished.AddListener(new UnityEngine.Events.UnityAction(onFinished));
		}

		/// <summary>
		/// ImageのAlpha指定
		/// </summary>
		private void SetCanvasImageAlpha(float alpha) {
			var beforeColor = this.canvasImage.color;
			beforeColor.a = alpha;
			this.canvasImage.color = beforeColor;
		}

		/// <summary>
		/// 音声再生
		/// </summary>
		/// <param name="path">ファイルパス文字列</param>
		private void PlaySound(string path) {
			if(string.IsNullOrEmpty(path))
				return;

			if(soundConfig.isMuteUi)
				return;

			this.audioSource.volume = soundConfig.uiVolume;
			this.audioSource.clip = SoundManager.LoadAudioClip(path, false);
			this.audioSource.Play();
		}

		#region ボタン入力受付
		/// <summary>
		/// スキップボタン
		/// </summary>
		private void OnSkipButton() {
			DestroyWindow();
		}
		#endregion

		#region バックキー
		/// <summary>
		/// Closes only while the canvas group blocks raycasts, but returns true either way.
		/// </summary>
		public override bool OnBackKey() {
			//UIが開かれてるかどうか
			if(UIExtension.CanvasGroup(this).blocksRaycasts) {
				DestroyWindow();
			}
			return true;
		}
		#endregion

		#region 破棄処理
		/// <summary>
		/// ウインドウが生成済みか
		/// </summary>
		public static bool IsCreated() {
			return inst != null ? true : false;
		}

		/// <summary>
		/// ウインドウ破棄
		/// </summary>
		public static void DestroyWindow() {
			if(IsCreated()) {
				inst.CloseTask();
			}
			//非表示にしていたUIを元に戻す
			UIUtil.enableNGUI = true;
		}

		/// <summary>
		/// Destroys the object held in inst and clears inst before running the callback. A callback
		/// that calls Create therefore does not close its own new window.
		/// </summary>
		private void CloseTask() {
			UnityEngine.Object.Destroy(inst.gameObject);
			inst = null;

			if(this.callBack != null)
				this.callBack();
		}
		#endregion
	}
}

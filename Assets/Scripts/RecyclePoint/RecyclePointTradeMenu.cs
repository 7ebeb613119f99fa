/*
 * Shows recycle-shop items as pages of ten bars and lets the player pick one, read its description
 * or see a 3D preview, and trade recycle points for it. Awake loads the element array, wires the
 * checkbox and creates the bar objects; Start fills the bars and selects the first one. UpdateBar
 * turns choiceShopElementArray into the bars of the current page. ClickBar then updates the
 * selection, the count limits, the point labels, the description and the viewer. The isClickTask
 * flag blocks further clicks while a coroutine runs, and each handler clears it when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RecyclePoint
{
	public class RecyclePointTradeMenu : UiPanelControl
	{
		#region 静的プロパティ
		/// <summary>
		/// Method name the checkbox calls on its eventReceiver when toggled; it must match
		/// ClickCheckBox below.
		/// </summary>
		private const string CHECK_BOX_CLICK_FNC_NAME = "ClickCheckBox";
		private const string BAR_PREFAB_PATH = "ui/RecyclePoint/RecyclePointBar";
		/// <summary>
		/// Used both as the number of bar objects created and as the page size in UpdateBar.
		/// </summary>
		private const int MAX_BAR_NUM = 10;
		#endregion
		#region インスペクタープロパティ
		[SerializeField]
		private UILabel leftTitleLabel;
		[SerializeField]
		private UILabel rightTitleLabel;
		[SerializeField]
		private UILabel closeButtonText;
		[SerializeField]
		private UILabel okButtonText;
		[SerializeField]
		private UILabel notTradeDispText;
		[SerializeField]
		private UILabel sortText;
		[SerializeField]
		private UILabel useRecyclePointText;
		[SerializeField]
		private UILabel useRecyclePointUnitText;
		[SerializeField]
		private UILabel useRecyclePointNumLabel;
		[SerializeField]
		private UILabel possessionRecyclePointText;
		[SerializeField]
		private UILabel possessionRecyclePointUnitText;
		[SerializeField]
		private UILabel possessionRecyclePointNumLabel;
		[SerializeField]
		private UILabel detailButtonText;
		[SerializeField]
		private UILabel previewButtonText;
		[SerializeField]
		private GameObject okButton;
		[SerializeField]
		private GameObject closeButton;
		[SerializeField]
		private GameObject dispDontBuyItemButton;
		[SerializeField]
		private GameObject previewButton;
		[SerializeField]
		private GameObject detailButton;
		[SerializeField]
		private UICheckbox notTradeUnDispItemCheckBox;
		[SerializeField]
		private PullDownListButton changeSortPullDownButton;
		[SerializeField]
		private UISprite previewButtonSprite;
		[SerializeField]
		private UISprite detailButtonSprite;
		[SerializeField]
		private UISprite okButtonSprite;
		[SerializeField]
		private Collider okButtonCollider;
		[SerializeField]
		private Collider previewButtonCollider;
		[SerializeField]
		private GameObject previewRootObj;
		[SerializeField]
		private GameObject detailRootObj;
		[SerializeField]
		private ScrollBarPanel_lambda scrollBarPanel;
		[SerializeField]
		private BarPageControl barPageControl;
		[SerializeField]
		private DispItemBarBase dispItemBar;
		[SerializeField]
		private ItemDescPanel itemDescPanel;
		[SerializeField]
		private CountInput tradeNumInput;
		[SerializeField]
		private GameObject avatarPreviewObject;
		[SerializeField]
		private AvatarPreview avatarPreview;
		[SerializeField]
		private Camera prevCamera;
		[SerializeField]
		private GameObject previewBack;
		[SerializeField]
		private PetViewer petViewer;
		[SerializeField]
		private Transform leftTop;
		[SerializeField]
		private Transform rightButtom;
		[SerializeField]
		private GameObject furnitureCollider;
		/// <summary>
		/// 家具の表示オブジェクト
		/// </summary>
		private ModelViewer furnitureViewer;
		#endregion
		/// <summary>
		/// クリックできるかどうか
		/// </summary>
		private bool isClickTask = false;
		/// <summary>
		/// 詳細モードかどうか
		/// </summary>
		private bool isDetailMode = false;
		/// <summary>
		/// 要求素材を購入出来ない物を非表示にするか
		/// </summary>
		private bool isUnDispNotTradeItem = false;
		/// <summary>
		/// 現在の並び替えの種類
		/// </summary>
		private RecyclePointManager.TradeSortKind nowSortKind = default(RecyclePointManager.TradeSortKind);
		/// <summary>
		/// 並び替えの名前のリスト
		/// </summary>
		private List<string> sortNameList = null;
		/// <summary>
		/// バーのリスト
		/// </summary>
		private List<RecyclePointBar> barList = null;
		/// <summary>
		/// 現在交換できる素材
		/// </summary>
		private RecycleShopElement[] choiceShopElementArray = null;
		/// <summary>
		/// 選択しているバーのオブジェクト
		/// </summary>
		private GameObject selectedBarObj = null;
		/// <summary>
		/// 選択しているバー
		/// </summary>
		private RecyclePointBar selectedBar = null;
		/// <summary>
		/// データベースとの比較に使用する時間
		/// </summary>
		private System.DateTime dispComparTime = default(System.DateTime);
		/// <summary>
		/// フィルタリングした時の情報
		/// </summary>
		private ItemSortFilterWindow.SortFilterSettings filterSetting = null;
		/// <summary>
		/// Keyboard/pad focus component built by SetFocus from GetFocusObjList.
		/// </summary>
		private UIFocusableComponent focus;

		/// <summary>
		/// Instantiates the trade menu prefab under the UI root and returns the new object.
		/// </summary>
		public static GameObject Create() { return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, PagePrefabDef.TRADE_MENU); }

		protected override void Awake()
		{
			base.Awake();
			// Routes checkbox toggles to ClickCheckBox on this panel's GameObject.
			notTradeUnDispItemCheckBox.functionName = CHECK_BOX_CLICK_FNC_NAME;
			notTradeUnDispItemCheckBox.eventReceiver = gameObject;
			//チェックボックスを外す
			notTradeUnDispItemCheckBox.isChecked = false;
			//交換できる商品のリスト
			choiceShopElementArray = RecyclePointManager.instance.GetShopElement(nowSortKind);
			//リダイレクトコンポーネントの追加
			AddRedirectCom();
			//データのセット
			SetText();
			//スクロールバーパネルの初期化
			InitScrollBarPanel();
			//交換ソートの種類
			nowSortKind = RecyclePointManager.TradeSortKind.Default;
			// Bars must exist before Start, which reads barList[0] and builds the focus list from
			// barList.
			CreateBar();
		}

		// Use this for initialization
		private void Start()
		{
			//データベース
			dispComparTime = SceneManager.serverTimeManager.SeverTime;
			//並び替えの名前リストのセット
			InitChangeSortPullDown();
			//現在の選択数
			tradeNumInput.NowCnt = 1;
			//入力可能な個数
			tradeNumInput.MaxCnt = 1;
			tradeNumInput.MinCnt = 1;
			// Any change of the count recomputes the points used and whether the trade button is
			// enabled.
			tradeNumInput.CountChangeFunc = (count) => {
				UpdateRecyclePointText();
			};
			//バーに情報を入れてく
			UpdateBar();
			//スクロールバーパネルの初期化
			scrollBarPanel.ScrollReset();
			//3D表示オブジェクトの初期化
			InitViewers();
			// Blocks clicks until the first ClickBar finishes, which clears the flag.
			isClickTask = true;
			//1個目のバーをクリック
			StartCoroutine(ClickBar(barList[0].gameObject));
			SetFocus();
		}

		/// <summary>
		/// データのセット
		/// </summary>
		private void SetText()
		{
			notTradeDispText.text  = StringTable.GetStringTable(StringTable.TableData.TABLE_5476);
			leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_5474);
			rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_5475);
			detailButtonText.text = StringTable.GetStringTable(StringTable.TableData.TABLE_5482);
			previewButtonText.text = StringTable.GetStringTable(StringTable.TableData.TABLE_5483);
			okButtonText.text = StringTable.GetStringTable(StringTable.TableData.TABLE_5469);
			closeButtonText.text = StringTable.GetStringTable(StringTable.TableData.TABLE_1);
			useRecyclePointText.text = StringTable.GetStringTable(StringTable.TableData.TABLE_5484);
			possessionRecyclePointText.text = StringTable.GetStringTable(StringTable.TableData.TABLE_5464);
			var unit = StringTable.GetStringTable(StringTable.TableData.TABLE_5465);
			possessionRecyclePointUnitText.text = unit;
			useRecyclePointUnitText.text = unit;
		}
		/// <summary>
		/// 詳細へのリダイレクトのコンポーネントの追加
		/// </summary>
		private void AddRedirectCom()
		{
			// Both buttons get a UiComponentControl that points back to this panel; OnChildClick
			// tells them apart by object name.
			detailButton.AddComponent<UiComponentControl>().panelControll = this;
			previewButton.AddComponent<UiComponentControl>().panelControll = this;
		}
		/// <summary>
		/// 並び替えの名前リストのセット
		/// </summary>
		private void InitChangeSortPullDown()
		{
			// Selecting an entry in the pull-down passes its display name to ChageSort.
			changeSortPullDownButton.Init(RecyclePointManager.instance.GetTradeSortNameList()
				, name => ChageSort(ref name));
		}
		/// <summary>
		/// 製造アイテムボタンが押された
		/// </summary>
		public override void OnChildClick(GameObject component)
		{
			// Ignores clicks while another task runs; the started ClickTask or its handler clears
			// the flag.
			if (!isClickTask)
			{
				isClickTask = true;
				StartCoroutine(ClickTask(component));
			}
		}
		/// <summary>
		/// ボタンを押されたときの処理
		/// </summary>
		/// <param name="button">クリックされたボタン</param>
		/// <returns></returns>
		private IEnumerator ClickTask(GameObject button)
		{
			// Dispatches by GameObject name, so any unrecognized object only clears the flag and
			// does nothing else.
			if (button.name == closeButton.name)
			{
				ClickCloseButton();
			}
			else if (button.name == okButton.name)
			{
				// Each handler clears isClickTask itself when it finishes, so this coroutine does
				// not clear it on these branches.
				yield return CommonUtilBase.StartCoroutine(ClickTradeButton());
			}
			else if (button.name == previewButton.name)
			{
				yield return CommonUtilBase.StartCoroutine(ClickPreviewButton());
			}
			else if (button.name == detailButton.name)
			{
				yield return CommonUtilBase.StartCoroutine(ClickDetailButton());
			}
			else
			{
				isClickTask = false;
			}
		}
		/// <summary>
		/// 戻るキーが押された
		/// </summary>
		public override void OnBackKey()
		{
			// The back key closes the panel only when no task is running.
			if (!isClickTask)
			{
				ClickCloseButton();
			}
		}
		/// <summary>
		/// 閉じるボタンが押された
		/// </summary>
		private void ClickCloseButton()
		{
			// Destroy takes effect at the end of the frame, so the flag reset below still runs;
			// OnDestroy then tears down the viewers.
			Destroy(gameObject);
			isClickTask = false;
		}
		/// <summary>
		/// 交換ボタンを押した時の処理
		/// </summary>
		private IEnumerator ClickTradeButton()
		{
			// The panel is hidden during the trade flow and shown again in the completion
			// callback, which refreshes the point labels, the comparison time, the bars and the
			// count limits.
			gameObject.SetActive(false);
			if (!isDetailMode)
			{
				avatarPreviewObject.SetActive(false);
			}
			// Trades tradeNumInput.NowCnt units of the selected bar's element; a selected bar is
			// needed here because its ShopElement is read when the call is made.
			yield return CommonUtilBase.StartCoroutine(RecyclePointExec.TradePointExec(
				() =>
				{
					UpdateRecyclePointText();
					gameObject.SetActive(true);
					dispComparTime = SceneManager.serverTimeManager.SeverTime;
					UpdateBar();
					if (selectedBar == null) return;
					SetNumInputInfo(ref selectedBar);
					if (!isDetailMode)
					{
						SetViewer(selectedBar.item);
					}
				}
				, selectedBar.ShopElement, tradeNumInput.NowCnt, selectedBar.item));
			// The flag is cleared only after the whole trade coroutine has finished.
			isClickTask = false;
		}
		/// <summary>
		/// プレビューボタンを押した時の処理
		/// </summary>
		/// <returns></returns>
		private IEnumerator ClickPreviewButton()
		{
			// Only acts when coming from detail mode; the 3D viewer is started only for items that
			// are previewable, pets or furniture.
			if (isDetailMode)
			{
				CommonUtilBase.SetActiveRecursively(previewRootObj, true);
				CommonUtilBase.SetActiveRecursively(detailRootObj, false);
				ChangeButtonState(false, true);
				isDetailMode = false;
				if (selectedBar.item.isPrev
					|| selectedBar.item.isPet
					|| selectedBar.item.isFurniture)
				{
					SetViewer(selectedBar.item);
				}
			}
			isClickTask = false;
			yield break;
		}
		/// <summary>
		/// 詳細ボタンを押した時の処理
		/// </summary>
		/// <returns></returns>
		private IEnumerator ClickDetailButton()
		{
			// Entering detail mode hides every viewer (avatar, furniture, pet) together with the
			// preview root.
			if (!isDetailMode)
			{
				previewRootObj.SetActive(false);
				avatarPreviewObject.SetActive(false);
				if (furnitureViewer != null) furnitureViewer.is_enabled_preview = false;
				petViewer.gameObject.SetActive(false);
				detailRootObj.SetActive(true);
				if (selectedBar != null)
				{
					// The preview button stays enabled only for items that can be shown in 3D.
					ChangeButtonState(true, selectedBar.item.isPrev
						|| selectedBar.item.isPet
						|| selectedBar.item.isFurniture);
				}
				isDetailMode = true;
			}
			isClickTask = false;
			yield break;
		}
		/// <summary>
		/// 交換できないアイテムを非表示にするか
		/// </summary>
		private void ClickCheckBox()
		{
			//クリックできないようにする
			isClickTask = true;
			// The checkbox has already toggled, so its current state is the new filter; the bars
			// are rebuilt from page state and the first bar is selected, which clears the flag.
			isUnDispNotTradeItem = notTradeUnDispItemCheckBox.isChecked;
			UpdateBar();
			scrollBarPanel.ScrollReset();
			StartCoroutine(ClickBar(barList[0].gameObject));
		}
		/// <summary>
		/// ボタンの状態を変更する
		/// </summary>
		/// <param name="isDetailMode">詳細なら</param>
		private void ChangeButtonState(bool isDetailMode, bool isEnablePrev)
		{
			// Detail mode highlights the detail button and sets whether preview is allowed;
			// preview mode only swaps the highlight and leaves the preview collider as it was.
			if (isDetailMode)
			{
				detailButtonSprite.spriteName = RecyclePointManager.instance.selectButtonSpriteName;
				detailButtonSprite.color = RecyclePointManager.instance.selectButtonColor;
				previewButtonSprite.spriteName = RecyclePointManager.instance.noneSelectButtonSpriteName;
				previewButtonSprite.color = RecyclePointManager.instance.noneSelectButtonColor;
				SetPreviewButtonEnabel(isEnablePrev);
			}
			else
			{
				detailButtonSprite.spriteName = RecyclePointManager.instance.noneSelectButtonSpriteName;
				detailButtonSprite.color = RecyclePointManager.instance.noneSelectButtonColor;
				previewButtonSprite.spriteName = RecyclePointManager.instance.selectButtonSpriteName;
				previewButtonSprite.color = RecyclePointManager.instance.selectButtonColor;
			}
		}
		/// <summary>
		///　プレビューボタンの有効状態を変更する
		/// </summary>
		/// <param name="isEnabel">有効かどうか</param>
		private void SetPreviewButtonEnabel(bool isEnabel)
		{
			// This overrides the preview sprite color set just before in ChangeButtonState: the
			// normal color when enabled, the disabled color otherwise.
			Color color = isEnabel ? RecyclePointManager.instance.noneSelectButtonColor : RecyclePointManager.instance.desableButtonColor;
			previewButtonSprite.color = color;
			previewButtonText.color = color;
			previewButtonCollider.enabled = isEnabel;
		}
		#region バーの作成・更新

		/// <summary>
		/// バーの作成
		/// </summary>
		private void CreateBar()
		{
			// Creates MAX_BAR_NUM bars from the prefab path with no per-bar setup, and stores the
			// created list in barList.
			scrollBarPanel.CreateAndSetBar<RecyclePointBar>(
				(bar, idx) =>
				{
				},
				(list) => barList = list
				, MAX_BAR_NUM
				, BAR_PREFAB_PATH
				);
		}
		/// <summary>
		/// スクロールバーパネルの初期化
		/// </summary>
		private void InitScrollBarPanel()
		{
			//バーがクリックされたときの処理
			scrollBarPanel.BarClickFunc = (bar) =>
			{
				//クリック中はなにもしない
				if (isClickTask || selectedBarObj == bar) return;
				// Clicks are ignored while a task runs or when the bar is already selected.
				isClickTask = true;
				CommonUtilBase.StartCoroutine(ClickBar(bar));
			};
			//ページ切り替え時の処理
			barPageControl.UpdateFunc = (idx) => {
				// A page change rebuilds the bars for the new page and selects its first bar.
				if (isClickTask) return;
				isClickTask = true;
				UpdateBar();
				scrollBarPanel.ScrollReset();
				CommonUtilBase.StartCoroutine(ClickBar(barList[0].gameObject));
			};
		}
		/// <summary>
		/// バーの更新
		/// </summary>
		private void UpdateBar()
		{
			//現在の時間
			System.DateTime nowTime = default(System.DateTime);
			//購入できる数
			int buyNum = 0;
			//交換可能な商品がないなら
			if (choiceShopElementArray.Length <= 0)
			{
				// With no elements at all, the first bar becomes a "no item" placeholder and the
				// rest are hidden.
				barListNoneItemState();
				scrollBarPanel.ScrollReset();
				return;
			}
			nowTime = SceneManager.serverTimeManager.SeverTime;
			// buyNum counts the displayable elements and sets the page count, e.g. 23 elements
			// with 10 per page.
			buyNum = GetBuyItemNum(ref dispComparTime);
			//ページ数の設定
			barPageControl.CalcMaxPage(buyNum, MAX_BAR_NUM);
			//ページ数より高かったら
			if (barPageControl.NowPage > barPageControl.MaxPage)
			{
				// Clamps the page when filtering or a trade has shrunk the list below the current
				// page.
				barPageControl.NowPage = barPageControl.MaxPage;
			}
			//一番最初の場所を取得
			int beginIdx = barPageControl.NowPageAsIdx * MAX_BAR_NUM;
			//次に見る商品の位置
			int elementIdx = 0;
			//表示したバーの数
			int dispNum = 0;
			//読み飛ばした商品の数
			int skipNum = 0;
			// elementIdx is shared by all bars, so each bar continues the search from where the
			// previous bar stopped.
			for (int barIdx = 0; barIdx < barList.Count; ++barIdx)
			{
				var bar = barList[barIdx];
				//商品が売り切れと必要ポイントが足りないバーの背景を切り替える
				bar.ChangeNormal();
				bar.ChangeNormalColor();
				bool isSet = false;
				// An element is shown only if it passes the stock check and, when untradeable
				// items are hidden, the point check; skipNum counts only elements that pass both.
				for (; elementIdx < choiceShopElementArray.Length; ++elementIdx)
				{
					//商品の情報
					var element = choiceShopElementArray[elementIdx];
					//データベースで管理している在庫があるか
					if (!element.CheckBuy(ref dispComparTime)) continue;
					//表示できるか
					if (isUnDispNotTradeItem && element.needPoint > RecyclePointManager.instance.PossessionRecyclePoint) continue;
					//前のページの商品は読み飛ばす
					if (beginIdx > skipNum)
					{
						++skipNum;
						continue;
					}
					//商品のセット
					bar.gameObject.SetActive(true);
					bar.NormalMode();
					bar.SetProductInfo(ref element, RecyclePointManager.instance.PossessionRecyclePoint, ref nowTime);
					// The break below skips the loop's own increment, so the index is advanced
					// here.
					++elementIdx;
					++dispNum;
					isSet = true;
					break;
				}
				//セットする商品がなかったら非表示
				if (!isSet)
				{
					// Bars left over on the last page are hidden.
					bar.gameObject.SetActive(false);
				}
			}
			//一つも要素がなかったら
			if (dispNum <= 0)
			{
				barListNoneItemState();
			}
			else if (selectedBar != null)
			{
				// All bars were reset to the normal color above, so the selected bar's highlight
				// is restored.
				selectedBar.ChangeSelectColor();
			}
			//スクロールバーパネルの初期化
			scrollBarPanel.ScrollReset();
		}
		/// <summary>
		/// 商品が見つからなかった時のバーの状態
		/// </summary>
		private void barListNoneItemState()
		{
			// Placeholder state: one "no item" bar, cleared selection and description, one page,
			// and a 0/0/0 count input.
			barList[0].gameObject.SetActive(true);
			barList[0].ChangeNormalColor();
			barList[0].NoItemMode();
			for (int i = 1; i < barList.Count; i++)
			{
				barList[i].gameObject.SetActive(false);
			}
			selectedBar = null;
			selectedBarObj = null;
			dispItemBar.ItemNone();
			itemDescPanel.DescText = string.Empty;
			barPageControl.NowPage = 1;
			barPageControl.MaxPage = 1;
			tradeNumInput.MaxCnt = 0;
			tradeNumInput.NowCnt = 0;
			tradeNumInput.MinCnt = 0;
			// The preview button is disabled and the panel is forced into detail mode;
			// ClickDetailButton also clears isClickTask.
			ChangeButtonState(true, false);
			SetEnableTradeButton(false);

			// Stops the avatar preview and hides the 3D viewers whenever the avatar is visible or
			// the panel is in preview mode.
			if (avatarPreviewObject.activeSelf || !isDetailMode)
			{
				avatarPreview.PreviewEnd();
				avatarPreviewObject.SetActive(false);
				if (furnitureViewer != null) furnitureViewer.is_enabled_preview = false;
				petViewer.gameObject.SetActive(false);
			}

			UpdateRecyclePointText();
			CommonUtilBase.StartCoroutine(ClickDetailButton());
		}
		/// <summary>
		/// バーをクリックされたときの処理
		/// </summary>
		/// <param name="clickBar"></param>
		/// <returns></returns>
		private IEnumerator ClickBar(GameObject clickBar)
		{
			//前に選択していたバーの色を戻す
			if (selectedBar != null)
			{
				// Removes the highlight from the previous selection before switching.
				selectedBar.ChangeNormalColor();
			}
			var bar = clickBar.GetComponent<RecyclePointBar>();
			// A placeholder bar cannot be selected; the previous selection stays and clicks are
			// re-enabled.
			if (bar.IsNoneBar)
			{
				//クリックできるようにする
				isClickTask = false;
				yield break;
			}
			selectedBar = bar;
			//選択しているバーのオブジェクト
			selectedBarObj = clickBar;
			selectedBar.ChangeSelectColor();
			//セット数が1つ以上か
			SetNumInputInfo(ref selectedBar);
			//表示の切り替え
			yield return CommonUtilBase.StartCoroutine(CheckChangeDispState(selectedBar.item));
			UpdateRecyclePointText();
			//商品の情報の詳細
			yield return CommonUtilBase.StartCoroutine(UpdateDetailInfo(selectedBar));
			//期間限定の表示の更新
			var nowTime = SceneManager.serverTimeManager.SeverTime;
			// Limited-time labels are refreshed on every bar, including hidden ones, using one
			// shared time.
			for (int i = 0; i < barList.Count; ++i)
			{
				if (barList[i].ShopElement.isLimitedTime)
				{
					barList[i].UpdateLimitedLabel(nowTime);
				}
			}
			if (!isDetailMode)
			{
				SetViewer(selectedBar.item);
			}
			//クリックできるようにする
			isClickTask = false;
		}
		/// <summary>
		/// データベースとコインの所持数を鑑みて、購入出来るアイテムがあるか
		/// </summary>
		/// <param name="nowTime">現在の時間</param>
		/// <returns>購入できる数</returns>
		private int GetBuyItemNum(ref System.DateTime nowTime)
		{
			//カウント
			int itemIdx = default(int);
			//購入できた選択アイテムの数
			int buyNum = 0;
			//交換できるアイテムの数だけループ
			for (; itemIdx < choiceShopElementArray.Length; ++itemIdx)
			{
				//idに0が入っているのは空
				if (choiceShopElementArray[itemIdx].itemID != 0)
				{
					//データベースで管理している在庫がある＆表示できるか
					if (choiceShopElementArray[itemIdx].CheckBuy(ref nowTime)
						&& (!isUnDispNotTradeItem || choiceShopElementArray[itemIdx].needPoint <= RecyclePointManager.instance.PossessionRecyclePoint))
					{
						++buyNum;
					}
				}
			}
			return buyNum;
		}
		/// <summary>
		/// リサイクルポイントテキストの更新
		/// </summary>
		private void UpdateRecyclePointText()
		{
			//保持数の更新
			possessionRecyclePointNumLabel.text = string.Format("{0}"
				, RecyclePointManager.instance.PossessionRecyclePoint);
			// Unity's bool conversion is false for a null or destroyed bar.
			if (selectedBar)
			{
				//使うポイント
				int usePoint = selectedBar.needPoint * tradeNumInput.NowCnt;
				useRecyclePointNumLabel.text = string.Format("{0}", usePoint);
				//交換できるか
				var canBuy = usePoint <= RecyclePointManager.instance.PossessionRecyclePoint;
				possessionRecyclePointNumLabel.color = canBuy ? Color.white : Color.red;
				SetEnableTradeButton(canBuy);
			}
			else
			{
				useRecyclePointNumLabel.text = "--";
				possessionRecyclePointNumLabel.color = Color.white;
				SetEnableTradeButton(false);
			}
		}
		/// <summary>
		/// 交換ボタンの有効状態をセットする
		/// </summary>
		/// <param name="isEnable">有効かどうか</param>
		private void SetEnableTradeButton(bool isEnable)
		{
			// The enabled state uses the normal button color, the disabled state the disabled
			// color, and the collider blocks clicks when disabled.
			Color setColor = isEnable ? RecyclePointManager.instance.noneSelectButtonColor : RecyclePointManager.instance.desableButtonColor;
			okButtonSprite.color = setColor;
			okButtonText.color = setColor;
			okButtonCollider.enabled = isEnable;
		}
		/// <summary>
		/// 表示の切り替えが必要かどうか
		/// </summary>
		/// <param name="item">交換する商品</param>
		private IEnumerator CheckChangeDispState(ItemElement item)
		{
			// Preview is possible for avatar-previewable items, pets and furniture.
			bool isEnablePrev = item.isPrev || item.isPet || item.isFurniture;
			ChangeButtonState(isDetailMode, isEnablePrev);
			//プレビュー中にプレビューできない商品なら詳細に切り替える
			if (!isDetailMode && !isEnablePrev)
			{
				yield return CommonUtilBase.StartCoroutine(ClickDetailButton());
			}
		}
		/// <summary>
		/// 商品の情報を詳しく確認する処理
		/// </summary>
		/// <param name="selectBar"></param>
		private IEnumerator UpdateDetailInfo(RecyclePointBar selectBar)
		{
			// Builds a single-item bag with only itemNo and uneven_reduce set, as input for the
			// description lookup.
			InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
			bag.itemNo = selectBar.item.itemNo;
			bag.uneven_reduce = 1;

			// Waits for the description; limited-time items get their end-date text in front of
			// the description.
			yield return ItemDescription.SetDescription(bag, 0, desc => {
				itemDescPanel.DescText = string.Empty;
				if (selectBar.ShopElement.isLimitedTime)
				{
					itemDescPanel.DescText = GetLimitedTimeText(selectBar.ShopElement);
				}
				itemDescPanel.DescText = itemDescPanel.DescText + desc.desc;
				dispItemBar.SetItemDescInfo(desc, selectBar.item);
			});
			// The name and slot icon are set only after the description coroutine has finished.
			dispItemBar.NameLabel.text = selectBar.item.jpName;
			if (selectBar.item.isEquipUniqueInfo)
			{
				dispItemBar.CommonParts.SetSlotIcon((int)selectBar.item.slot_cap, 0);
			}
		}
		private string GetLimitedTimeText(RecycleShopElement ele)
		{
			// Fills the table format with the end time's year, month, day, hour and minute, in
			// that order.
			return string.Format (StringTable.GetStringTable (StringTable.TableData.TABLE_5450), 
				ele.endDateTime.Year, ele.endDateTime.Month, ele.endDateTime.Day, ele.endDateTime.Hour, ele.endDateTime.Minute);
		}
		#endregion
		#region ソート
		/// <summary>
		/// ソートを変更する
		/// </summary>
		/// <param name="name">ソートの名前</param>
		private void ChageSort(ref string name)
		{
			// Choosing the sort that is already active does nothing, so choosing Filtering again
			// does not reopen the filter window.
			RecyclePointManager.TradeSortKind newKind = RecyclePointManager.instance.StringToTradeSortKind(ref name);
			//現在のソートと違うなら
			if (nowSortKind != newKind)
			{
				//ソートをセット
				nowSortKind = newKind;
				//リストのセットアップ
				choiceShopElementArray = RecyclePointManager.instance.GetShopElement(newKind);
				//バーの更新
				UpdateBar();
				//バーのスクロールバーパネルの初期化
				scrollBarPanel.ScrollReset();
				//最初のバーをクリックする
				StartCoroutine(ClickBar(barList[0].gameObject));
				//フィルタリングなら
				if (newKind == RecyclePointManager.TradeSortKind.Filtering) ClickFilter();
			}
		}
		/// <summary>
		/// フィルターボタン
		/// </summary>
		private void ClickFilter()
		{
			// Hides the panel and, in preview mode, the 3D objects while the filter window is
			// open.
			gameObject.SetActive(false);
			if (!isDetailMode)
			{
				previewRootObj.SetActive(false);
				avatarPreviewObject.SetActive(false);
				furnitureViewer.is_enabled_preview = false;
			}
			// The previous settings are passed in so the window opens with them; the callback
			// restores the panel, loads the filtered list and selects the first bar.
			ItemSortFilterWindow.CreateNameSearch((settingData) => {
				gameObject.SetActive(true);
				filterSetting = settingData;
				previewRootObj.SetActive(!isDetailMode);
				scrollBarPanel.ScrollReset();
				choiceShopElementArray = RecyclePointManager.instance.GetFilteringShopElementList(filterSetting);
				nowSortKind = RecyclePointManager.TradeSortKind.Filtering;
				UpdateBar();
				StartCoroutine(ClickBar(barList[0].gameObject));
			}, filterSetting, SortFilterUtil.ItemSortFilterUI.None);
		}
		#endregion
		#region 3D
		/// <summary>
		/// プレビューオブジェクトの作成
		/// </summary>
		private void InitViewers()
		{
			// Places the preview camera from the summed local positions of the panel, the preview
			// root and the backdrop.
			Vector3 backPos = transform.localPosition + previewRootObj.transform.localPosition + previewBack.transform.localPosition;
			CommonUtil.SetPreviewCameraSetting(prevCamera, backPos, previewBack.transform.localScale);
			// The panel starts in detail mode with preview hidden and the preview button disabled
			// until a previewable item is selected.
			isDetailMode = true;
			petViewer.gameObject.transform.localPosition = Vector3.zero;
			furnitureViewer = ModelViewer.Create(previewRootObj, leftTop, rightButtom, furnitureCollider);
			previewRootObj.SetActive(false);
			detailRootObj.SetActive(true);
			ChangeButtonState(isDetailMode, false);
		}
		/// <summary>
		/// プレビューオブジェクトのセット
		/// </summary>
		/// <param name="element">セットするオブジェクト</param>
		private void SetViewer(ItemElement element)
		{
			// Furniture, pet and avatar viewers are mutually exclusive; each branch hides the
			// other two.
			if (element.isFurniture)
			{
				petViewer.gameObject.SetActive(false);
				avatarPreviewObject.SetActive(false);
				MyRoomFurnitureStatusPreveiwInfo fur_preview_info = new MyRoomFurnitureStatusPreveiwInfo(element.itemNo, RecyclePointManager.instance.MyRoomSize);
				furnitureViewer.is_enabled_preview = true;
				furnitureViewer.PreviewStart(fur_preview_info.preview_starter);
			}
			else if (element.isPet)
			{
				// The pet model is looked up from the item's generalValue1.
				PetsElement pet = GlobalResources.GLOBAL_RESOURCES.petsData.find(element.generalValue1);
				furnitureViewer.is_enabled_preview = false;
				avatarPreviewObject.SetActive(false);
				petViewer.gameObject.SetActive(true);
				petViewer.Init(pet);
			}
			else
			{
				petViewer.gameObject.SetActive(false);
				furnitureViewer.is_enabled_preview = false;
				avatarPreviewObject.SetActive(true);
				// Ends any running avatar preview before starting the new item.
				avatarPreview.PreviewEnd();
				avatarPreview.PreviewStart(element);
			}

		}
		/// <summary>
		/// プレビューオブジェクトの破棄
		/// </summary>
		private void DestroyViewer()
		{
			// Runs from OnDestroy; ends the avatar preview and destroys its object, and frees the
			// pet model.
			if(avatarPreviewObject != null)
			{
				avatarPreview.PreviewEnd();
				Destroy(avatarPreviewObject);
				avatarPreview = null;
			}
			if (petViewer != null)
			{
				petViewer.DestroyModel();
			}
		}
		#endregion

		#region その他

		/// <summary>
		/// 交換できる数のセット
		/// </summary>
		/// <param name="bar"></param>
		private void SetNumInputInfo(ref RecyclePointBar bar)
		{
			// A maximum of zero or less becomes 1, so the limits stay 1..1 even when nothing can
			// be traded; the count resets to 1 on each call.
			int maxNum = RecyclePointManager.instance.GetPossibleTradeNum(bar.item);
			tradeNumInput.MaxCnt = maxNum > 0 ? maxNum : 1;
			tradeNumInput.NowCnt = 1;
			tradeNumInput.MinCnt = 1;
		}

		/// <summary>
		/// 削除
		/// </summary>
		private void OnDestroy()
		{
			//オブジェクトの破棄
			DestroyViewer();
		}

		/// <summary>
		/// フォーカスコンポーネントの追加
		/// </summary>
		private void SetFocus()
		{
			// Called in Start after the bars exist, so every bar is included in arrow-key
			// navigation.
			focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.COLLECTION_ARROW,gameObject);
		}

		/// <summary>
		/// フォーカスをセットする一覧の取得
		/// </summary>
		/// <returns></returns>
		private List<GameObject> GetFocusObjList()
		{
			// Focus order: sort pull-down, page controls, bars, then the close, detail, preview,
			// count, trade and checkbox controls.
			List<GameObject> objList = new List<GameObject>();
			objList.AddRange(changeSortPullDownButton.GetFocusObjList());
			objList.Add(barPageControl.LeftArrowObject);
			objList.Add(barPageControl.PageInputObject);
			objList.Add(barPageControl.RightArrowObject);
			for (int i = 0; i < barList.Count; ++i)
			{
				objList.Add(barList[i].gameObject);
			}
			objList.Add(closeButton);
			objList.Add(detailButton);
			objList.Add(previewButton);
			objList.Add(tradeNumInput.UpArrowObj);
			objList.Add(tradeNumInput.DownArrowObj);
			objList.Add(okButton);
			objList.Add(notTradeUnDispItemCheckBox.gameObject);
			return objList;
		}
		#endregion

	}
}

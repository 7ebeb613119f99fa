/*
 * Runs a shop gacha window with three views (prize lineup, top banner image, preview), switched by
 * arrow tabs and banner buttons. Create builds the window and calls Init, whose coroutine loads
 * the banner image, works out prize paging, picks which views can be reached for the category,
 * fetches the latest sale status, sets up the lineup and preview windows, focus and draw buttons,
 * and then opens the prize view. A draw-button click goes through OnClickTask (confirmation), then
 * GachaPurchaseTask (balance checks), then PurchaseResultExec (error or result window, coin
 * refresh, box and add-status updates). The shop manager's click flag is cleared while each step
 * runs and set again by its dialog callbacks. GetGachaPrize loads further prize pages into the
 * shared GachaDetailInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// ACショップガチャウィンドウ.
/// </summary>
public class AcShopGachaWindow : UiPanelControl
{
	/// <summary>ウィンドウ種類</summary>
	public enum WindowMode
	{
		/// <summary>
		/// The numbers matter: Prize 0, Top 1 and Preview 2 are the tab order that SetMode adds
		/// offsets to and clamps into, so GachaAnimation_BeforeResult (3) is never reached through
		/// SetMode.
		/// </summary>
		Prize,
		Top,
		Preview,
		GachaAnimation_BeforeResult,
	}

	/// <summary>
	/// When NetManager's ban level is at or above this, a shortage shows only the generic error and
	/// never jumps to the coin purchase page.
	/// </summary>
	private readonly int NON_BUY_BANLV = 2;

	[SerializeField] private GameObject m_LeftArrowButton;	//画面左矢印ボタン
	[SerializeField] private GameObject m_RightArrowButton;	//画面右矢印ボタン
	/// <summary>
	/// Indices 0 to 2 are used directly, so at least three buttons must be assigned; SetButtonState
	/// gives each one its set and its payment type.
	/// </summary>
	[SerializeField] private AcShopGachaTarnButton[] m_TarnButtons;
	/// <summary>
	/// Button i stands for mode i; the id a button passes to ClickAction is taken as that absolute
	/// mode.
	/// </summary>
	[SerializeField] private AcShopBannerButton[] m_BannerButtons;

	[SerializeField] private GameObject m_TopModeObj;
	[SerializeField] private UISprite m_TopImage;
	[SerializeField] private TweenRotation m_ImgTweenRota;

	[SerializeField] private GameObject m_PrizeModeObj;
	[SerializeField] private AcShopLineupWindow m_AcShopLineupWindow;

	[SerializeField] private GameObject m_PreviewModeObj;
	[SerializeField] private AcShopPreviewWindow m_AcShopPreviewWindow;

	private GachaDetailInfo m_GachaDetailInfo;
	public WindowMode m_WindowMode = WindowMode.Top;
	private GachaWindowManager.GachaCategory m_GachaCategory = GachaWindowManager.GachaCategory.Avatar;
	private bool m_IsPrevieEnable = true;
	/// <summary>
	/// Guards GetGachaPrizeTask so that only one prize-page request runs at a time.
	/// </summary>
	private bool m_IsPrizeLoading = false;
	private int m_PrizePageMax = 1;
	/// <summary>
	/// The 1-based page number that the next GetGachaPrizeTask call requests.
	/// </summary>
	private int m_PrizeLoadedPage = 1;
	/// <summary>景品一覧の読み込みが完了したことを判定するフラグ </summary>
	private bool m_IsPrizeLoaded = false;
	/// <summary>
	/// Number of prizes per page, used to turn prize counts into page numbers.
	/// </summary>
	private readonly int PRIZE_COUNT_PAGE_MAX = 200;
	private UIFocusableComponent m_FocusCom;
	private GameObject m_GachaResultWindowObj;


	/// <summary>景品一覧の読み込みが完了したことを判定するフラグ </summary>
	public bool IsPrizeLoaded
	{
		get { return m_IsPrizeLoaded; }
	}

	public int PreviewSelectPlayerInfoIdx
	{
		get { return m_AcShopPreviewWindow.SelectPlayerInfoIdx; }
	}

	public int SelectSexNo
	{
		get { return m_AcShopPreviewWindow.SelectSex; }
	}

	public WindowMode _WindowMode
	{
		get { return m_WindowMode; }
	}

	public GachaWindowManager.GachaCategory _GachaCategory
	{
		get { return m_GachaCategory; }
	}

	public bool IsGachaResultWindowActive
	{
		// The result window object is kept so callers can tell whether it is still showing.
		get { return m_GachaResultWindowObj != null && m_GachaResultWindowObj.activeInHierarchy; }
	}

	/// <summary>
	///    ガチャウィンドウを生成
	/// </summary>
	public static AcShopGachaWindow Create(GachaDetailInfo info)
	{
		// Init only starts a coroutine, so the returned window is not fully set up yet.
		GameObject wndObj = CommonApiBase.CreateUi(
				"AcShopGachaWindow",
				"AcShopGachaWindow");
		AcShopGachaWindow ret = wndObj.GetComponent<AcShopGachaWindow>();

		// 中身を生成
		ret.Init(info);

		return ret;
	}

	protected override void Awake()
	{
		base.Awake();

		AcShopBannerButton[] list = m_BannerButtons;
		for (int i = 0; i < list.Length; i++)
		{
			AcShopBannerButton button = list[i];
			// Subtracting the current mode turns the banner's absolute id into the relative offset
			// SetMode expects; for example, in Top (1), clicking id 2 gives +1 and opens Preview.
			button.ClickAction = (byte id) =>
			{
				SetMode(id - (int)m_WindowMode);
			};
		}
	}

	//	-------------------------------------------------------
	/// <summary>生成</summary>
	//	-------------------------------------------------------
	public void Init(GachaDetailInfo info)
	{
		// Also called again after the free draw is used up or done, which reruns the whole setup
		// so the buttons switch to the paid sets.
		StartCoroutine(InitTask(info));
	}

	private IEnumerator InitTask(GachaDetailInfo info)
	{
		// 引き継ぐ情報
		m_GachaDetailInfo = info;
		m_GachaCategory = (GachaWindowManager.GachaCategory)info.category_no;

		// Clicks stay blocked until setup finishes at the end of this coroutine.
		AcShopManager.Inst.SetClickOnOff(false);

		GachaImage img = AcShopManager.Inst.GetGachaImgByIconID(info.gacha_icon_id2);
		if (img != null)
		{
			AcShopTopWindow _gashaTopWindow = AcShopManager.Inst._AcShopTopWindow;
			// If the top window already has this banner queued, ImgSetAction is subscribed to it;
			// otherwise a new entry is queued, with the cached revision or -1 when nothing is
			// cached.
			AcShopImgClass img_class = _gashaTopWindow.GetImgByQueue(img.icon_path, img.path + "_img" + AcShopImgClass.ImgType.Banner.ToString());
			if (img_class != null)
			{
				img_class.action_event += ImgSetAction;
			}
			else
			{
				GachaImage c_img = AcShopManager.Inst.GetCacheGachaImgByIconID(img.id);
				int rev = (c_img != null) ? c_img.icon_rev : -1;
				img_class = new AcShopImgClass(null, img.path, (img.path + "_img" + AcShopImgClass.ImgType.Banner.ToString()), AcShopImgClass.ImgType.Banner, 0, false, img.icon_rev, rev, ImgSetAction);
				_gashaTopWindow.AddTexImgInfo(img_class);
			}
		}

		// 景品一覧のページ数
		if (info.gacha_prize_count > 0)
		{
			// Pages are counted only when there are prizes; for example, 450 prizes gives
			// ceil(450/200) = 3 pages, 199 or exactly 200 gives 1, and 0 keeps the default of 1.
			if (info.gacha_prize_count < PRIZE_COUNT_PAGE_MAX)
			{
				m_PrizePageMax = 1;
			}
			else
			{
				m_PrizePageMax = Mathf.CeilToInt((float)info.gacha_prize_count / PRIZE_COUNT_PAGE_MAX);
			}
		}
		if (info.gacha_prize.Count > 0)
		{
			// Integer division gives the next page to request: 200 loaded prizes gives page 2,
			// while 150 gives page 1, so a partly loaded first page is requested again.
			m_PrizeLoadedPage = info.gacha_prize.Count / PRIZE_COUNT_PAGE_MAX + 1;
			// Marks the list complete when the preloaded entries already cover the full prize
			// count.
			if (info.gacha_prize.Count >= info.gacha_prize_count)
			{
				m_IsPrizeLoaded = true;
			}
		}

		// プレビューの有無とバナーの表示
		if (m_GachaCategory == GachaWindowManager.GachaCategory.Free
			|| m_GachaCategory == GachaWindowManager.GachaCategory.BeginnerEquip
			|| m_GachaCategory == GachaWindowManager.GachaCategory.BeginnerPet
			|| m_GachaCategory == GachaWindowManager.GachaCategory.BeginnerItem)
		{
			// Free and beginner categories except beginner avatar get no preview; the prize banner
			// is centred and the other two banners are hidden.
			m_IsPrevieEnable = false;
			m_BannerButtons[0].transform.SetLocalPosX(0f);
			m_BannerButtons[1].gameObject.SetActive(false);
			m_BannerButtons[2].gameObject.SetActive(false);
		}
		else if (m_GachaCategory == GachaWindowManager.GachaCategory.Equip
			|| m_GachaCategory == GachaWindowManager.GachaCategory.Item
			|| m_GachaCategory == GachaWindowManager.GachaCategory.Furniture
			|| m_GachaCategory == GachaWindowManager.GachaCategory.Pet
			|| m_GachaCategory == GachaWindowManager.GachaCategory.Voice
			|| m_GachaCategory == GachaWindowManager.GachaCategory.Emotion)
		{
			// These categories keep the prize and top banners but get no preview.
			m_IsPrevieEnable = false;
			m_BannerButtons[2].gameObject.SetActive(false);
		}
		else
		{
			// Any other category, avatar included, can reach all three views.
			m_IsPrevieEnable = true;
		}

		yield return null;

		// プレビュー背景の読み込み
		yield return AssetBundleManager.LoadResourceStart(
				(error, loadedObject) =>
				{
					// The background is added only when the atlas loaded; if it fails, the preview
					// is shown without it.
					if (string.IsNullOrEmpty(error) && loadedObject != null)
					{
						UIAtlas atlas = ((GameObject)loadedObject).GetComponent<UIAtlas>();
						UISprite sprite = UIUtil.CreateUISprite(atlas, "preview_bg", m_AcShopPreviewWindow.gameObject, "PreviewBg");
						sprite.transform.localPosition = new Vector3(0, 15, 0);
						sprite.transform.localScale = new Vector3(860, 500, 1);
						sprite.depth = 3;
						sprite.enabled = true;
					}
				}, "AcShopPreviewBg");

		m_AcShopPreviewWindow.Init(
				info,
				this);

		CommonUtilBase.CreateConnectDialog();
		// The sale status is fetched while a connect dialog is shown. The callback ignores a
		// failed request or a status for a different gacha, then writes availability and prices
		// into the matching set in place, so SetButtonState below works from current values.
		yield return GachaWindowManager.GetGachaSaleStatus(
				(status, is_success) =>
				{
					if (!is_success || m_GachaDetailInfo == null || m_GachaDetailInfo.gacha_id != status.gacha_id)
					{
						return;
					}

					// 抽選ボタンでの最新情報に更新
					for (int i = 0; i < m_GachaDetailInfo.gacha_set.Length; i++)
					{
						if (m_GachaDetailInfo.gacha_set[i].set_id != status.set_id)
						{
							continue;
						}
						m_GachaDetailInfo.gacha_set[i].is_coin_available = status.is_coin_available;
						m_GachaDetailInfo.gacha_set[i].is_purchase_available = status.is_purchase_available;
						m_GachaDetailInfo.gacha_set[i].is_ticket_available = status.is_ticket_available;
						m_GachaDetailInfo.gacha_set[i].price = status.price;
						m_GachaDetailInfo.gacha_set[i].price_gacha_point = status.price_gacha_point;
					}

					// A free remaining count of zero or less marks today's free draw as used,
					// which both SetButtonState and GachaPurchaseTask check.
					AcShopManager.Inst.IsTarnedFreeGacha = status.free_remaining <= 0;
				}, m_GachaDetailInfo.gacha_status_path, m_GachaDetailInfo.gacha_id, this);
		CommonUtilBase.DeleteConnectDialog();

		// 一覧表示設定
		m_AcShopLineupWindow.TitleText = info.name + StringTable.GetStringTable(StringTable.TableData.AcShopList1);
		// The flags tell the lineup whether this is a pet (including beginner pet), voice or
		// emotion gacha.
		m_AcShopLineupWindow.Init(
				info,
				this,
				m_GachaCategory == GachaWindowManager.GachaCategory.Pet || m_GachaCategory == GachaWindowManager.GachaCategory.BeginnerPet,
				m_GachaCategory == GachaWindowManager.GachaCategory.Voice,
				m_GachaCategory == GachaWindowManager.GachaCategory.Emotion);

		// Non-box gachas always show the draw buttons; for a box gacha the lineup's box update
		// decides.
		bool isButtonDisp = true;
		if (info.box_flg)
		{
			yield return StartCoroutine(m_AcShopLineupWindow.BoxGachaInfoUpdate(
						(disp) => { isButtonDisp = disp; }));
		}

		// フォーカス設定
		SetFocus();
		// SetFocus has to run first because it creates m_FocusCom.
		UIFocusManager.RequestFocus(m_FocusCom);

		TarnButtonActive(isButtonDisp);
		if (isButtonDisp)
		{
			SetButtonState();
		}

		// 表示
		m_TopModeObj.SetActive(false);
		m_PreviewModeObj.SetActive(false);
		// Mode is forced to Prize and then offset by 0, so SetMode's close and open steps show the
		// prize view; the top and preview objects are hidden just above because SetMode only
		// closes the current mode's object.
		m_WindowMode = WindowMode.Prize;
		SetMode(0);

		AcShopManager.Inst.SetClickOnOff(true);
	}

	/// <summary>ガチャの状態に応じてボタンの状態を設定</summary>
	private void SetButtonState()
	{
		// With no sets, the buttons keep whatever state they had.
		if (m_GachaDetailInfo.gacha_set.Length <= 0)
		{
			return;
		}

		// 無料抽選が残っていれば無料枠を優先表示
		if (m_GachaCategory == GachaWindowManager.GachaCategory.Free && !AcShopManager.Inst.IsTarnedFreeGacha)
		{
			// While the free draw is unused, only button 0 shows, and it is tied to the last set
			// in the list.
			m_TarnButtons[0]._GachaTarnType = AcShopGachaTarnButton.GachaTarnType.Free;

			m_TarnButtons[0].gameObject.SetActive(true);
			m_TarnButtons[1].gameObject.SetActive(false);
			m_TarnButtons[2].gameObject.SetActive(false);
			m_TarnButtons[0].SetGachaSet(m_GachaDetailInfo.gacha_set[m_GachaDetailInfo.gacha_set.Length - 1]);
			return;
		}

		// With two or more sets, button 1 pays coins for set 0 and is always shown, while buttons
		// 0 (coins) and 2 (tickets) use set 1 and show only if that set allows it; sets past index
		// 1 are not shown.
		if (m_GachaDetailInfo.gacha_set.Length > 1)
		{
			bool isFCoin = m_GachaDetailInfo.gacha_set[1].is_coin_available;
			bool isFTkt = m_GachaDetailInfo.gacha_set[1].is_ticket_available;

			m_TarnButtons[1]._GachaTarnType = AcShopGachaTarnButton.GachaTarnType.Normal;
			m_TarnButtons[1].SetGachaSet(m_GachaDetailInfo.gacha_set[0]);
			m_TarnButtons[1].gameObject.SetActive(true);

			m_TarnButtons[0]._GachaTarnType = AcShopGachaTarnButton.GachaTarnType.Normal;
			m_TarnButtons[0].SetGachaSet(m_GachaDetailInfo.gacha_set[1]);
			m_TarnButtons[0].gameObject.SetActive(isFCoin);

			m_TarnButtons[2]._GachaTarnType = AcShopGachaTarnButton.GachaTarnType.Ticket;
			m_TarnButtons[2].SetGachaSet(m_GachaDetailInfo.gacha_set[1]);
			m_TarnButtons[2].gameObject.SetActive(isFTkt);
		}
		else
		{
			// With a single set, button 0 is hidden; button 1 takes coins if allowed and button 2
			// then offers tickets, otherwise button 1 takes tickets.
			bool isCoin = m_GachaDetailInfo.gacha_set[0].is_coin_available;
			bool isTkt = m_GachaDetailInfo.gacha_set[0].is_ticket_available;

			m_TarnButtons[0].gameObject.SetActive(false);

			if (isCoin)
			{
				m_TarnButtons[1]._GachaTarnType = AcShopGachaTarnButton.GachaTarnType.Normal;
				m_TarnButtons[1].SetGachaSet(m_GachaDetailInfo.gacha_set[0]);
				m_TarnButtons[1].gameObject.SetActive(true);

				m_TarnButtons[2]._GachaTarnType = AcShopGachaTarnButton.GachaTarnType.Ticket;
				m_TarnButtons[2].SetGachaSet(m_GachaDetailInfo.gacha_set[0]);
				m_TarnButtons[2].gameObject.SetActive(isTkt);
			}
			else
			{
				m_TarnButtons[1]._GachaTarnType = AcShopGachaTarnButton.GachaTarnType.Ticket;
				m_TarnButtons[1].SetGachaSet(m_GachaDetailInfo.gacha_set[0]);
				m_TarnButtons[1].gameObject.SetActive(isTkt);

				m_TarnButtons[2].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>取得した商品画像を設定</summary>
	private void ImgSetAction(AcShopImgClass img_class)
	{
		// Unity's overloaded null check on this skips the update when the window was destroyed
		// before the image arrived. The rotation tween is stopped and reset before the loaded
		// sprite is applied.
		if (img_class != null && this != null)
		{
			m_ImgTweenRota.enabled = false;
			m_TopImage.transform.localRotation = Quaternion.identity;
			m_TopImage.transform.SetLocalPosZ(-1F);

			m_TopImage.atlas = img_class.atlas;
			m_TopImage.spriteName = img_class.path;
			m_TopImage.transform.localScale = new Vector3(860, 500, 1);
		}
	}

	/// <summary>モードの変更</summary>
	private void SetMode(int value)
	{
		// The value is an offset from the current mode. For example, Top + 1 with preview disabled
		// gives 2, which is clamped back to 1, and any negative result becomes Prize.
		int mode = (int)m_WindowMode + value;

		// 範囲内に収める
		if (mode < 0)
		{
			mode = 0;
		}
		else if (m_IsPrevieEnable)
		{
			if (mode > 2)
			{
				mode = 2;
			}
		}
		else if (mode >= 2)
		{
			mode = 1;
		}

		// 現在のモードを閉じる
		switch (m_WindowMode)
		{
			case WindowMode.Prize:
				m_PrizeModeObj.SetActive(false);
				break;
			case WindowMode.Top:
				m_TopModeObj.SetActive(false);
				break;
			case WindowMode.Preview:
				m_PreviewModeObj.SetActive(false);
				break;
		}

		m_WindowMode = (WindowMode)mode;

		// 新しいモードを開く
		switch (m_WindowMode)
		{
			case WindowMode.Prize:
				m_PrizeModeObj.SetActive(true);
				m_PreviewModeObj.SetActive(false);
				m_BannerButtons[1].ChangeColor(false);
				m_BannerButtons[0].ChangeColor(true);
				m_BannerButtons[2].ChangeColor(false);
				m_LeftArrowButton.SetActive(false);
				// The right arrow is hidden in the prize view only for the beginner avatar
				// category.
				m_RightArrowButton.SetActive(m_GachaCategory != GachaWindowManager.GachaCategory.BeginnerAvatar);
				m_AcShopLineupWindow.InfoUpdate();
				break;
			case WindowMode.Top:
				m_TopModeObj.SetActive(true);
				m_BannerButtons[1].ChangeColor(true);
				m_BannerButtons[0].ChangeColor(false);
				m_BannerButtons[2].ChangeColor(false);
				m_LeftArrowButton.SetActive(true);
				// The right arrow leads to Preview, so it shows only when preview is enabled.
				m_RightArrowButton.SetActive(m_IsPrevieEnable);
				break;
			case WindowMode.Preview:
				m_PreviewModeObj.SetActive(true);
				m_BannerButtons[1].ChangeColor(false);
				m_BannerButtons[0].ChangeColor(false);
				m_BannerButtons[2].ChangeColor(true);
				m_LeftArrowButton.SetActive(true);
				m_RightArrowButton.SetActive(false);
				// Only the avatar category refreshes the preview contents when the preview opens.
				if (m_GachaCategory == GachaWindowManager.GachaCategory.Avatar)
				{
					StartCoroutine(m_AcShopPreviewWindow.InfoUpdate());
				}
				break;
		}
	}

	// ------------------------------------------------------------------------
	// 購入
	// ------------------------------------------------------------------------
	private IEnumerator GachaPurchaseTask(GachaSet set, bool isTicket)
	{
		// Only a coin shortage offers a jump to the coin purchase page.
		bool isMoveGemPage = false;
		bool isFree = false;

		string purchaseType = string.Empty;
		string message = null;

		// 連打回避
		AcShopManager.Inst.SetClickOnOff(false);

		// The free path is chosen from the manager's flag, not from the button type, so any draw
		// counts as free while the free draw is unused.
		if (m_GachaCategory == GachaWindowManager.GachaCategory.Free && !AcShopManager.Inst.IsTarnedFreeGacha)
		{
			// 無料抽選
			isFree = true;
			isMoveGemPage = false;
			purchaseType = "free";
		}
		else if (isTicket)
		{
			isMoveGemPage = false;
			purchaseType = "ticket";
			// Ticket and coin shortages both compare the balance against the same set.price.
			if (AcShopManager.Inst.NumTicket < set.price)
			{
				message = StringTable.GetStringTable(StringTable.TableData.AcShopTicket2);
			}
		}
		else
		{
			isMoveGemPage = true;
			purchaseType = "coin";
			if (AcShopManager.Inst.NumGem < set.price)
			{
				message = StringTable.GetStringTable(StringTable.TableData.AcShopCoin4);
			}
		}

		// 不足している場合
		if (message != null)
		{
			// The 3D models are hidden while a dialog is up and shown again in its callback.
			m_AcShopPreviewWindow.ModelDisp = false;
			m_AcShopLineupWindow.ModelDisp = false;

			// 課金出来ない環境でのチェック
			if (NON_BUY_BANLV <= NetManager.inst.banLv)
			{
				OkWindowExec.Create(
						(res) =>
						{
							m_AcShopPreviewWindow.ModelDisp = true;
							m_AcShopLineupWindow.ModelDisp = true;
							AcShopManager.Inst.SetClickOnOff(true);
						},
						StringTable.GetStringTable(StringTable.TableData.AcShopCoin2),
						StringTable.GetStringTable(StringTable.TableData.AcShopError),
						true, false);
			}
			else
			{
				OkWindowExec.Create(
						(o_res) =>
						{
							m_AcShopPreviewWindow.ModelDisp = true;
							m_AcShopLineupWindow.ModelDisp = true;
							AcShopManager.Inst.SetClickOnOff(true);

							if (isMoveGemPage)
							{
								// Started on GameSystem so the purchase page coroutine does not
								// depend on this window staying active.
								GameSystem.inst.StartCoroutine(AcShopManager.Inst._AcShopTopWindow.ClickACBuyButton());
							}
						},
						StringTable.GetStringTable(StringTable.TableData.AcShopCoin2),
						message,
						true, false);
			}
			yield break;
		}

		// ガチャ購入処理開始
		CommonUtilBase.CreateConnectDialog();
		// The result arrives through the callback, which closes the connect dialog and hands the
		// result to PurchaseResultExec.
		yield return GachaWindowManager.PurchaseExec((info) =>
		{
			CommonUtilBase.DeleteConnectDialog();
			StartCoroutine(PurchaseResultExec(info, isFree));
		}, m_GachaDetailInfo.gacha_id, set, purchaseType, this);
	}

	private IEnumerator PurchaseResultExec(GachaPurchaseInfo info, bool isFree)
	{
		// An empty message means the purchase succeeded; any other result sets the text shown in
		// the error dialog.
		string message = string.Empty;

		var purchase_result = info.GetPurchaseResult();
		switch (purchase_result) {
		case GachaPurchaseInfo.PurchaseResult.PurchaseOk:
			break;
		case GachaPurchaseInfo.PurchaseResult.PointShortage:
			message = StringTable.GetStringTable(StringTable.TableData.AcShopCoin4);
			break;
		case GachaPurchaseInfo.PurchaseResult.FreeGachaNot:
			if (isFree)
			{
				// 無料枠は使用済み
				AcShopManager.Inst.IsTarnedFreeGacha = true;
				message = StringTable.GetStringTable(StringTable.TableData.AcShopFreeGacha2);
				Init(m_GachaDetailInfo);
			}
			else
			{
				message = StringTable.GetStringTable(StringTable.TableData.AcShopError);
			}
			break;
		case GachaPurchaseInfo.PurchaseResult.PurchaseLimitOver:
			message = StringTable.GetStringTable(StringTable.TableData.AcShopLimitMax);
			break;
		case GachaPurchaseInfo.PurchaseResult.IpAddressBlocked:
			message = StringTable.GetStringTable(StringTable.TableData.AcShopConBan);
			break;
		default:
			message = StringTable.GetStringTable(StringTable.TableData.AcShopError);
			break;
		}

		// On any error, clicks and models come back when the dialog closes, and the rest of the
		// result handling is skipped.
		if (message != string.Empty)
		{
			ACShopOKWindow.Create(
				() =>
				{
					m_AcShopPreviewWindow.ModelDisp = true;
					m_AcShopLineupWindow.ModelDisp = true;
					AcShopManager.Inst.SetClickOnOff(true);
				},
				StringTable.GetStringTable(StringTable.TableData.AcShopCoin2), message);
			yield break;
		}

		// コイン情報を更新
		CommonUtilBase.CreateConnectDialog();
		// Refreshes the coin and ticket balances shown on the top window after a successful draw.
		yield return AcShopManager.Inst._AcShopTopWindow.UpdateCoinInfo();
		CommonUtilBase.DeleteConnectDialog();

		PlayerInfo? playerInfo = null;
		PlayerInfo[] playerInfos = AcShopManager.Inst.AccountPlayerInfos;
		// A player is passed to the result window only when the preview's selected index is inside
		// the account list; otherwise null is passed.
		if (playerInfos != null && playerInfos.Length > 0 && playerInfos.Length > PreviewSelectPlayerInfoIdx)
		{
			playerInfo = playerInfos[PreviewSelectPlayerInfoIdx];
		}

		m_AcShopLineupWindow.ModelDisp = false;
		m_AcShopPreviewWindow.ModelDisp = false;

		// ガチャ結果表示
		m_GachaResultWindowObj = GachaResultWindow.Create(
			(res) =>
			{
				// After a free draw, Init rebuilds the window so the free button gives way to the
				// paid ones.
				if (isFree)
				{
					//抽選、Init
					Init(m_GachaDetailInfo);
				}

				m_AcShopLineupWindow.ModelDisp = true;
				m_AcShopPreviewWindow.ModelDisp = true;
				AcShopManager.Inst.SetClickOnOff(true);

			},
			info,
			GameConstants.UI_ROOT_PATH, playerInfo, SelectSexNo).gameObject;

		if (m_GachaDetailInfo.box_flg)
		{
			// ボックスガチャ
			yield return m_AcShopLineupWindow.BoxGachaInfoUpdate(
				(disp) =>
				{
					// Box updates after a draw can only hide the buttons; they are never shown
					// again here.
					if (!disp)
					{ 
						TarnButtonActive(disp); 
					}
				});
		}

		// 抽選結果の追加ステータスを取得する
		if (!AvabelSetting.Instance.GetDataOnPlatform().IgnoreGachaAddStatus)
		{
			yield return GachaProductAddStatusGetTask(info);
		}
	}


	private IEnumerator GachaProductAddStatusGetTask(GachaPurchaseInfo info)
	{
		// Checked again here so that the method returns at once whenever the platform ignores add
		// status, whoever calls it.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreGachaAddStatus)
		{
			yield break;
		}

		// Requests run one prize at a time, with a 0.2 second pause between them and none after
		// the last.
		for (int i = 0; i < info.gacha_prize.Length; i++)
		{
			GachaProductObtain obtain = info.gacha_prize[i];
			yield return GachaWindowManager.GachaProductAddStatusGetTask(
				(isReceivedAddStatus, addStatusInfos) =>
				{
					if (isReceivedAddStatus)
					{
						// The received add status is stored on the prize entry in place.
						info.gacha_prize[i].addStatusInfos = addStatusInfos;
						info.gacha_prize[i].isReceivedAddStatus = true;
					}
				}, obtain);

			// 連続取得の間隔を空ける
			if (i + 1 < info.gacha_prize.Length)
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	/// <summary>OnClickを感知した際のリアクション</summary>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// While the click flag is off, clicks are dropped; this is how repeated taps are blocked
		// while a task runs.
		if (!AcShopManager.Inst.IsClick)
		{
			yield break;
		}

		AcShopManager.Inst.SetClickOnOff(false);
		string comName = component.name;
		AcShopGachaTarnButton tarn = component.GetComponent<AcShopGachaTarnButton>();

		switch (comName)
		{
			// The left and right arrow objects are matched by name.
			case "Tab_L":
				SetMode(-1);
				AcShopManager.Inst.SetClickOnOff(true);
				break;
			case "Tab_R":
				SetMode(1);
				AcShopManager.Inst.SetClickOnOff(true);
				break;
			default:
				// Any other clicked child that is not a draw button just re-enables clicks.
				if (tarn == null)
				{
					AcShopManager.Inst.SetClickOnOff(true);
					break;
				}

				AcShopGachaTarnButton.GachaTarnType tarnType = tarn._GachaTarnType;
				bool isTick = tarnType == AcShopGachaTarnButton.GachaTarnType.Ticket;
				GachaSet set = tarn._GachaSet;
				bool result = false;

				// 無料抽選でなければ確認する
				if (tarnType != AcShopGachaTarnButton.GachaTarnType.Free)
				{
					string unit = string.Empty;
					if (tarnType == AcShopGachaTarnButton.GachaTarnType.Normal)
					{
						unit = StringTable.GetStringTable(StringTable.TableData.AcShopCoinUnit);
					}
					else if (tarnType == AcShopGachaTarnButton.GachaTarnType.Ticket)
					{
						unit = StringTable.GetStringTable(StringTable.TableData.AcShopTicketUnit);
					}

					// The coroutine checks this flag every frame until the yes/no callback clears
					// it.
					bool dialogWait = true;
					m_AcShopLineupWindow.ModelDisp = false;
					m_AcShopPreviewWindow.ModelDisp = false;

					YesNoExec item = YesNoExec.Create((_result) =>
						{
							result = _result;
							dialogWait = false;
						},
						string.Empty,
						string.Empty);

					// メッセージ差し替え
					item.SetLabel(StringTable.GetStringTable(StringTable.TableData.AcShopGachaConfirm), m_GachaDetailInfo.name + "\n"
						+ string.Format(StringTable.GetStringTable(StringTable.TableData.AcShopGachaConfirmFormat), StringTable.GetStringTable(StringTable.TableData.AcShopGachaConfirmPrefix), tarn._GachaSet.price, unit, tarn._GachaSet.stack, StringTable.GetStringTable(StringTable.TableData.AcShopGachaConfirmSuffix)),
						StringTable.GetStringTable(StringTable.TableData.DefaultBack),
						StringTable.GetStringTable(StringTable.TableData.DefaultYes));

					// はいいいえが帰ってくるまで待つ
					while (dialogWait)
					{
						yield return null;
					}
				}
				else
				{
					// A free draw skips the confirmation.
					result = true;
				}

				// 「はい」以外なら
				if (!result)
				{
					m_AcShopLineupWindow.ModelDisp = true;
					m_AcShopPreviewWindow.ModelDisp = true;
					AcShopManager.Inst.SetClickOnOff(true);
					yield break;
				}

				// ガチャ購入処理開始
				yield return GachaPurchaseTask(set, isTick);
				break;
		}
	}

	/// <summary>
	/// ガチャの一覧情報を入手 非同期処理ver
	/// </summary>
	/// <returns>取得処理のコルーチン</returns>
	public Coroutine GetGachaPrize(System.Action<bool, GachaDetailInfo> dst, bool isAllLoad)
	{
		return StartCoroutine(GetGachaPrizeTask(dst, isAllLoad));
	}

	/// <summary>
	/// ガチャの一覧情報を入手
	/// </summary>
	private IEnumerator GetGachaPrizeTask(System.Action<bool, GachaDetailInfo> dst, bool isAllLoad)
	{
		// 読み込み中
		if (m_IsPrizeLoading)
		{
			dst(false, null);
			yield break;
		}

		m_IsPrizeLoading = true;
		bool isFaild = false;
		// Requests page m_PrizeLoadedPage. A full load replaces the list and a partial load
		// appends to it. A null result counts as failure, while a false flag or a null list
		// changes nothing but still reports success.
		yield return GachaWindowManager.GetGachaPrizeList(
						(info, res) =>
						{
							if (info == null)
							{
								isFaild = true;
								return;
							}

							if (!res || m_GachaDetailInfo.gacha_prize == null)
							{
								return;
							}

							if (isAllLoad)
							{
								m_GachaDetailInfo.gacha_prize.Clear();
								m_GachaDetailInfo.gacha_prize.AddRange(info);
							}
							else
							{
								m_GachaDetailInfo.gacha_prize.AddRange(info);
							}
						}, m_GachaDetailInfo.gacha_id, m_PrizeLoadedPage, isAllLoad, this);
		m_IsPrizeLoading = false;

		// The page counter moves forward even when the request failed.
		++m_PrizeLoadedPage;

		if (isFaild)
		{
			dst(false, null);
		}
		else
		{
			dst(true, m_GachaDetailInfo);
			m_AcShopLineupWindow.GachaDetailInfo = m_GachaDetailInfo;
			m_AcShopPreviewWindow.GachaDetailInfo = m_GachaDetailInfo;

			// Marks the list complete after a full load or after the last page; for example, with
			// 3 pages the counter reaches 4 after page 3.
			if (isAllLoad || m_PrizeLoadedPage > m_PrizePageMax)
			{
				m_IsPrizeLoaded = true;
			}
		}
	}

	/// <summary>フォーカス設定</summary>
	private void SetFocus()
	{
		// The focus component is built from the object list; the cancel key moves the selection to
		// the back button instead of closing.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.BUTTON, gameObject);

		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(AcShopManager.Inst._AcShopTopWindow.BackButtonObj, false);
		};
	}

	//フォーカス対象のオブジェクトを返す
	private List<GameObject> GetFocusObjList()
	{
		// The order of the list sets the focus candidates; objects are added whether or not they
		// are active.
		List<GameObject> ret = new List<GameObject>();
		//戻るボタン
		ret.Add(AcShopManager.Inst._AcShopTopWindow.BackButtonObj);

		AcShopGachaTarnButton[] TarnBots = m_TarnButtons;
		for (int i = 0; i < TarnBots.Length; i++)
		{
			var bot = TarnBots[i];
			ret.Add(bot.gameObject);
		}
		ret.AddRange(m_AcShopPreviewWindow.GetFocusObjList());

		// コインの「もっと買うボタン」
		ret.Add(AcShopManager.Inst._AcShopTopWindow.CoinBuyButtonObj);

		ret.Add(m_LeftArrowButton);
		ret.Add(m_RightArrowButton);
		ret.AddRange(m_AcShopLineupWindow.GetFocusObjList());

		return ret;
	}

	/// <summary>
	/// Shows or hides all three draw buttons together, as a box gacha does when its box update
	/// reports they should be hidden.
	/// </summary>
	public void TarnButtonActive(bool use)
	{
		m_TarnButtons[0].gameObject.SetActive(use);
		m_TarnButtons[1].gameObject.SetActive(use);
		m_TarnButtons[2].gameObject.SetActive(use);
	}
}

/*
 * Lets the player spend extra cost items to reduce a zeny cost, through a window this object
 * builds in Start. A caller gets an instance from Create, calls SetInfo before Start runs on a
 * later frame, and subscribes to GetAdditionalCostItemNum and OnClose. Awake reads the zeny each
 * item removes, Start builds the window and wires its buttons and count input, and each count
 * change recomputes the shown money and item totals. Confirm, cancel and the shop callback all end
 * in CloseTask, which raises OnClose and destroys both the window and this object.
 */
using System;
using UnityEngine;
using Reincarnation.UI;

namespace Reincarnation.Control
{
	/// <summary>
	/// 転生時に必要なアイテム選択処理
	/// </summary>
	public class ReincarnationCostItemSelectController : MonoBehaviour
	{
		/// <summary>
		/// ウィンドウ
		/// </summary>
		ReincarnationCostItemSelectWindow costItemSelectWindow;
		/// <summary>
		/// レベル帯情報
		/// </summary>
		ReincarnationLevelCostElement levelcostElement;
		/// <summary>
		/// 消費アイテム情報
		/// </summary>
		ItemElement costItemElement;
		/// <summary>
		/// 所持アイテム情報
		/// </summary>
		InventoryListResponsePacket.Bag bag;
		/// <summary>
		/// アイテム1個で減らせるゼニー
		/// </summary>
		int? reduceUnit;
		/// <summary>
		/// 使用アイテム数
		/// </summary>
		int useItemNum;

		/// <summary>
		/// 追加アイテム数を取得するイベント
		/// </summary>
		public event Action<int> GetAdditionalCostItemNum = (int num) => { };

		/// <summary>
		/// クローズ時のイベント
		/// </summary>
		public event Action<bool> OnClose = (bool result) => { };

		/// <summary>
		/// 作成処理
		/// </summary>
		public static ReincarnationCostItemSelectController Create()
		{ 
			var controllerObject = new GameObject("CostItemSelectController");
			return controllerObject.AddComponent<ReincarnationCostItemSelectController>();
		}

		private void Awake()
		{
			// AddComponent in Create runs Awake at once, so reduceUnit is ready before SetInfo and
			// Start; when the constant is absent the fixed fallback below is used.
			reduceUnit = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.REINCARNATION_REDUCE_UNIT);
			if (!reduceUnit.HasValue)
			{
				reduceUnit = 500000;
			}
		}

		/// <summary>
		/// 情報設定
		/// </summary>
		/// <param name="_levelCostEle">レベル帯情報</param>
		/// <param name="_costItemEle">消費アイテム情報</param>
		/// <param name="_useItemNum">使用アイテム数</param>
		public void SetInfo(ReincarnationLevelCostElement _levelCostEle, ItemElement _costItemEle, InventoryListResponsePacket.Bag _bag,int _useItemNum)
		{
			levelcostElement = _levelCostEle;
			costItemElement = _costItemEle;
			bag = _bag;
			useItemNum = _useItemNum;
		}

		void Start()
		{
			SetupCostItemSelectWindow();
		}

		/// <summary>
		/// 消費アイテムを選択するウィンドウセットアップ
		/// </summary>
		void SetupCostItemSelectWindow()
		{
			// Creation and handler wiring happen only when no window exists yet; the count limits
			// below are applied on every call.
			if (costItemSelectWindow == null)
			{
				// ウィンドウ生成
				costItemSelectWindow = ReincarnationCostItemSelectWindow.Create();

				// 各種ボタンイベント登録
				costItemSelectWindow.OnEnterButtonClick += () =>
				{
					// Handlers run in subscription order, so the chosen count is reported before
					// the next handler raises OnClose.
					GetAdditionalCostItemNum(useItemNum);
				};
				// Confirm closes with false, the same as cancel; only the shop callback passes
				// true.
				costItemSelectWindow.OnEnterButtonClick += () => { CloseTask(false); };

				// キャンセルボタン
				costItemSelectWindow.OnCancelButtonClick += () => { CloseTask(false); };

				// ショップ起動
				costItemSelectWindow.OnShopButtonClick += () => { OpenAcShop(); }; 
				costItemSelectWindow.CountInputCtrl.CountChangeFunc = OnChangeCostItemNum;

				// ウィンドウ設定セットアップ
				costItemSelectWindow.TitleLabel = StringTable.GetStringTable(StringTable.TableData.REINCARNATION_COST_ITEM_WINDOW_TITLE);
				costItemSelectWindow.EnterButtonLabel = StringTable.GetStringTable(StringTable.TableData.OK_TEXT);
				costItemSelectWindow.CancelButtonLabel = StringTable.GetStringTable(StringTable.TableData.CANCEL);
				costItemSelectWindow.ShopButtonLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.REINCARNATION_COST_ITEM_SHOP_BUTTON_LABEL), costItemElement.jpName);

				costItemSelectWindow.TitleNeedCostItemLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.REINCARNATION_COST_ITEM_NEED_COST_ITEM_LABEL), costItemElement.jpName);
				costItemSelectWindow.TitleNeedMoneyLabel = StringTable.GetStringTable(StringTable.TableData.REINCARNATION_COST_ITEM_NEED_COST_MONEY_LABEL);
				costItemSelectWindow.TitleCountInputLabel = StringTable.GetStringTable(StringTable.TableData.REINCARNATION_COST_ITEM_COUNT_INPUT_LABEL);

				costItemSelectWindow.CostItemBar.ParamLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.REINCARNATION_COST_ITEM_RESET_UNIT_LABEL), costItemElement.jpName, reduceUnit.Value);

				costItemSelectWindow.CostItemBar.SetItemInfo(costItemElement);

				// An item number of 0 leaves the item info from costItemElement in place;
				// otherwise the bag entry replaces it.
				if (bag.itemNo != 0)
				{
					costItemSelectWindow.CostItemBar.SetItemInfo(bag);
				}
			}

			// スライダーカウント情報設定
			var maxCnt = bag.itemCount - levelcostElement.cost_item_num;
			costItemSelectWindow.CountInputCtrl.MinCnt = 0;
			// The limit is the smaller of the spare items and the count that covers the full cost,
			// never below 0. Example: cost_money 1,200,000 with reduceUnit 500,000 gives ceil(2.4)
			// = 3, and itemCount 5 minus cost_item_num 1 gives 4, so MaxCnt is 3.
			costItemSelectWindow.CountInputCtrl.MaxCnt = Mathf.Max(Mathf.Min(maxCnt, (int)Math.Ceiling((double)levelcostElement.cost_money / reduceUnit.Value)), 0);
			costItemSelectWindow.CountInputCtrl.NowCnt = useItemNum;

			UpdateUseCostItemNum(useItemNum);
		}

		/// <summary>
		/// 消費するアイテム数変更
		/// </summary>
		/// <param name="num"></param>
		void OnChangeCostItemNum(int num)
		{
			UpdateUseCostItemNum(num);
		}

		/// <summary>
		/// Remaining zeny is clamped at 0, so 3 items at 500,000 against 1,200,000 shows 0; the
		/// item label shows the base cost_item_num plus the chosen extra.
		/// </summary>
		void UpdateUseCostItemNum(int num)
		{
			// 必要ゼニー
			var needMoney = Mathf.Max(levelcostElement.cost_money - (reduceUnit.Value * num),0);
			// The stored count is what the confirm handler reports.
			useItemNum = num;
			costItemSelectWindow.NeedMoneyLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.ONE_MONEY_TEXT), needMoney);
			costItemSelectWindow.NeedCostItemLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.REINCARNATION_COST_ITEM_NEED_COST_ITEM_NUM_LABEL),levelcostElement.cost_item_num + num);
		}

		/// <summary>
		/// ACショップを起動する
		/// </summary>
		void OpenAcShop()
		{
			// The window is only hidden here, so it still exists when the shop callback reaches
			// CloseTask and destroys it.
			AcShopManager.Create(
				res =>
				{
					CloseTask(true);
				}, 
				AcShopTopWindow.AcShopCategory.RECOMMEND_ID,costItemElement.itemNo);
			if (costItemSelectWindow != null)
			{
				costItemSelectWindow.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// クローズ処理
		/// </summary>
		/// <param name="isFinish">終了するか</param>
		void CloseTask(bool isFinish)
		{
			// Listeners are told the outcome before the window and this object are destroyed.
			OnClose(isFinish);

			// ウィンドウ破棄
			if (costItemSelectWindow)
			{
				Destroy(costItemSelectWindow.gameObject);
				costItemSelectWindow = null;
			}
			Destroy(gameObject);
		}
	}
}

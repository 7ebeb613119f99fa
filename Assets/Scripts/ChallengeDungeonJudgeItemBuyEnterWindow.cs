/*
 * Shows the confirmation window for a bought judge item, then claims the item from mail and uses
 * it. Init fills the labels, icon and frame from the item data. A click on the button named
 * W_GrowGachaExchangeButton runs JudgeItemUseTask. That task finds a RankBattle mail carrying the
 * item, claims it, finds the item in the inventory and calls ChallengeItemExpertStart with the
 * item's unique number. Each ending path shows an OK window whose callback reports to m_Result and
 * destroys this window. Only the server result OK_16 is reported as OK.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ChallengeDungeonJudgeItemBuyEnterWindow : UiPanelControl
{
	#region field


	/// <summary>
	/// UI
	/// </summary>
	[SerializeField]
	UILabel m_TitleLabel;
	[SerializeField]
	UILabel m_EnterButtonLabel;
	[SerializeField]
	UILabel m_TextLabel;
	[SerializeField]
	UILabel m_BuyItemNameLabel;
	[SerializeField]
	UISprite m_BuyItemIconTexture;
	[SerializeField]
	UISprite m_BuyItemFrameTexture;

	/// <summary>
	/// Looked up from product_item_id in Init; its itemNo is what JudgeItemUseTask matches against
	/// mail and inventory entries.
	/// </summary>
	private ItemElement m_Element;
	private int m_ProductId;
	private int m_FloorNo;
	/// <summary>
	/// Each ending path of JudgeItemUseTask invokes this once, from the OK window's callback, just
	/// before destroying the window.
	/// </summary>
	public Action<GameConstants.WindowResult> m_Result;

	/// <summary>
	/// 処理中の多重実行を防ぐフラグ
	/// </summary>
	private bool isExecuting { get; set; }

	#endregion

	#region method

	/// <summary>
	/// Window生成
	/// </summary>
	public static ChallengeDungeonJudgeItemBuyEnterWindow Create(System.Action<GameConstants.WindowResult> res, int product_id, int product_item_id, int in_FloorNo)
	{
		ChallengeDungeonJudgeItemBuyEnterWindow gacha_window;
        GameObject go = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ChallengeJudgeItemBuyEnterWindow");
        gacha_window = go.GetComponent<ChallengeDungeonJudgeItemBuyEnterWindow>();
		gacha_window.Init(res, product_id, product_item_id, in_FloorNo);
		return gacha_window;
	}

	protected override void Awake()
	{
		base.Awake();

		// Focus setup uses only serialized references, so it can run before Init has supplied any
		// data.
		this.SetFocus();
	}


	/// <summary>
	/// 初期化
	/// </summary>
	private void Init(System.Action<GameConstants.WindowResult> res, int product_id, int product_item_id, int in_FloorNo)
	{
		//UIのText等をセット
		m_Result = res;

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ITEM_BUY_ENTER_TITLE);
		m_EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ICON_BUY);
		m_FloorNo = in_FloorNo;

		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_GACHA_INFO);

		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(product_item_id);
		// The label reads as the item's name, then " × ", then the table string formatted with the
		// count 1.
		m_BuyItemNameLabel.text = m_Element.jpName + " × " + string.Format(StringTable.GetStringTable(StringTable.TableData.ITEM_KIND_PLUS_JUDGE_ITEM), 1);
		AtlasResources.inst.SetItemSpriteAtlas(m_BuyItemIconTexture, m_Element.iconPath);
		// The frame takes the icon's atlas, because the frame sprite names chosen below are looked
		// up in that atlas.
		m_BuyItemFrameTexture.atlas = m_BuyItemIconTexture.atlas;

		// Item kind 7 gets the negative frame; every other kind gets the positive one.
		if(m_Element.itemKind == 7 )
        {
			// 負のアイテムだった場合の特別処理
			m_BuyItemFrameTexture.spriteName = CommonGachaItemAvailableDialog.NegativeItemFrameName;
		}
        else
		{
			m_BuyItemFrameTexture.spriteName = CommonGachaItemAvailableDialog.PositiveItemFrameName;
		}

		transform.localPosition = new Vector3(0,0,-5);
		m_ProductId = product_id;
	}

	/// <summary>
	/// アイテム引き換え
	/// </summary>
	/// <returns></returns>
	IEnumerator JudgeItemUseTask()
	{
		ServerApiResult api_result;
		// These are nullable so that "not found" can be told apart from a found entry that holds
		// default values.
		MailInfo? mail_info = null;
		InventoryListResponsePacket.Bag? item = null;

		// The connect dialog covers the whole server chain, and each exit path deletes it before
		// showing its message.
		CommonUtilBase.CreateConnectDialog();

		//メール一覧取得
		yield return CommonApi.MailLoadListStart((dst) =>
		{
			foreach (var mail in dst)
			{
				// The first mail with this item number and a count above zero wins, and any later
				// matches are ignored.
				if (mail.appended_item_no == this.m_Element.itemNo && mail.appended_item_count > 0)
				{
					// 購入したアイテムの付いたメールが見つかったら確定
					mail_info = mail;
					break;
				}
			}
		}, MailGroup.RankBattle);

		//メールが無ければ失敗
		if (mail_info == null)
		{
			CommonUtilBase.DeleteConnectDialog();

			OkWindowExec.Create(
				// Window　Callback
				(res) =>
				{
					m_Result(GameConstants.WindowResult.Failed);
					Destroy(gameObject);
				},
				// 商品ウィンドウのメッセージ
				StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_GACHA_ITEM_RECEIVE),
				// 商品確定ボタンのメッセージ
				StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_CONFIRM_MESSAGE),
				true,
				false);
			yield break;
		}

		/// ここからメール受け取りAPI
		yield return CommonApi.MailGainItemStart((res) =>
		{
			return;
		}, MailGroup.RankBattle, mail_info.Value.mail_no, 1);

		/// 受け取ったアイテムを所持品から探す
		yield return CommonApi.GetInventoryItemListStart((obj) =>
		{
			foreach (var bag in obj.inBag)
			{
				// The first bag entry with a matching item number is the one used.
				if (bag.itemNo == this.m_Element.itemNo)
				{
					item = bag;
					break;
				}
			}
		});

		if (item == null)
		{
			CommonUtilBase.DeleteConnectDialog();

			OkWindowExec.Create(
				// Window　Callback
				(res) =>
				{
					m_Result(GameConstants.WindowResult.Failed);
					Destroy(gameObject);
				},
				// 商品ウィンドウのメッセージ
				StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_GACHA_ITEM_RECEIVE),
				// 商品確定ボタンのメッセージ
				StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_CONFIRM_MESSAGE),
				true,
				false);
			yield break;
		}

		///　受け取ったアイテムを使う
		api_result = ServerApiResult.OK_1;

		yield return CommonApi.ChallengeItemExpertStart(
			(res) =>
			{
				api_result = res;
			},
			item.Value.itemUniqueNo);

		CommonUtilBase.DeleteConnectDialog();
		// The window is only hidden here; the result message's callback destroys it.
		gameObject.SetActive(false);

		// Only OK_16 counts as a successful use; any other result shows the receive-failure
		// message and reports Failed.
		if (api_result == ServerApiResult.OK_16)
		{
			//アイテム使用完了
			OkWindowExec.Create(
			// Window　Callback
			(res) =>
			{
				m_Result(GameConstants.WindowResult.OK);
				Destroy(gameObject);
			},
			// 商品ウィンドウのメッセージ
			StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_ALREADY_GET),
			// 商品確定ボタンのメッセージ
			StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_ALREADY_GET_CONFIRM_MESSAGE));
		}
		else
		{
			OkWindowExec.Create(
			// Window　Callback
			(res) =>
			{
				m_Result(GameConstants.WindowResult.Failed);
				Destroy(gameObject);
			},
			// 商品ウィンドウのメッセージ
			StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_GACHA_ITEM_RECEIVE),
			// 商品確定ボタンのメッセージ
			StringTable.GetStringTable(StringTable.TableData.CHALLENGE_JUDGE_ITEM_CONFIRM_MESSAGE));
		}
	}

	/// <summary>
	/// タッチ処理
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// タッチ処理
	/// </summary>
	/// <param name="component"></param>
	/// <returns></returns>
	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		if (this.isExecuting == true)
		{
			yield break;
		}
		this.isExecuting = true;

		string key = component.name;
		switch (key)
		{
			// Any other child click skips the task and clears the flag straight away.
			case "W_GrowGachaExchangeButton":
				yield return this.JudgeItemUseTask();
				break;

			default:
				break;
		}
		this.isExecuting = false;
	}

    public override void OnBackKey()
    {
        // Passes the label's grandparent, the same object SetFocus registers, so the use task runs
        // only if that object's name matches the case in OnClickTask.
        StartCoroutine(OnClickTask(m_EnterButtonLabel.transform.parent.parent.gameObject));
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
	{
		var focus_btn_list = new List<GameObject>();
		focus_btn_list.Add(m_EnterButtonLabel.transform.parent.parent.gameObject);

		// The list holds the single enter button, so vertical focus movement has only that one
		// target.
		var focus = UIFocusableComponent.CreateAndSetFocus(focus_btn_list.ToArray(), UIFocusableComponent.OperationMode.AllVertical, this.gameObject);
	}

	#endregion
}

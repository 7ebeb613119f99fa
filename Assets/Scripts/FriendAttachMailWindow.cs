/*
 * Shows a friend mail with an attached item and lets the player receive it, reply, delete, close,
 * protect the mail or report the sender. AttachCreate builds the window, and SetInfo looks the
 * attached item up and fills in its name, icon and frame. Clicks are routed by button object name
 * to coroutines. Receiving asks, based on total weight, whether the item goes to the inventory or
 * to storage, then calls the server and shows a result dialog. The looked-up item in m_Element is
 * shared by the display and the receive steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class FriendAttachMailWindow : FriendMailWindow
{

	/*-------------------------------
	 * U3Editor
       -------------------------------*/
	[SerializeField]
	private UILabel m_ReceiptButtonLabel;
	[SerializeField]
	private UILabel m_AttachTextLabel;
	[SerializeField]
	private UILabel m_AttachItemNameLabel;
	[SerializeField]
	private UISprite m_AttachItemTexture;
	[SerializeField]
	private UISprite m_AttachFrameTexture;
	[SerializeField]
	private UIGrid m_RankRoot;
	/*----------------------------- U3Editor */

	//添付フレームのスプライト名
	private const string FRAME_SPRITE_TICKET_ITEM = "";
	private const string FRAME_SPRITE_OTHER = "";

	//把握中のアイテムアイコン情報
	private ItemElement m_Element = null;
	protected ItemBarCommonParts CommonParts;

	/// <summary>
	/// Builds the prefab, takes its FriendAttachMailWindow component and fills it in, always in
	/// friend-mail mode.
	/// </summary>
	public static FriendAttachMailWindow AttachCreate(Action<MailMenuWindow.Result> res, MailInfo info,int protectingCount) {
		FriendAttachMailWindow script =
			CommonApiBase.CreateUi (GameConstants.PREFAB_PATH,GameConstants.PREFAB_PACH_NAME_FRIEND_ATTACH_MAIL).GetComponent<FriendAttachMailWindow>();

		script.SetInfo(res, info,MailMode.Friend,protectingCount);
		return script;
	}

	protected override void Awake () {
		base.Awake ();

		// Awake runs when the prefab is instantiated, so these fixed labels are set before
		// AttachCreate calls SetInfo.
		m_ReceiptButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)2544);
		m_AttachTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2543);

		//現在はアチーブメント獲得のランクを表示してないので、非表示
		CommonParts.GetRankIcon(m_RankRoot, null);
	}

	protected override void SetInfo (Action<MailMenuWindow.Result> res, MailInfo info, MailMode mode,int protectingCount) {
		base.SetInfo (res, info, mode,protectingCount);

		DeleteButtonOffMode();

		// AttachItemSet reads the mail through m_MailInfo, so it has to run after base.SetInfo has
		// received the mail.
		AttachItemSet();
	}

	/// <summary>
	/// 添付アイテムの情報をセットする
	/// </summary>
	void AttachItemSet() {
		// If the attached item number is not found, the method returns early and the name, icon
		// and frame stay as the prefab left them.
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_MailInfo.appended_item_no);

		//アイテム情報取得できなかったら何もしない
		if(m_Element == null) {
			return;
		}

		// For example, a mail whose attached count is 3 shows the item name followed by " × 3".
		m_AttachItemNameLabel.text = m_Element.jpName + " × " + m_MailInfo.appended_item_count;
		AtlasResources.inst.SetItemSpriteAtlas(m_AttachItemTexture ,m_Element.iconPath);

		//アイテムの種類別のフレームを設定
		m_AttachFrameTexture.atlas = m_AttachItemTexture.atlas;
		if(m_Element.itemKind == 6 || m_Element.itemKind == 7) {
			m_AttachFrameTexture.spriteName = FRAME_SPRITE_TICKET_ITEM;
		}
		else {
			m_AttachFrameTexture.spriteName = FRAME_SPRITE_OTHER;
		}

		//共通部分
		CommonParts.SetInfo(m_Element, false);

	}

	/// <summary>
	/// 受け取り処理の最初（持ち物に入れるか預かり所に送るかを確認する）
	/// </summary>
	IEnumerator ReceiptExec() {
		//添付アイテムの重さが上限未満なら持ち物へ、そうでなければ預かり所へ受け取るか聞く
		if(m_Element.weight * m_MailInfo.appended_item_count < PlayerController.inst.playerStatus.maxWeight) {
			// The total weight is item weight times count. For example, weight 3 with count 10
			// gives 30: against a maxWeight of 50 this branch offers the inventory. Against a
			// maxWeight of 30 it is not less, so the else branch offers storage.
			YesNoExec.Create(
				(bool res) => {
					// The click flag is cleared whether the player answers yes or no. Only a yes
					// answer starts the receive.
					m_isClickUpdate = false;
					if(res) {
						StartCoroutine(ReceiptTask(false));
					}
				},StringTable.GetStringTable((StringTable.TableData)2545),StringTable.GetStringTable((StringTable.TableData)2546)
				);
		}
		else {
			YesNoExec.Create(
				(bool res) => {
					m_isClickUpdate = false;
					if(res) {
						StartCoroutine(ReceiptTask(true));
					}
				},StringTable.GetStringTable((StringTable.TableData)2545),StringTable.GetStringTable((StringTable.TableData)2498)
				);
		}
		yield break;
	}

	/// <summary>
	/// 添付アイテムを受け取る
	/// </summary>
	/// <param name="to_garage">If set to <c>true</c> to garage.</param>
	IEnumerator ReceiptTask(bool to_garage) {
		CommonUtilBase.CreateConnectDialog();
		// This value stays in place if the server callback never sets s_res. It matches none of
		// the codes checked below, so the generic error message is shown.
		ServerApiResult s_res = (ServerApiResult)1;

		//to_garageがtrueなら預かり所 falseなら持ち物
		yield return CommonApi.MailGainItemStart((ServerApiResult res)=>{s_res=res;},m_MailInfo.group,m_MailInfo.mail_no,to_garage);

		//短縮登録するアイテムを受け取ったら短縮登録を更新
		if(s_res == (ServerApiResult)16 && m_Element.itemKind == 1 && m_Element.isShortCut == 1) {
			// The shortcut refresh happens only on the success code, and only for item kind 1
			// marked isShortCut. It runs while the connect dialog is still shown.
			yield return ShortCutManager.m_inst.ItemShortCutUpdate(m_Element.itemNo);
		}

		CommonUtilBase.DeleteConnectDialog ();
		// The window is hidden rather than destroyed here. Each result dialog's callback later
		// reports Update and destroys it.
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		//受け取り成功
		if(s_res == (ServerApiResult)16) {

			//持ち物に入れた場合はクエスト情報を更新
			if(!to_garage) {
				// Quest target counts are updated only when the item went to the inventory, using
				// the mail's item number and count.
				QuestInfoPanelManager.Instance.SetTargetItemInfo(m_Element.itemNo , m_MailInfo.appended_item_count);
				QuestInfoPanelManager.Instance.UpdateLabelText();
			}
			OkWindowExec.Create((bool res) =>{ m_Result(MailMenuWindow.Result.Update);GameObject.Destroy(this.gameObject);},
			                    StringTable.GetStringTable((StringTable.TableData)2547),StringTable.GetStringTable((StringTable.TableData)2548));
		}
		//受け取れなかった場合（受け取り先によってメッセージを変える）
		else if(s_res == (ServerApiResult)34 || s_res == (ServerApiResult)22 || s_res == (ServerApiResult)23 || s_res == (ServerApiResult)20) {

			// For these failure codes the message depends on the destination: one text for the
			// inventory and another for storage.
			string str = StringTable.GetStringTable ((StringTable.TableData)2550);
			if(to_garage){
				str = StringTable.GetStringTable ((StringTable.TableData)2554);
			}

			OkWindowExec.Create((bool res) =>{ m_Result(MailMenuWindow.Result.Update);GameObject.Destroy(this.gameObject);},
			                    StringTable.GetStringTable((StringTable.TableData)2549),str);
		}
		//何かしらのエラー
		else {
			OkWindowExec.Create((bool res) =>{ m_Result(MailMenuWindow.Result.Update);GameObject.Destroy(this.gameObject);},
			                    StringTable.GetStringTable((StringTable.TableData)2549),StringTable.GetStringTable((StringTable.TableData)2551));
		}
		yield return null;
	}

	/// <summary>
	/// 通報したいユーザーの情報を取得する
	/// </summary>
	/// <returns>The exec.</returns>
	protected IEnumerator ProfileExec() {

		BlackListSearchWindow.OPCInfo player = new BlackListSearchWindow.OPCInfo ();

		// The profile is fetched for the mail's sender. The name and number come from the mail,
		// and the job and level come from the profile.
		yield return CommonApi.GetCharacterProfileStart ((GetCharacterProfileRespons.CharacterProfileInfo prof) => {
			player.name = m_MailInfo.player_name;
			player.playerNo = m_MailInfo.player_no;
			player.jobNo = prof.job_no;
			player.level = prof.level;
		}, m_MailInfo.player_no);

		string reportMessage = m_MailInfo.messsage;
		// An empty or null mail message is replaced by a fixed string, so the report always
		// carries some text.
		if (String.IsNullOrEmpty (m_MailInfo.messsage)) {
			reportMessage = StringTable.GetStringTable ((StringTable.TableData)2552);
		}

		var detailWindows = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.BLACKLIST_DETAIL_WINDOW_PATH).GetComponent<BlackListDetailWindow>();
		detailWindows.Player = player;
		// The first callback opens the report screen for the sender, passing the detail window
		// along. The second callback shows this mail window again, clears the click flag and
		// destroys the detail window.
		StartCoroutine(detailWindows.Init (
			(GameObject window) => {
				GameObject _blackListSearchWindow = (GameObject)GameObject.Instantiate (Resources.Load (GameConstants.BLACK_LIST_SEARCH_WINDOW_PATH));
				_blackListSearchWindow.GetComponent<BlackListManager> ().OpenReport (m_MailInfo.player_no, reportMessage, m_MailInfo.player_name, window);
			}, (GameObject window) => {
				gameObject.SetActive(true);
				m_isClickUpdate = false;
				GameObject.Destroy(window);
			}
		));
		// This window stays hidden while the detail window is open, until the second Init callback
		// reactivates it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// overrideされたOnClickTask
	/// </summary>
	/// <param name="component">Component.</param>
	protected override IEnumerator OnClickTask(GameObject component) {
		// The clicked object's name is compared with the button path constants. A name matching
		// none of them does nothing.
		string name = component.name;
		//受け取りボタン
		if(name == _RECEIPT_BUTTON_OBJ_PATH) {
			StartCoroutine(ReceiptExec());
		}
		//返信ボタン
		else if(name == _REPLY_BUTTON_OBJ_PATH) {
			StartCoroutine(ReplyExec());
		}
		//削除ボタン
		else if(name == _DELETE_BUTTON_OBJ_PATH) {
			StartCoroutine(DeleteExec());
		}
		//閉じるボタン
		else if(name == _CLOSE_BUTTON_OBJ_PATH) {
			StartCoroutine(Close());
		}
		//保護ボタン
		else if(name == _ADD_BUTTON_OBJS_PATH) {
			StartCoroutine(ProtectExec());
		}
		//プロフィールボタン
		else if(name == _PROFILE_BUTTOnBJ_PATH) {
			StartCoroutine(ProfileExec());
		}
		yield break;
	}

	/// <summary>
	/// 有効化されるたびに、クリックアップデートフラグをfalseにする
	/// </summary>
	void OnEnable() {
		// Clears the click flag every time the window is shown again, for example after
		// ProfileExec's close callback reactivates it.
		m_isClickUpdate = false;
	}

	protected override List<GameObject> GetFocusObjList () {
		List<GameObject> objs = new List<GameObject>();
		objs.Add (m_AddressButton);
		// The receipt and close buttons are reached through the parents of their labels. The list
		// order follows the order in which the objects are added.
		objs.Add (m_ReceiptButtonLabel.transform.parent.gameObject);
		objs.AddRange(m_DescPanel.GetFocusObjList());
		objs.Add (m_ReplyButtonObj);
		objs.Add (m_ProtectionButtonObj);
		objs.Add (m_DeleteButtontObj);
		objs.Add (m_CloseButtonLabel.transform.parent.gameObject);
		return objs;
	}
}

/*
 * Shows a confirmation window while the player is dead. On confirm, it claims a matching item from
 * the copa mail group, finds that item in the inventory, uses it through a server packet and
 * revives the player. Create instantiates the prefab and runs Init to fill the labels and the
 * icon. Clicks and the Back key both go through OnClickTask, which starts the online flow only
 * while the player is still dead. Update closes the window with Yes once the player is alive.
 * m_IsItemBuy and m_isDestroy are shared by Update, the coroutines and the OK callbacks so that
 * only one close path sends a result.
 */
using UnityEngine;
using System.Collections;

public class RevivalItemBuyEnterWindow : UiPanelControl {
	/// <summary>
	/// タイトルラベル
	/// </summary>
	[SerializeField]
	UILabel m_TitleLabel;

	/// <summary>
	/// 購入ボタン
	/// </summary>
	[SerializeField]
	UILabel m_EnterButtonLabel;

	/// <summary>
	/// 購入確認テキスト
	/// </summary>
	[SerializeField]
	UILabel m_TextLabel;

	/// <summary>
	/// 購入アイテム名
	/// </summary>
	[SerializeField]
	UILabel m_BuyItemNameLabel;

    /// <summary>
	/// 購入アイテムテクスチャ
	/// </summary>
	[SerializeField]
	UISprite m_BuyItemIconTexture;

	/// <summary>
	/// 購入アイテムテクスチャ(frame)
	/// </summary>
	[SerializeField]
	UISprite m_BuyItemFrameTexture;

	/// <summary>
	/// アイテム所持データ
	/// </summary>
	private ItemElement m_Element;

	/// <summary>
	/// 商品ID
	/// </summary>
	private int m_ProductId;

	/// <summary>
	/// 購入が行われているかどうか
	/// </summary>
	private bool m_IsItemBuy;

	/// <summary>
	/// 破棄するかどうか
	/// </summary>
	private bool m_isDestroy;

    /// <summary>
    /// リザルト
    /// </summary>
    public System.Action<GameConstants.WindowResult> m_Result;

	/// <summary>
	/// Product Data of Shop Product
	/// </summary>
	private ACShopProductData m_ItemProductData = null;

	/// <summary>
	/// 作成
	/// </summary>
	/// <returns>状態</returns>
	public static RevivalItemBuyEnterWindow Create(System.Action<GameConstants.WindowResult> res, int product_id, int product_item_id, ACShopProductData productData) {
        // Init must run before the first Update, because Update invokes m_Result with no null
        // check.
        var instance = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, PrefabPath.REVIVALITEMBUY_ENTER_WINDOW).GetComponent<RevivalItemBuyEnterWindow>();
        instance.Init(res, product_id, product_item_id, productData);
        return instance;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake(){
		base.Awake();
		// SetFocus looks up the child named "Enter", the same name OnClickTask matches on.
		SetFocus();
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected virtual void Update(){
		// Update does nothing while the online flow runs, while the window is closing or while the
		// player is dead. As soon as the player is alive, it reports Yes and closes.
		if(m_IsItemBuy == true){
            return;
		}

		if(m_isDestroy != false){
			return;
		}

		if(PlayerController.inst.IsDead != false){
			return;
		}

		m_Result.Invoke(GameConstants.WindowResult.Yes);
		if(this.gameObject != null){
			GameObject.Destroy(gameObject);
		}
	}

	/// <summary>
	/// 購入出現
	/// </summary>
	/// <param name="res">リザルト</param>
	/// <param name="product_id">商品ID</param>
	/// <param name="product_item_id">商品アイテムID</param>
	private void Init(System.Action<GameConstants.WindowResult> res, int product_id, int product_item_id, ACShopProductData data)
	{
		m_Result = res;

		m_TitleLabel.text  = StringTable.GetStringTable(StringTable.TableData.UI_MESSAGE_SHOP_BUY);
		m_EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_MESSAGE_01);
		m_TextLabel.text   = StringTable.GetStringTable(StringTable.TableData.UI_MESSAGE_SHOP_BUY_LABEL);
		// アイテム取得
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(product_item_id);

        gameObject.transform.localPosition = new Vector3(0f, 0f, -5f);

		// アイテムセット
		m_BuyItemNameLabel.text = m_Element.jpName + " x " + string.Format(StringTable.GetStringTable(StringTable.TableData.UI_MESSAGE), 1);

		// The frame sprite reuses the icon's atlas, so both frame sprite names below must exist in
		// whatever atlas the item icon loaded.
		AtlasResources.inst.SetItemSpriteAtlas(m_BuyItemIconTexture, m_Element.iconPath);
		m_BuyItemFrameTexture.atlas = m_BuyItemIconTexture.atlas;

		// アイテムの種類によって枠を切り替え
		if(m_Element.itemKind == 6 || m_Element.itemKind == 7){
            // Item kinds 6 and 7 get this frame and every other kind gets the default one.
            m_BuyItemFrameTexture.spriteName = "character_characterall_frame_l";
		}
		else
		{
			m_BuyItemFrameTexture.spriteName = "uc_frame_l";
		}
        m_ProductId = product_id;
		m_ItemProductData = data;
    }

	/// <summary>
	/// リバイブ
	/// </summary>
	/// <returns>The revive task.</returns>
	/// <param name="product_id">Product identifier.</param>
	private IEnumerator ReviveTask(int product_id){
		// The flag is set before any network call, so Update and OnBackKey stay idle until a
		// callback or the success branch clears it.
		m_IsItemBuy = true;   
		yield return OnlineReviveTask();
	}

	/// <summary>
	/// オンラインリバイブ処理
	/// </summary>
	/// <returns>Enumerator</returns>
	private IEnumerator OnlineReviveTask() {
		MailInfo? mailInfo = null;
		CommonUtilBase.CreateConnectDialog();
		// プレゼントボックスからアイテムを受け取る
		yield return CommonApi.MailLoadListStart(dst => {
			// When several mails hold this item with a positive count, the loop keeps overwriting,
			// so the last one in the list is used.
			foreach(var mail in dst) {
				if(mail.appended_item_no == m_Element.itemNo) {
					if(mail.appended_item_count > 0) {
						mailInfo = mail;
					}
				}
			}
		},MailGroup.copa);

		// With no claimable mail, the error window's OK button reports Cancel and destroys this
		// window. The flag stays set until then.
		if(mailInfo == null) {
			CommonUtilBase.DeleteConnectDialog();
			OkWindowExec.Create(res => {
				m_Result.Invoke(GameConstants.WindowResult.Cancel);
				m_isDestroy = true;
				m_IsItemBuy = false;
				GameObject.Destroy(gameObject);
			}, StringTable.GetStringTable(StringTable.TableData.ERROR_TITLE), StringTable.GetStringTable(StringTable.TableData.ERROR_SHOP_01),true,false);
			yield break;
		}

		// This claims one unit from the chosen mail. The callback ignores the response, so success
		// is judged only by the inventory lookup that follows.
		yield return CommonApi.MailGainItemStart(res => {
		},MailGroup.copa,mailInfo.Value.mail_no,1);

		// ボックスにアイテムが存在するかチェック
		InventoryListResponsePacket.Bag? item = null;
		yield return CommonApi.GetInventoryItemListStart(obj => {
			// The first bag entry whose item number matches is the one that gets used.
			foreach(var bag in obj.inBag) {
				if(bag.itemNo == m_Element.itemNo) {
					item = bag;
					break;
				}
			}
		});

		if(item == null) {
			CommonUtilBase.DeleteConnectDialog();
			OkWindowExec.Create(res => {
				m_Result.Invoke(GameConstants.WindowResult.Cancel);
				m_isDestroy = true;
				m_IsItemBuy = false;
				GameObject.Destroy(gameObject);
			}, StringTable.GetStringTable(StringTable.TableData.ERROR_TITLE), StringTable.GetStringTable(StringTable.TableData.ERROR_SHOP_01),true,false);
		}
		else {
			// NONE is treated as success. Any other result from the use request shows an error and
			// reports No instead of Cancel.
			var Result = InventoryUseResponsePacket.Result.NONE;
			yield return NetManager.inst.ExchangePacket<InventoryUseResponsePacket>(obj => {
				Result = obj.inResult;
			}, new InventoryUseRequestPacket(item.Value.itemUniqueNo,true));
			CommonUtilBase.DeleteConnectDialog();

			if(Result != InventoryUseResponsePacket.Result.NONE ) {
				OkWindowExec.Create(res => {
					m_isDestroy = true;
					m_Result.Invoke(GameConstants.WindowResult.No);
					m_IsItemBuy = false;	
					GameObject.Destroy(gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.ERROR_TITLE), StringTable.GetStringTable(StringTable.TableData.ERROR_SHOP_01),true,false);
				// The flag set in ReviveTask stays set while the error window is still open, so the
				// Back key cannot start the flow again before the OK callback clears it.
			}
			else {
				// m_isDestroy is set before the revive, so Update cannot send a second Yes between
				// the moment the player is alive and m_IsItemBuy cleared and the moment the
				// deferred Destroy takes effect.
				m_isDestroy = true;
				m_Result.Invoke(GameConstants.WindowResult.Yes);
				// 復活
				PlayerController.inst.Revival(true);
				m_IsItemBuy = false;
				GameObject.Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// クリックしたオブジェクトを判定
	/// </summary>
	/// <param name="component">クリックされたオブジェクト</param>
	public override void OnChildClick(GameObject component){
		// Every click starts a new coroutine. Repeats are held back only by the state flags, not
		// here.
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// オブジェクトを探す
	/// </summary>
	/// <returns>Enumerator</returns>
	/// <param name="component">クリックされたオブジェクト</param>
	protected virtual IEnumerator OnClickTask(GameObject component){
		// Only a child named "Enter" triggers anything. If the player is dead, the online revive
		// runs; if the player is already alive, the window simply closes with Yes.
		if(component != null){
			var name = component.name;
			if(name == null){
				yield break;
			}
			if( name == "Enter"){
				if(PlayerController.inst.IsDead != false){
					yield return ReviveTask (m_ProductId);
				}
				else {
					m_isDestroy = true;
					m_Result.Invoke(GameConstants.WindowResult.Yes);
					GameObject.Destroy(gameObject);
				}
			}
		}
	}

	/// <summary>
	/// バックキー
	/// </summary>
	public override void OnBackKey(){
		if(m_IsItemBuy != false){
			return;
		}
		// The Back key acts as an Enter click by passing the button label's parent, so that parent
		// object must be named "Enter" for this to do anything.
		StartCoroutine(OnClickTask(m_EnterButtonLabel.transform.parent.gameObject));
	}

	/// <summary>
	/// フォーカスセット
	/// </summary>
	private void SetFocus(){
		// "Enter" is the only focusable object, so vertical navigation always stays on it.
		UIFocusableComponent.CreateAndSetFocus(new GameObject[]{transform.Find("Enter").gameObject}, UIFocusableComponent.OperationMode.VERTICAL, this.gameObject);
	}
}

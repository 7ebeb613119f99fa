/*
 * Base window for restoring a dungeon point by using an item, with subclasses supplying the close
 * action, the bar tap and the state refresh. Awake fills the static texts and builds the focus
 * list. Init or Init_UseItem then records the chosen bag in m_ItemNo and m_bag and enables or
 * greys the repair button. A repair tap or Init_UseItem runs UseItem, which calls the server, lets
 * the subclass refresh, shows a result dialog and then closes through dstFnc and ClickBackButton.
 * m_isBackKey decides whether the hardware back key may close the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class FailInDungeonPointWindow : UiPanelControl
{
	/// <summary>
	/// m_isBackKey is set only after labels and focus exist, so the back key works only once setup
	/// has finished.
	/// </summary>
	protected override void Awake()
	{
        base.Awake();
		SetTextLabel();
		SetFocus();

		m_isBackKey = true;
	}

	protected virtual void SetTextLabel()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystal);
		m_UpperMsg.text = StringTable.GetStringTable(StringTable.TableData.STBD_BoxMsg);
		m_RepairButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalRepairButton);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STBD_Back);
		m_TapMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.STBD_RepairTapMsg);

		//アイテム情報の取得
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		ItemData itemData = gr.itemData;
		StringBuilder sb = new StringBuilder();

		ItemElement itemElement = null;
		// Each constant entry's first value is parsed as an item number and its name appended. A
		// separator goes before every entry except index 0, so two entries give "A;B" followed by
		// "です", which fills the placeholder of the message template.
		List<ConstElement> repairItem = gr.constData.FindList( GameConstants.DUNGEON_POINT_REPAIR_ITEM );
		sb.Append(string.Empty);
		if(repairItem != null)
		{
			for(int i = 0; i < repairItem.Count; i++)
			{
				if((repairItem[i] as ConstElement).value[0] != null)
				{
					itemElement = itemData.find(int.Parse((repairItem[i] as ConstElement).value[0]));
					if(i != 0)
						sb.Append(";");
					sb.Append(itemElement.jpName);
				}
			}
		}

		sb.Append("です");
		m_UnderMsg.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalMsg), sb.ToString());
	}

	//ウィンドウの初期化
	public virtual void Init(InventoryListResponsePacket.Bag Item, bool isFailInDP)
	{
		// A nonzero itemUniqueNo counts as owning the item. Otherwise the button is greyed and its
		// collider disabled so taps never reach OnChildClick, and m_ItemNo 0 makes UseItem stop at
		// once.
		if (Item.itemUniqueNo != 0)
		{
			//アイテム情報の取得
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(Item.itemNo);

			//引数で貰った情報でラベル情報を更新する
            m_ItemNameLabel.text = itemElement.jpName;
			m_IconSprite.enabled = true;
			m_IconWaku.enabled = true;
            AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, itemElement.iconPath);
			m_TapMsgLabel.enabled = false;

			m_RepairButtonLabel.color = Color.white;
			m_RepairButtonBack.color = Color.white;

			m_ItemCountLabel.text = string.Empty;
			//アイテムを持っている時はアイテム使用ボタンを押せるようにする
			m_RepairButtonLabel.transform.parent.GetComponent<UnityEngine.Collider>().enabled = true;

			m_ItemNo = Item.itemNo;
			m_bag = Item;
		}
		else
		{
			//アイテムを持っていない時には名前のラベルを空にする
			m_ItemNameLabel.text = string.Empty;
			m_ItemCountLabel.text = string.Empty;
			m_IconSprite.enabled = false;
			m_IconWaku.enabled = false;
			m_TapMsgLabel.enabled = true;

			m_RepairButtonLabel.color = Color.gray;
			m_RepairButtonBack.color = Color.gray;
			//アイテムを取得出来ない場合は修復ボタンを押せないようにする
			m_RepairButtonLabel.transform.parent.GetComponent<UnityEngine.Collider>().enabled = false;

			m_ItemNo = 0;
			m_bag = Item;
		}

		// The flag only switches the upper message and the title, and is kept for the isFailInDp
		// getter.
		m_isFailInDp = isFailInDP;
		if (isFailInDP)
		{
			m_UpperMsg.enabled = true;
            m_TitleLabel.text =  StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystal);
		}
		else
		{
			m_UpperMsg.enabled = false;
            m_TitleLabel.text =  StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalUseItem);
		}
	}

	
	/// <summary>
	/// Fills the same labels as the owning branch of Init and then starts UseItem at once, without
	/// waiting for a tap. If the item is not found, m_ItemNo and m_bag keep whatever they held
	/// before.
	/// </summary>
	public void Init_UseItem(InventoryListResponsePacket.Bag bag)
	{
		//アイテム情報の取得
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
		if(itemElement != null)
		{
			m_TapMsgLabel.enabled = false;
			//引数で貰った情報でラベル情報を更新する
            m_ItemNameLabel.text = itemElement.jpName;
			m_ItemCountLabel.text = string.Empty;
			m_IconSprite.enabled = true;
            AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, itemElement.iconPath);

			m_RepairButtonLabel.color = Color.white;
			m_RepairButtonBack.color = Color.white;
			//アイテムを持っている時はアイテム使用ボタンを押せるようにする
			m_RepairButtonLabel.transform.parent.GetComponent<UnityEngine.Collider>().enabled = true;

			//引数の情報を記録しておく
			m_ItemNo = bag.itemNo;
			m_bag = bag;
			m_IconWaku.enabled = true;
		}

		m_UpperMsg.enabled = false;
		m_TitleLabel.text =  StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalUseItem);

		StartCoroutine(UseItem());
	}

	/// <summary>
	/// ローカル変数
	/// </summary>
	GameObject m_PreWindow;
	/// <summary>
	/// Gates OnBackKey: false until Awake ends, and set false again while UseItem talks to the
	/// server.
	/// </summary>
	bool m_isFailInDp = false;
	bool m_isBackKey = false;

	/// <summary>
	/// Getter Setter
	/// </summary>
	public GameObject PreWindow
	{
		get{ return m_PreWindow; }
		set{ m_PreWindow = value; }
	}
	
	/// <summary>
	/// Callback run before ClickBackButton on both the back path and the path after an item is
	/// used.
	/// </summary>
	public System.Action dstFnc { get; set; }
	
	public bool isFailInDp
	{
		get{ return m_isFailInDp; }
	}

	//押されたと判断する処理
	public override void OnChildClick(GameObject component)
	{
		// Routing depends on the child GameObject names in the prefab, so renaming a button there
		// silently stops its handler.
		var objName = component.name;
		//修復ボタンを押した時にアイテム使用を試行させる
		if(objName == "Button_Repair")
		{
			ClickOKButton();
		}//戻るボタンを押した時の処理
		else if(objName == "Button_Back")
		{
			ClickBackButtonTask();
		}
        else if(objName == "Button_Bar")
        {
			ClickBar();
        }
	}

    protected abstract void ClickBar();

	public override void OnBackKey()
	{
		if(m_isBackKey)
			ClickBackButtonTask();
	}

	/// <summary>
	/// アイテムを使用して修復する際に使用する変数
	/// </summary>
	InventoryListResponsePacket.Bag m_bag;
	int m_ItemNo = 0;
	
    protected abstract IEnumerator UpdateTryState();

	/// <summary>
	/// フォーカス用の変数
	/// </summary>
	UIFocusableComponent m_FocusCom = null;

	private void SetFocus()
	{
		List<GameObject> objList = GetFocusObjList();
		
		//フォーカスするオブジェクトを作成する
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus((objList).ToArray(), UIFocusableComponent.OperationMode.TOUCH_INPUT, gameObject);
	}

	/// <summary>
	/// Button_Back is looked up by name under this transform, so the prefab needs a direct child
	/// with that name.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		//戻るボタン
		Transform btnBack = transform.Find("Button_Back");

		//リストの作成
		List<GameObject> objList = new List< GameObject>();

        objList.Add(btnBack.gameObject);
        objList.Add(m_RepairButtonLabel.transform.parent.gameObject);
        objList.Add(m_BackButtonLabel.transform.parent.gameObject);

		return objList;
	}

    //OKボタンを押した時の処理
	protected virtual void ClickOKButton()
	{
		//使用時の演出
		StartCoroutine(UseItem());
	}    

	//黒水晶回復処理
	protected virtual IEnumerator UseItem()
	{
		//アイテムを使用した回復試行時のみ
		if(m_ItemNo == 0)
			yield break;

		//処理中に戻るボタンが押されないように無効化しておく
		m_isBackKey = false;

		//通信開始中の表示を行う
		CommonUtilBase.CreateConnectDialog();

		//カンストバグ潰しのためにあえて使用数1を送る
		ServerApiResult result = ServerApiResult.NONE;

		// The callback stores the outcome in result. If it never runs, result stays NONE and is
		// handled as a failure below.
		yield return CommonApi.HealAdventurePoint((r) => result = r, m_ItemNo, 1, true);

		// The subclass refresh runs whatever the server result was, while the connecting dialog is
		// still shown.
		yield return UpdateTryState();

		//通信開始中の表示を終了させる
		CommonUtilBase.DeleteConnectDialog();

		string title = StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalRepairSuccess);
		string message = StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalRepairSuccessMsg);
		// Any result other than OK, including NONE, switches to the confirm title and message.
		if(result != ServerApiResult.OK)
		{
			title = StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalRepairConfirm);
			message = StringTable.GetStringTable(StringTable.TableData.STBD_BlackCrystalRepairConfirmMsg);
		}
		OkWindowExec checkDialog = OkWindowExec.Create((bool res)=> {}, title, message); 
		
		// Unity's object bool check turns false once the dialog is destroyed, so this waits until
		// the player closes it.
		while (checkDialog)
			yield return null;

		if(dstFnc != null)
		{
			dstFnc();
		}

		ClickBackButton();
	}

	/// <summary>
	/// Shared close path for the back button and the back key: callback first, then the subclass
	/// close.
	/// </summary>
	protected void ClickBackButtonTask()
	{
		if( dstFnc != null )
		{
			dstFnc();
		}

		ClickBackButton();
	}

	protected abstract void ClickBackButton();

	/// <summary>
	/// Prefab内LabelへのTransform
	/// </summary>

	//window上部の遭難した事を知らせるテキスト
	[SerializeField]
	UILabel m_TitleLabel = null;
	[SerializeField]
	UILabel m_UpperMsg = null;
	[SerializeField]
	UILabel m_UnderMsg = null;
	/// <summary>
	/// Left to subclasses to fill; no code here writes to it.
	/// </summary>
	[SerializeField]
	protected UILabel m_TryNumLabel = null;
	[SerializeField]
	protected UILabel m_RepairTimeLabel = null;
	[SerializeField]
	UILabel m_RepairButtonLabel = null;
	[SerializeField]
	UILabel m_BackButtonLabel = null;
	[SerializeField]
	UISprite m_RepairButtonBack = null;
	[SerializeField]
	UISprite m_IconSprite = null;
	[SerializeField]
	UISprite m_IconWaku = null;
	[SerializeField]
	UILabel m_ItemCountLabel = null;
	[SerializeField]
	UILabel m_ItemNameLabel = null;
	[SerializeField]
	UILabel m_TapMsgLabel = null;
}

/*
 * A popup that asks how many of one inventory item to recycle and reports the choice through a
 * callback. A factory method creates the prefab and records whether it has a description panel.
 * Awake then fills the fixed labels and registers keyboard focus. Init must run as a coroutine
 * afterwards to fill the item bar, count range and description. OK reports the input's count and
 * cancel or back reports 0; either way the menu destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RecyclePoint
{
	// 分解ポイント解体アイテム数選択メニュー
	public class RecyclePointSelectItemNumMenu : UiPanelControl
	{
		/***** 変数 *****/
		[SerializeField]
		private UILabel titleTextLabel = null;	// タイトルを格納するラベル
		[SerializeField]
		private UILabel countTextLabel = null;	// プレイヤー所持数テキストを格納するラベル
		[SerializeField]
		private UILabel okButtonLabel = null;	// OKボタンテキストを格納するラベル
		[SerializeField]
		private UILabel cancelButtonLabel = null;	// キャンセルボタンテキストを格納するラベル
		[SerializeField]
		private GameObject okButton = null;
		[SerializeField]
		private GameObject cancelButton = null;
		[SerializeField]
		private ItemDescPanel itemDescPanel = null;		// 説明文格納先
		[SerializeField]
		private DispItemBarBase dispItemBar = null;		// アイテムバー
		[SerializeField]
		private CountInput countInput = null;			// 解体数入力
		private int selectMax = 0;	// 所持数
		private int nowCount = 0;		// 現在値
		private bool isExistDetail = false;	// 詳細ボタンがあるかどうか

		/// <summary>
		/// Input lock: it is true while Init runs and while a click is handled, so back-key and
		/// button presses are ignored during that time.
		/// </summary>
		private bool isClickTask = false;
		System.Action<int> result = null;

		private UIFocusableComponent focus = null;

		//====================================================================================================
		//   初期化
		//====================================================================================================
		public static RecyclePointSelectItemNumMenu CreateNormal()
		{
			RecyclePointSelectItemNumMenu menu = null;
			// This prefab carries the description panel, so isExistDetail is true and Init fetches
			// the description text.
			GameObject ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "menu_SelectItemNum");
			menu = ui.GetComponent<RecyclePointSelectItemNumMenu>();
			menu.isExistDetail = true;
			return menu;
		}

		public static RecyclePointSelectItemNumMenu CreateCountOnly()
		{
			GameObject ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "DeleteSelectItemNumMenu");
			RecyclePointSelectItemNumMenu menu = ui.GetComponent<RecyclePointSelectItemNumMenu>();
			menu.isExistDetail = false;
			return menu;
		}

		protected override void Awake()
		{
			base.Awake();
			SetText();
			SetFocus();
		}

		// テキストをセットする
		private void SetText()
		{
			titleTextLabel.text = StringTable.GetStringTable(StringTable.TableData.RECYCLE_POINT_MENU_TITLE);
			countTextLabel.text = StringTable.GetStringTable(StringTable.TableData.RECYCLE_POINT_HODDING_COUNT);
			okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TXT_COMMON_OK);
			cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TXT_COMMON_CANCEL);
		}
		/***** 初期化 *****/
		public IEnumerator Init( System.Action<int> result, InventoryListResponsePacket.Bag selectItem, int initNum, int selectMax )
		{
			isClickTask = true;
			dispItemBar.SetItemInfo(selectItem);
			dispItemBar.ItemCountLabel.enabled = false;
			nowCount = initNum;

			// The count range is 1 to selectMax and starts at the maximum, so holding 5 shows a
			// range of 1 to 5 with 5 preselected.
			countInput.MinCnt = 1;
			countInput.MaxCnt = selectMax;
			countInput.NowCnt = selectMax;

			if( selectItem.itemElement.isEquipUniqueInfo )
			{
				if( selectItem.itemElement.isWeapon )
				{
					// For equipment with unique data, the weapon or cloth details are looked up by
					// unique number; when the lookup returns null, the bar keeps only the basic
					// item info.
					CommonUtilBase.WeaponUniqueInfos?	uniInfo = RecyclePointManager.instance.GetWeaponUniqueInfo(selectItem.itemUniqueNo);
					if( uniInfo.HasValue )
						dispItemBar.SetWeaponUniInfo(selectItem, uniInfo.Value.wepPacket);
				}
				else
				{
					CommonUtilBase.ClothUniqueInfos?		uniInfo = RecyclePointManager.instance.GetClothUniqueInfo(selectItem.itemUniqueNo);
					if( uniInfo.HasValue )
						dispItemBar.SetClothUniInfo(selectItem, uniInfo.Value.clothPacket);
				}
			}

			this.selectMax = selectMax;
			this.result = result;
			// An empty callback replaces null so that ClickOKButton and ClickCancelButton can call
			// result without checking.
			if( result == null ) this.result = ( select ) => { };

			if( isExistDetail )
			{
				yield return ItemDescription.SetDescription( selectItem, 0, ( info ) =>
					{
						// The text is cleared before info.desc is appended, so the panel shows
						// only the fetched description.
						itemDescPanel.DescText = string.Empty;
						itemDescPanel.DescText = itemDescPanel.DescText + info.desc;
					} );
			}

			// Input unlocks only after the description coroutine has finished.
			isClickTask = false;
		}

		public override void OnBackKey()
		{
			if(isClickTask)
				return;
			// The lock is set first so that a second back press cannot cancel twice; back behaves
			// exactly like cancel and reports 0.
			isClickTask = true;
			ClickCancelButton();
		}

		public override void OnChildClick(GameObject component)
		{
			if( isClickTask ) return;
			isClickTask = true;
			CommonUtilBase.StartCoroutine(ClickTask(component));
		}
		private IEnumerator ClickTask(GameObject button)
		{
			// Buttons are told apart by GameObject name; any other child only clears the lock.
			if( button.name == "ok_button" )
				ClickOKButton();
			else if( button.name == "cancel_button" )
				ClickCancelButton();

			isClickTask = false;
			yield break;
		}

		private void ClickOKButton()
		{
			// The callback gets the input's current count, not nowCount, and the menu is then
			// destroyed.
			result(countInput.NowCnt);
			Destroy(gameObject);
		}

		private void ClickCancelButton()
		{
			result(0);
			Destroy(gameObject);
		}

		private void SetFocus()
		{
			// フォーカス対象を生成して登録
			focus = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UPDOWN, gameObject );
		}

		// フォーカスする対象を取得
		private List<GameObject> GetFocusObjList()
		{
			// The two buttons and the two arrow objects of the count input are handed to the focus
			// component in this order.
			List<GameObject>	focuses = new List<GameObject>();

			focuses.Add( okButton );
			focuses.Add( cancelButton );
			focuses.Add( countInput.UpArrowObj );
			focuses.Add( countInput.DownArrowObj );

			return focuses;
		}
	}
}

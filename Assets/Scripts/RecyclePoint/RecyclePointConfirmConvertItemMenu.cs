/*
 * Confirmation dialog shown before items are converted into recycle points. Create loads the
 * prefab, stores the result callback and lists the items from three sources: bag, warehouse and
 * avatar garage. Awake sets the fixed texts and puts focus on the OK and Cancel buttons. The first
 * child click or back key sets isClickTask, so later input is ignored. OK reports true and Cancel
 * or back reports false through the callback, and the dialog then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RecyclePoint
{
	public class RecyclePointConfirmConvertItemMenu : UiPanelControl
	{
		//　タイトル
		[SerializeField]
		private UILabel titleLabel = null;

		// 確認テキスト
		[SerializeField]
		private UILabel convertRecyclePointTextLabel = null;

		// ptの文字
		[SerializeField]
		private UILabel convertRecyclePointUnitTextLabel = null;

		// 変換ポイント数
		[SerializeField]
		private UILabel convertRecyclePointNumLLabel = null;

		//　OKボタン
		[SerializeField]
		private UILabel okButtonLabel = null;

		// 閉じるボタン　ボタン
		[SerializeField]
		private UILabel cancelButtonLabel = null;

		[SerializeField]
		private UILabel comfirmTextLabel = null;

		[SerializeField]
		private GameObject okButton = null;

		[SerializeField]
		private GameObject cancelButton = null;

		// 変換するアイテムのリスト
		[SerializeField]
		private ItemDescPanel convertItemPanel = null;

		private bool isClickTask = false;
		private System.Action<bool> result = null;
		private UIFocusableComponent focus = null;

		public static GameObject Create(System.Action<bool> res, List<InventoryListResponsePacket.Bag> convertBagList, List<InventoryListResponsePacket.Bag> convertWarehouseList, List<InventoryListResponsePacket.Bag> convertAvatarGarageList)
		{
			GameObject menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/UI/Under/RecyclePointConfirmConvert/UI_RecyclePointConfirmConvertMenu");
			RecyclePointConfirmConvertItemMenu script = menu.GetComponent<RecyclePointConfirmConvertItemMenu>();
			// A null callback is replaced by an empty one so ClickOK and ClickCancel can call
			// result without checking it.
			script.result = res ?? ((bool response) => { });

			script.SetConfirmItem(convertBagList, convertWarehouseList, convertAvatarGarageList);
			return menu;
		}

		/// <summary>
		/// アイテム一覧をセット
		/// </summary>
		/// <param name="confirmBagList"> 確認するアイテムのリスト bag</param>
		/// <param name="confirmWarehouseList"> 確認するアイテムのリスト warehouse</param>
		/// <param name="confirmAvatarGarageList"> 確認するアイテムのリスト avatar garage</param>
		public void SetConfirmItem(List<InventoryListResponsePacket.Bag> confirmBagList, List<InventoryListResponsePacket.Bag> confirmWarehouseList, List<InventoryListResponsePacket.Bag> confirmAvatarGarageList)
		{
			// The total is the sum of recyclePoint times itemCount over all three lists. For
			// example, 3 items worth 10 in the bag plus 2 worth 5 in the warehouse give 30 + 10 =
			// 40. Each list must be non-null because its Count is read.
			var recyclePoint = 0;
			var titleString = string.Empty;

			// bag
			for(var i = 0; i < confirmBagList.Count; i++)
			{
				InventoryListResponsePacket.Bag bag = confirmBagList[i];
				ItemElement item = bag.itemElement;

				// Every entry appends one formatted name and count line, so the panel shows bag,
				// warehouse and garage items in that order as a single text block.
				titleString += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_FORMAT_00016), item.jpName, bag.itemCount);
				recyclePoint += (item.recyclePoint * bag.itemCount);
			}

			// Ware house
			for(var i = 0; i < confirmWarehouseList.Count; i++)
			{
				var bag = confirmWarehouseList[i];
				var item = bag.itemElement;

				titleString += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_FORMAT_00016), item.jpName, bag.itemCount);
				recyclePoint += (item.recyclePoint * bag.itemCount);
			}

			// garage
			for(var i = 0; i < confirmAvatarGarageList.Count; i++)
			{
				var bag = confirmAvatarGarageList[i];
				var item = bag.itemElement;

				titleString += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_FORMAT_00016), item.jpName, bag.itemCount);
				recyclePoint += (item.recyclePoint * bag.itemCount);
			}

			convertRecyclePointNumLLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STR_FORMAT_00005), recyclePoint);
			convertItemPanel.DescText = titleString;
			// Called after the text is replaced so the new list is shown from its start.
			convertItemPanel.ScrollReset();
		}

		protected override void Awake()
		{
			base.Awake();

			SetText();

			SetFocus();
		}

		/// <summary>
		/// textの文字列を設定する
		/// </summary>
		private void SetText()
		{
			titleLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_RECYCLE_CHECK_MESSAGE);
			okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_COMMON_OK);
			cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_COMMON_CANCEL);
			comfirmTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_WORD27);

			convertRecyclePointTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_KEIHIN_WORD03);
			convertRecyclePointUnitTextLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_KODOMI_WORD03);
		}

		public override void OnChildClick(GameObject component)
		{
			// The flag is never cleared, because every accepted action ends by destroying the
			// dialog.
			if(isClickTask)
			{
				return;
			}
			isClickTask = true;
			ClickTask(component);
		}

		private void ClickTask(GameObject button)
		{
			var name = button.name;

			// Matched against the button GameObject names in the prefab; a click on any other
			// child does nothing here but has already set isClickTask.
			if(name == "Button_OK")
			{
				ClickOK();
			}

			if(name == "Button_Cancel")
			{
				ClickCancel();
			}
		}

		// バックキー入力
		public override void OnBackKey()
		{
			if(isClickTask)
			{
				return;
			}
			isClickTask = true;
			ClickCancel();
		}

		/// <summary>
		/// The callback runs before Destroy, which Unity carries out only at the end of the frame,
		/// so the callback still sees the dialog alive.
		/// </summary>
		private void ClickOK()
		{
			result(true);

			Destroy(gameObject);
		}

		private void ClickCancel()
		{
			result(false);

			Destroy(gameObject);
		}

		/// <summary>
		/// Toolbarのフォーカス可能リストを作成しPanelにフォーカスをセットする
		/// </summary>
		private void SetFocus()
		{
			// The focus order follows GetFocusObjList: OK first, then Cancel.
			focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.BUTTON, gameObject);
		}

		private List<GameObject> GetFocusObjList()
		{
			var objList = new List<GameObject>();

			objList.Add(okButton);
			objList.Add(cancelButton);

			return objList;
		}
	}
}

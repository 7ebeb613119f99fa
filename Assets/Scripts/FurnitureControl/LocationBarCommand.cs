/*
 * Handles a click on one placement-slot bar. Execute copies the bar's transform and accessory into
 * the select and rotate managers, then enables or greys out the rotation and placement buttons. A
 * slot whose furniture id is above zero counts as occupied, and zero or below counts as empty.
 * Both managers must be set through their setters before Execute or is_selected runs. The buttons
 * and labels may be left unset, because each is null-checked.
 */
using UnityEngine;
using GuildRoom;
using GuildRoomEdit;

namespace FurnitureControl
{
	///<summary>設置場所用バー操作マネージャークラス</summary>
	public class LocationBarCommand : IBarCommand
	{
		///<summary>選択家具管理マネージャー</summary>
		private ISelectAccessoryManager m_select_accessory_manager;

		///<summary>家具回転管理マネージャー</summary>
		private IRotateAccessoryManager m_rotate_accessory_manager;

		/// <summary>配置ボタン</summary>
		private UIButton m_placement_button;

		/// <summary>配置ボタンラベル</summary>
		private UILabel m_placement_button_label;

		/// <summary>回転ボタン</summary>
		private UIButton m_rotation_button;

		/// <summary>回転ボタンラベル</summary>
		private UILabel m_rotation_button_label;

		/// <summary>残りの設定可能数</summary>
		private int m_rest_amount;

		///<summary>選択家具管理マネージャー</summary>
		public ISelectAccessoryManager select_accessory_manager
		{ set{ m_select_accessory_manager = value; } }

		///<summary>家具回転管理マネージャー</summary>
		public IRotateAccessoryManager rotate_accessory_manager
		{ set{ m_rotate_accessory_manager = value; } }

		///<summary>家具を選択しているかどうか</summary>
		///
		///<returns>家具選択しているならtrue</returns>
		public bool is_selected
		{ get { return (m_select_accessory_manager.transform != null); } }

		///<summary>選択場所に家具が未設置かどうか</summary>
		///
		///<returns>未設置ならtrue</returns>
		public bool is_empty
		{ get { return (m_select_accessory_manager.accessory.furniture.id <= 0); } }

		/// <summary>配置ボタン</summary>
		public UIButton placement_buttom
		{ set { m_placement_button = value; } }

		/// <summary>配置ボタンラベル</summary>
		public UILabel placement_buttom_label
		{ set { m_placement_button_label = value; } }

		/// <summary>回転ボタン</summary>
		public UIButton rotation_buttom
		{ set { m_rotation_button = value; } }

		/// <summary>回転ボタンラベル</summary>
		public UILabel rotation_buttom_label
		{ set { m_rotation_button_label = value; } }

		/// <summary>残りの設定可能数</summary>
		public int rest_amount
		{ set { m_rest_amount = value; } }

		///<summary>家具選択動作実行</summary>
		///
		///<param name="bar">選択家具のメタデータ</param>
		public void Execute(BarBase bar)
		{
			// The cast assumes every bar handed to this command carries LocationBar.BarMetaData.
			LocationBar.BarMetaData md = bar.MetaData as LocationBar.BarMetaData;
			m_select_accessory_manager.transform = md.transform;
			m_select_accessory_manager.accessory = md.accessory;
			// The rotate manager gets the same accessory, so the rotation button acts on the slot
			// just chosen.
			m_rotate_accessory_manager.accessory = md.accessory;

			//☆回転ボタン状態変更処理
			bool f = md.accessory.furniture.id > 0;
			// Rotation is only offered when the slot holds furniture.
			if (m_rotation_button != null)
				m_rotation_button.isEnabled = f;
			if (m_rotation_button_label != null)
				m_rotation_button_label.color = (f ? Color.white : Color.gray);

			//☆配置ボタン状態変更処理
			bool p = true;
			// An occupied slot can always be re-placed, while an empty slot needs a free placement
			// left. For example, rest_amount 0 with id 0 disables the button.
			if (md.accessory.furniture.id <= 0)
				p = m_rest_amount > 0;
			if (m_placement_button != null)
				m_placement_button.isEnabled = p;
			if (m_placement_button_label != null)
				m_placement_button_label.color = (p ? Color.white : Color.gray);
		}
	}
}

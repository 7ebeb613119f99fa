/*
 * Builds the housing menu panel, which pairs a left-side MenuUI (housing, permission, room change,
 * model room, shop and close buttons) with five right-side furniture and layout buttons labelled
 * from the string table. Callers get the panel from Create and then hand in handlers through the
 * Set...Command methods. Left-side handlers are passed straight to MenuUI, while each right-side
 * handler is wrapped so that the panel destroys itself after the handler runs. Start gives focus
 * handling to all eleven buttons in push-button mode, and the back key acts like the close button.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	/// <summary>
	/// マイルームメニュー
	/// </summary>
	public class HousingMenuWindow: UiPanelControl
	{
		[SerializeField]
		private MenuUI m_menu_ui;   //メニュー左側

        [SerializeField]
        private UILabel m_right_title_label;    //右側タイトル

        [SerializeField]
		private UITextButton m_furniture_list_button;   //家具一覧ボタン

        [SerializeField]
		private UITextButton m_furniture_buy_button;    //家具を買うボタン

        [SerializeField]
		private UITextButton m_furniture_create_button; //家具を作るボタン

        [SerializeField]
		private UITextButton m_furniture_sale_button;   //家具を売るボタン

        [SerializeField]
		private UITextButton m_change_layout_button;    //レイアウト変更ボタン

        /// <summary>
        /// Focus controller created by UpdateFocus; it is kept so that a later update can destroy
        /// it before making a new one.
        /// </summary>
        private UIFocusableComponent m_focus;

        public HousingMenuWindow()	{}

		public static HousingMenuWindow Create()
		{
			// GetComponent returns null if the created object has no HousingMenuWindow, so callers
			// would then fail on their first setter call.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH , Module.gwl<string>(1648703691u)).GetComponent<HousingMenuWindow>();
        }

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			//家具一覧
			m_furniture_list_button.SetPanelControl(this);
            // The right-side setters look this component up with GetComponent, so a setter that
            // runs before Awake would find no component and throw.
            m_furniture_list_button.gameObject.AddComponent<ActionCommandComponent>();
            m_furniture_list_button.label_text = StringTable.GetStringTable((StringTable.TableData)5068);

            //家具を買う
            m_furniture_buy_button.SetPanelControl(this);
            m_furniture_buy_button.gameObject.AddComponent<ActionCommandComponent>();
            m_furniture_buy_button.label_text = StringTable.GetStringTable((StringTable.TableData)5069);

            //家具を作る
            m_furniture_create_button.SetPanelControl(this);
            m_furniture_create_button.gameObject.AddComponent<ActionCommandComponent>();
            m_furniture_create_button.label_text = StringTable.GetStringTable((StringTable.TableData)5070);

            //家具を売る
            m_furniture_sale_button.SetPanelControl(this);
            m_furniture_sale_button.gameObject.AddComponent<ActionCommandComponent>();
            m_furniture_sale_button.label_text = StringTable.GetStringTable((StringTable.TableData)5071);

            //右側タイトル
            m_right_title_label.text = StringTable.GetStringTable((StringTable.TableData)5067);


            //レイアウト変更ボタン
            m_change_layout_button.SetPanelControl(this);
            m_change_layout_button.gameObject.AddComponent<ActionCommandComponent>();
            m_change_layout_button.label_text = StringTable.GetStringTable((StringTable.TableData)5064);
        }

        /// <summary>
        /// 許可ボタンの処理を変更
        /// </summary>
        public void SetPermissionButtonCommand(Action dst)
        {
            // Unlike the right-side setters, nothing here closes the panel, so whether a left-side
            // press closes the menu depends on dst or MenuUI.
            this.m_menu_ui.SetPermissionButtonCommand(dst);
        }

        /// <summary>
        /// ルームチェンジボタンの処理を変更
        /// </summary>
        public void SetRoomChangeButtonCommand(Action dst)
		{
			this.m_menu_ui.SetRoomChangeButtonCommand(dst);
		}

		/// <summary>
		/// モデルルームボタンの処理を変更
		/// </summary>
		public void SetModelRoomButtonCommand(Action dst)
		{
			this.m_menu_ui.SetModelRoomButtonCommand(dst);
		}

		/// <summary>
		/// 閉じるボタンの処理を変更
		/// </summary>
		public void SetCloseButtonCommand(System.Action dst)
		{
			this.m_menu_ui.SetCloseButtonCommand(dst);
		}

        /// <summary>
        /// 家具一覧ボタンの処理を変更
        /// </summary>
        public void SetFurnitureListButtonCommand(Action dst)
        {
            // Each call replaces the previous action rather than adding to it, so only the last
            // handler given is run.
            this.m_furniture_list_button.GetComponent<ActionCommandComponent>().action = delegate ()
            {
                // dst runs before Destroy. If dst throws, the panel is not destroyed, and a null
                // dst throws only when the button is pressed.
                dst();

                //家具一覧を押下した時に、メニューを閉じる
                UnityEngine.Object.Destroy(this.gameObject);
            };
        }

        /// <summary>
        /// 家具を買うボタンの処理を変更
        /// </summary>
        public void SetFurnitureBuyButtonCommand(Action dst)
        {
            this.m_furniture_buy_button.GetComponent<ActionCommandComponent>().action = delegate ()
            {
                dst();

                //家具を買うを押下した時に、メニューを閉じる
                UnityEngine.Object.Destroy(this.gameObject);
            };
        }

        /// <summary>
        /// 家具を作るボタンの処理を変更
        /// </summary>
        public void SetFurnitureCreateButtomCommand(Action dst)
        {
            this.m_furniture_create_button.GetComponent<ActionCommandComponent>().action = delegate ()
            {
                dst();

                //家具を作るを押下した時に、メニューを閉じる
                UnityEngine.Object.Destroy(this.gameObject);
            };
        }

        /// <summary>
        /// 家具を売るボタンの処理を変更
        /// </summary>
        public void SetFurnitureSaleButtonCommand(Action dst)
        {
            this.m_furniture_sale_button.GetComponent<ActionCommandComponent>().action = delegate ()
            {
                dst();

                //家具を売るを押下した時に、メニューを閉じる
                UnityEngine.Object.Destroy(this.gameObject);
            };
        }

        /// <summary>
        /// レイアウト変更ボタンの処理を変更
        /// </summary>
        public void SetChangeLayoutButtonCommand(Action dst)
        {
            this.m_change_layout_button.GetComponent<ActionCommandComponent>().action = delegate ()
            {
                dst();

                //レイアウト変更ボタンを押下した時に、メニューを閉じる
                UnityEngine.Object.Destroy(this.gameObject);
            };
        }

        private void Start()
		{
			// Focus is built in Start rather than Awake, which gives callers the frame between
			// creation and Start to set things up first.
			this.UpdateFocus();
		}

		private void UpdateFocus()
		{
			if (m_focus != null)
			{
				// Destroying the old controller before creating a new one keeps repeated updates
				// from stacking several focus controllers on the same buttons.
				UnityEngine.Object.Destroy(m_focus.gameObject);
			}

			this.m_focus = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjects(),
				UIFocusableComponent.OperationMode.PUSH_BUTTON, this.gameObject);
		}

		/// <summary>
		/// Lists the six left-side buttons first and then the five right-side ones; a subclass can
		/// override this to change which buttons take focus.
		/// </summary>
		protected virtual GameObject[] GetFocusObjects()
		{
			return new GameObject[]
			{
				m_menu_ui.housing_button.gameObject,
				m_menu_ui.permission_button.gameObject,
				m_menu_ui.room_change_button.gameObject,
				m_menu_ui.model_room_button.gameObject,
				m_menu_ui.shop_button.gameObject,
				m_menu_ui.close_button.gameObject,
                m_furniture_list_button.gameObject,
                m_furniture_buy_button.gameObject,
                m_furniture_create_button.gameObject,
                m_furniture_sale_button.gameObject,
                m_change_layout_button.gameObject
            };
		}

		public override void OnChildClick(GameObject component)
		{
			var btn = component.GetComponent<ButtonCommandComponent>();
			// A clicked object without a ButtonCommandComponent is ignored, so the click does
			// nothing.
			if (btn != null)
			{
				btn.Execute();
			}
		}

		public override void OnBackKey()
		{
			// The back key reuses the click path for the close button, so it does exactly what a
			// close click does, including nothing when that button has no ButtonCommandComponent.
			this.OnChildClick(this.m_menu_ui.close_button.gameObject);
		}
	}
}

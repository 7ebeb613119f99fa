/*
 * A menu panel offering to enter the player's own room, go to another room, open a help book, or
 * close. Awake localizes the labels and attaches ActionCommandComponent handlers. The other-room
 * and close handlers get their actions only when SetGoOtherRoomButtonCommand and
 * SetCloseButtonCommand supply callbacks, and those callbacks then destroy the window. Entering
 * the own room hides the menu behind a yes/no dialog, then asks the IRoomEnterManager given to
 * SetRoomEnterManager to enter with character id 0. SetHelpBookElement looks up the help book and
 * hides the help button when none is found.
 */
using UnityEngine;

namespace MyRoomEnter 
{
	public class MenuWindow : UiPanelControl 
	{
		// UIインスペクタで参照をセットするフィールド
		// ロケール設定ができるように、テキスト表示ではなく、
		// StringTableのリファレンスにしている
		[SerializeField] private UILabel m_title_label;
		// controls
		[SerializeField] private UITextButton m_go_my_room_button;
		[SerializeField] private UITextButton m_go_other_room_button;
		[SerializeField] private UITextButton m_close_button;
        [SerializeField] private GameObject m_helpBookButton;
		
		// ui_manager
		private UIFocusableComponent m_focus;

		// MyRoomに入室する処理の差し替え用
		private IRoomEnterManager m_room_enter_manager;
        
        // 表示するヘルプ本のゲームデータ.存在しない場合はnull
        private HelpBookElement m_helpBookElement = null;
		public MenuWindow()
        {
        }

        /// <summary>
        /// Instantiates the menu_window prefab under the UI root and returns its MenuWindow
        /// component.
        /// </summary>
        public static MenuWindow Create()
        {
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "menu_window", true).GetComponent<MenuWindow>();
        }

        protected override void Awake()
        {
            base.Awake();
            
			m_title_label.text = StringTable.GetStringTable(StringTable.TableData.MENU_WINDOW_TITLE);
			m_go_other_room_button.label_text = StringTable.GetStringTable(StringTable.TableData.ROOM_ENTER_DIALOG_GO_OTHER_ROOM);
			m_go_my_room_button.label_text = StringTable.GetStringTable(StringTable.TableData.ROOM_ENTER_DIALOG_GO_MY_ROOM);
			m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.COMMON_CLOSE);
			// 処理を入れる
			m_go_my_room_button.AddComponent<ActionCommandComponent>().action = ClickGoMyRoomButton;
			// No action is set here; the component gets one only when SetGoOtherRoomButtonCommand
			// runs.
			m_go_other_room_button.AddComponent<ActionCommandComponent>();
			m_close_button.AddComponent<ActionCommandComponent>();
            m_helpBookButton.AddComponent<ActionCommandComponent>().action = ClickHelpBook;
		}

		public void SetRoomEnterManager(IRoomEnterManager manager)
		{
			m_room_enter_manager = manager;
		}

		public void SetGoOtherRoomButtonCommand(System.Action dst)
		{
			// The callback runs before the window is destroyed, so dst can still use this window's
			// objects.
			m_go_other_room_button.GetComponent<ActionCommandComponent>().action = ()=>{ dst(); Destroy(gameObject); } ;
		}

		public void SetCloseButtonCommand(System.Action dst)
		{
			m_close_button.GetComponent<ActionCommandComponent>().action = ()=>{ dst(); Destroy (gameObject); };
		}
		
		// マスターデータから表示するヘルプ本を取り出す
		public void SetHelpBookElement()
		{
            // Only an enabled invite entry for the menu window yields a help book; a missing or
            // disabled entry leaves m_helpBookElement unchanged.
            ContentInviteElement? element = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.MENU_WINDOW);
            if(element != null)
            {
                ContentInviteElement exists = element.Value;
                
                if(exists.isEnable)
                {
                    m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.Value.help_book_id);
                }
            }

            //ヘルプ本がない場合はボタン自体非表示とする
            if(m_helpBookElement == null)
            {
                m_helpBookButton.SetActive(false);
            }
        }
        
		void Start()
		{
			UpdateFocus(); 
		}

		private void UpdateFocus()
		{
			if(m_focus != null)
			{
				// ui_focus はDestroyすると子オブジェクトのフォーカスが
				// デフォルトに戻る。
				Destroy(m_focus.gameObject);
			}

			// Focus covers the two room buttons and the close button from GetFocusObjects; the
			// help button is not in the list.
			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.UI_ONLY, this.gameObject);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			return new GameObject[] { 
				m_go_my_room_button.gameObject, 
				m_go_other_room_button.gameObject, 
				m_close_button.gameObject
			};
		}

		/// <summary>
		/// Clicks are routed to the child's ButtonCommandComponent; a child without one is ignored.
		/// </summary>
		public override void OnChildClick(GameObject component) 
		{
			ButtonCommandComponent action = component.GetComponent<ButtonCommandComponent>(); 

			if(action != null)
			{
				action.Execute();
			}
		}

		public override void OnBackKey()
		{
			// The back key behaves like pressing close, so it runs whatever SetCloseButtonCommand
			// installed, including destroying the window.
			OnChildClick(m_close_button.gameObject);
		}

        private void ClickHelpBook()
        {
            //対象のヘルプ本が設定されていない場合は、このコンポーネントの役目は
            //終了しているあずなので何もしない
            if(m_helpBookElement == null) return;

            // The menu stays hidden while the help content is shown and is reactivated in the
            // callback whatever result it passes.
            gameObject.SetActive(false);
			HelpContentExec exes = HelpContentExec.Create((res)=>
                {
				    gameObject.SetActive(true);
                }, 
                m_helpBookElement);
		}

		public void ClickGoMyRoomButton()
		{
			// Declining reshows the menu; accepting goes on to ClickRoomEnterDialogYesButton.
			YesNoWindowWithMultiMessage.Create((bool result) => {
                if(result ==false) {
				    gameObject.SetActive(true);

                    return;
                }

				ClickRoomEnterDialogYesButton();
            }, 
				StringTable.GetStringTable(StringTable.TableData.ROOM_ENTER_DIALOG_GO_MY_ROOM), 
				StringTable.GetStringTable(StringTable.TableData.YES_NO_WINDOW_128253_MESSAGE), 
				StringTable.GetStringTable(StringTable.TableData.UI_BUTTON_TEXT_YES), 
				StringTable.GetStringTable(StringTable.TableData.UI_BUTTON_TEXT_NO)
            );

			// Hiding comes after the dialog is created, so the menu is out of view while the
			// dialog waits for an answer.
			gameObject.SetActive(false);
		}

		public void ClickRoomEnterDialogYesButton()
		{
			// 他の人の部屋に入る場合 = 0 を指定するとMyRoomに入ります。
			m_room_enter_manager.character_id = 0; 
			// On failure an OK dialog is shown and the hidden menu reappears when it is closed. On
			// success the window is destroyed, and the check skips Destroy if it is already gone.
			m_room_enter_manager.EnterRoom((ServerApiResult result)=>{
				// MyRoom以外へ飛ぶ事はないはずだが・・・一応。
			if(ServerApiResult.SUCCESS != result)
			{
					OKWindowWithMultiMessage.Create(()=>{ gameObject.SetActive(true);},
					                                   StringTable.GetStringTable(StringTable.TableData.COMMON_MODAL_TITLE),
					                                   StringTable.GetStringTable(StringTable.TableData.COMMON_MSG_MYROOM_ENTER_FAILED)
					                                   );
				return;
			}

			if(gameObject)
			{
				Destroy (gameObject);
			}
			});
		}
	}
}

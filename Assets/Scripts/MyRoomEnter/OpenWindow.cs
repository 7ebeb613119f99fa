/*
 * Runs the room purchase window. Awake reads the required level, the room id and that room's money
 * cost from global constant and room type data, fills the fixed labels, and attaches command
 * components to the three buttons. Callers then supply the buy manager, the OK, cancel and
 * sample-room actions, and the player's money and level. Each of those two setters recolors its
 * value and recomputes the buy button, so buying stays disabled until both have passed. Buying
 * hands the room id to the buy manager and turns its result into a dialog, while the sample-room
 * button offers a confirmed move to a field location.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using MyRoom;

namespace MyRoomEnter
{
    public class OpenWindow : UiPanelControl
    {
        [SerializeField] UILabel m_title_label = null;
        [SerializeField] UILabel m_message_label = null;
        [SerializeField] UILabel m_cost_money_name_label = null;
        [SerializeField] UILabel m_cost_money_value_label = null;
        [SerializeField] UILabel m_possession_money_name_label = null;
        /// <summary>
        /// Receives the player's money, formatted with the same string table entry as the cost
        /// value, and is left empty until SetPossessionMoney runs.
        /// </summary>
        [SerializeField] UILabel m_possession_money_value_laebl = null;
        [SerializeField] UILabel m_level_name_label = null;
        [SerializeField] UILabel m_level_value_label = null;
        [SerializeField] UITextButton m_buy_button = null;
        [SerializeField] UITextButton m_cancel_button = null;
        [SerializeField] UITextButton m_sampleRoomVisitButton = null;

        UIFocusableComponent m_focus = null;
        /// <summary>
        /// Must be assigned through SetRoomBuyManager before the buy button is clicked, because
        /// ClickBuyButton uses it without a null check.
        /// </summary>
        IRoomBuyManager m_room_buy_manager = null;
        int m_buy_room_id = 0;
        int m_cost_money = 0;
        /// <summary>
        /// Minimum player level for buying. It stays 0 if the constant is missing or does not
        /// parse, because TryParse writes 0 on failure.
        /// </summary>
        int m_cost_level = 0;
        /// <summary>
        /// Both flags start false, and UpdateBuyButton requires both, so SetPossessionMoney and
        /// SetLevel must each report success before the buy button becomes enabled.
        /// </summary>
        bool m_is_money_ok = false;
        bool m_is_level_ok = false;
        /// <summary>
        /// Optional action, null-checked before use, that runs after the duplicate-room dialog is
        /// confirmed.
        /// </summary>
        Action m_room_buy_dialog_ok_command = null;

        /// <summary>
        /// Instantiates the window prefab under the UI root and returns its OpenWindow component.
        /// </summary>
        public static OpenWindow Create()
        {
            return CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH,
                                           ResourceString.ROOM_SELECT_WINDOW_PATH ).GetComponent<OpenWindow>();
        }

        /// <summary>
        /// Assigned only by SetSampleRoomButtonState, and read by ClickSampleRoomButton for the
        /// destination field and position.
        /// </summary>
        public FieldEntranceElement sampleRoomInfo
        {
            get;
            protected set;
        }

        protected override void Awake()
        {
            base.Awake();
            // The value parsed from this constant sets the level requirement, and the next
            // constant sets the room id. The cost then comes from the room type record for that id
            // and stays 0 if no record exists.
            var room_basic_cost = GlobalResources.GLOBAL_RESOURCES.constData.Find( "MyroomRoomIntensity" );
            if( room_basic_cost != null )
            {
                int.TryParse( room_basic_cost.value[ 0 ], out m_cost_level );
            }
            var player_basic_level = GlobalResources.GLOBAL_RESOURCES.constData.Find( "MyroomLevel" );
            if( player_basic_level != null )
            {
                int.TryParse( player_basic_level.value[ 0 ], out m_buy_room_id );
            }
            var room_type_info = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.Find( m_buy_room_id );
            if( room_type_info != null )
            {
                m_cost_money = room_type_info.cost_money;
            }

            m_title_label.text = StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_TITLE_LABEL );
            // The level requirement is inserted into the condition message, so a failed parse
            // shows 0 here.
            m_message_label.text = string.Format( StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_LEVEL_CONDITION_MESSAGE ), m_cost_level );

            m_cost_money_name_label.text = StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_COST_MONEY_NAME_LABEL );
            m_cost_money_value_label.text = string.Format( StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_COST_MONEY_VALUE_LABEL ), m_cost_money );
            m_possession_money_name_label.text = StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_POSSESSION_MONEY_NAME_LABEL );
            m_possession_money_value_laebl.text = string.Empty;

            m_level_name_label.text = StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_LEVEL_NAME_LABEL );
            m_level_value_label.text = string.Empty;

            m_buy_button.label_text = StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_BUY_LABEL );
            m_cancel_button.label_text = StringTable.GetStringTable( StringTable.TableData.CANCEL_LABEL );
            m_buy_button.is_enabled = false; //宝石情報取得前に表示タイミングがあるので最初は押せないようにしておく
            m_sampleRoomVisitButton.label_text = StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_SAMPLE_ROOM_VISIT_LABEL );

            m_buy_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickBuyButton;
            // The cancel and sample buttons get empty command components here, and their actions
            // are set later by SetCancelButtonCommand and SetSampleRoomButtonCommand.
            m_cancel_button.gameObject.AddComponent<ActionCommandComponent>();
            m_sampleRoomVisitButton.gameObject.AddComponent<ActionCommandComponent>();
        }

        public void SetRoomBuyManager( IRoomBuyManager manager )
        {
            m_room_buy_manager = manager;
        }

        public void SetPossessionMoney( int money )
        {
            // The player can afford the room when money is at least the cost. For example, with a
            // cost of 500, 300 gives false and a red value, and 500 gives true.
            m_is_money_ok = ( m_cost_money <= money ? true : false );
            m_possession_money_value_laebl.text = string.Format( StringTable.GetStringTable( StringTable.TableData.MY_ROOM_ENTER_COST_MONEY_VALUE_LABEL ), money );
            m_possession_money_value_laebl.color = ( m_is_money_ok ? Color.white : Color.red );

            UpdateBuyButton();
        }

        public void SetLevel( int level, bool is_rein_carnation_ok )
        {
            // For example, with a required level of 30, level 25 fails and shows red unless the
            // reincarnation flag is true.
            m_is_level_ok = ( m_cost_level <= level || is_rein_carnation_ok ); //輪廻転生済ならリミットを超えているのでOK
            m_level_value_label.text = level.ToString();
            m_level_value_label.color = ( m_is_level_ok ? Color.white : Color.red );
            UpdateBuyButton();
        }

        /// <summary>
        /// Hides the sample-room button when the SampleRoomID constant is absent or has no field
        /// entrance entry (looked up with 0 as the second key). Otherwise it keeps that entry for
        /// the visit.
        /// </summary>
        public void SetSampleRoomButtonState()
        {
            var sampleRoomId = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry( "SampleRoomID" );
            if( !sampleRoomId.HasValue )
            {
                m_sampleRoomVisitButton.enabled = false;
                m_sampleRoomVisitButton.gameObject.SetActive( false );
                return;
            }
            sampleRoomInfo = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(
                    sampleRoomId.Value, 0 );
            if( sampleRoomInfo == null )
            {
                m_sampleRoomVisitButton.enabled = false;
                m_sampleRoomVisitButton.gameObject.SetActive( false );
                return;
            }
        }

        public void SetRoomBuyDialogOKCommand( Action dst )
        {
            m_room_buy_dialog_ok_command = dst;
        }

        public void SetCancelButtonCommand( Action dst )
        {
            // Clicking cancel, or any path that routes through it, runs the caller's action first
            // and then destroys this window.
            m_cancel_button.GetComponent<ActionCommandComponent>().action = () =>
            {
                dst();
                UnityEngine.Object.Destroy( gameObject );
            };
        }

        public void SetSampleRoomButtonCommand( Action dst )
        {
            m_sampleRoomVisitButton.GetComponent<ActionCommandComponent>().action = () =>
            {
                ClickSampleRoomButton( dst );
            };
        }
    
        void Start()
        {
            UpdateFocus();
        }

        void UpdateFocus()
        {
            if( m_focus != null ) { Destroy( m_focus.gameObject ); } //再取得用にフォーカスを削除しておく
            // Focus covers only the cancel and buy buttons, not the sample-room button. Subclasses
            // can change the set by overriding GetFocusObjects.
            m_focus = UIFocusableComponent.CreateAndSetFocus( GetFocusObjects(), UIFocusableComponent.OperationMode.SELECTED, gameObject );
        }

        protected virtual GameObject[] GetFocusObjects()
        {
            return new GameObject[]{ m_cancel_button.gameObject, m_buy_button.gameObject };
        }

        /// <summary>
        /// Runs the ButtonCommandComponent found on the clicked object. Objects without one are
        /// ignored.
        /// </summary>
        public override void OnChildClick( GameObject component )
        {
            ButtonCommandComponent command_component = component.GetComponent<ButtonCommandComponent>();
            if( command_component != null )
            {
                command_component.Execute();
            }
        }

        /// <summary>
        /// The back key takes the same path as clicking cancel.
        /// </summary>
        public override void OnBackKey()
        {
            OnChildClick( m_cancel_button.gameObject );
        }

        void UpdateBuyButton()
        {
            m_buy_button.is_enabled = m_is_money_ok && m_is_level_ok;
        }

        void ClickBuyButton()
        {
            var game_obejct = gameObject; //中でDestroyするので、実行前にのこしておく
            // The room id from Awake is handed to the manager before the purchase starts.
            m_room_buy_manager.room_id = m_buy_room_id;
            m_room_buy_manager.BuyStart( ( ServerApiResult result ) =>
                {
                    // The callback shown builds an error dialog from every result it receives. It
                    // uses the generic server error text, or the duplicate-purchase title and
                    // message when the room was already opened.
                    var error_message_title = StringTable.GetStringTable( StringTable.TableData.DIALOG_TITLE_ERROR );
                    //DB不整合エラー
                    var error_message = StringTable.GetStringTable( StringTable.TableData.DIALOG_MESSAGE_ERROR_SERVER_ERROR );
                    if( result == ServerApiResult.CastleExpansionError_RoomAlreadyOpened )
                    {
                        //DB整合性エラー(既に所有部屋であったケース)→一旦すすんだことにする
                        error_message_title = StringTable.GetStringTable( StringTable.TableData.DIALOG_TITLE_ERROR_DUPLICATE_ROOM_BUY );
                        error_message = StringTable.GetStringTable( StringTable.TableData.DIALOG_MESSAGE_ERROR_DUPLICATE_ROOM_BUY ); //「既に所有済」とあるが、多重部屋購入起動の場合にここを通る
                    }

                    OKWindowWithMultiMessage.Create( () =>
                    {
                        // On OK after a duplicate purchase, the window is destroyed and the OK
                        // command runs. Any other result goes through the cancel path, which runs
                        // the cancel action and destroys the window.
                        if( result == ServerApiResult.CastleExpansionError_RoomAlreadyOpened )
                        {
                            // Unity's overloaded null check is false once the object has been
                            // destroyed, so this skips a window that is already gone.
                            if( game_obejct != null ) { Destroy( game_obejct ); }
                            if( m_room_buy_dialog_ok_command != null ) { m_room_buy_dialog_ok_command(); }
                        }
                        else
                        {
                            OnChildClick( m_cancel_button.gameObject );
                        }
                    }, error_message_title, error_message );
                    // The window is hidden, not destroyed, while the dialog is open, so the OK
                    // handler can still use it.
                    if( game_obejct != null ) { game_obejct.SetActive( false ); }
                } );
        }

        void ClickSampleRoomButton( Action finish )
        {
            // The window is hidden while the yes/no dialog is shown. A "no" answer shows it again.
            gameObject.SetActive( false );
            var dialog = YesNoExec.Create(
                (res) =>
                {
                    if( res )
                    {
                        // A "yes" answer requests a field move to the sample room's stored field
                        // number, position and angle.
                        GameCommandApi.RequestCommand(
                            ResourceString.DO_MOVE_FIELD_COMMAND_NAME,
                            sampleRoomInfo.field_no, sampleRoomInfo.position_x,
                            sampleRoomInfo.position_y, sampleRoomInfo.position_z,
                            sampleRoomInfo.angle
                        );
                        // Unity's bool conversion is false for a destroyed button, so the cancel
                        // path only runs while the window still exists.
                        if( m_cancel_button )
                            OnChildClick( m_cancel_button.gameObject );
                    }
                    else
                    {
                        this.gameObject.SetActive( true );
                    }
                    // Runs after either answer, following the move request or the re-show.
                    finish();
                },
                    StringTable.GetStringTable( StringTable.TableData.SAMPLE_ROOM_VISIT_CONFIRM ),
                    StringTable.GetStringTable( StringTable.TableData.SAMPLE_ROOM_VISIT_CONFIRM_TITLE )
                );
        }
    }
}

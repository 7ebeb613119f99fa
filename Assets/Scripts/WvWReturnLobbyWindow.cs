/*
 * Confirmation dialog for returning to the WvW lobby, which costs crystals. Awake fills the static
 * texts, hides the main UI and sets up focus and a full-screen blocking collider. The Start
 * coroutine fetches the player's crystal count, looks up the lobby transport cost for the player's
 * team in the current channel, and disables Yes when the cost exceeds the holdings. Only after
 * that is the back key enabled. Pressing Yes runs an optional countdown, then the server request,
 * then Delete. Delete undoes the UI changes made in Awake and Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WvW拠点復帰
/// </summary>
public class WvWReturnLobbyWindow : UiPanelControl
{
    /// タイトル
    [SerializeField]
    private UILabel m_TitleLabel;
    /// メッセージ
    [SerializeField]
    private UILabel m_Msg1Label;
    [SerializeField]
    private UILabel m_Msg2Label;
    /// クリスタル所持メッセージ
    [SerializeField]
    private UILabel m_FrameLabel;
    /// YESボタンのLabel
    [SerializeField]
    private UILabel m_YesButtonLabel;
    /// NOボタンのLabel
    [SerializeField]
    private UILabel m_NoButtonLabel;
    /// 上からの ui の当たり判定
    [SerializeField]
    private BoxCollider m_Col;
    [SerializeField]
    private UISprite m_YesButtonSprite;
    [SerializeField]
    private BoxCollider m_YesButtonCol;

    private int m_MyCristal;
    private bool m_IsClickDisable;
    private int m_Cost;
    private bool m_BackKeyEnable;

    public static WvWReturnLobbyWindow Create()
    {
        // Instantiates the window prefab under the UI root and returns its component.
        WvWReturnLobbyWindow _WvWProg = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.WVW_RETURN_LOBBY_WINDOW_PATH).GetComponent<WvWReturnLobbyWindow>();

        return _WvWProg;
    }

    protected override void Awake()
    {
        base.Awake();

        // Restored to true in Delete.
        UIManager.MainUIVisible = false;

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_TITLE);
        m_Msg1Label.text = StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_MSG1);
        m_Msg2Label.text = StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_MSG2);

        m_FrameLabel.text = string.Empty;
        m_YesButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON5_YES);

        m_NoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON5_NO);

        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(m_YesButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_NoButtonLabel.transform.parent.gameObject);

        // フォーカスするオブジェクトを指定
        UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.Default, gameObject);

        // Twice the UI root's width and height, so the collider covers the whole screen and
        // catches input meant for UI underneath.
        m_Col.size = new Vector3(GameSystemBase.UIRootWidth * 2.0f, GameSystemBase.UIRootHeight * 2.0f, 1.0f);

        Vector3 windowPosition = gameObject.transform.position;
        float depthOffset = -600.0f;
        // The offset is scaled into world units by the window's scale. For example, a lossyScale.z
        // of 0.5 gives a world z of -300.
        windowPosition.z = depthOffset * gameObject.transform.lossyScale.z;
        gameObject.transform.position = windowPosition;

        UIManager.playerControlPad.directionJoystick.Visible = true;
    }

    /// <summary>
    /// 削除
    /// </summary>
    private void Delete()
    {
        // Reverses Awake's main UI hiding, clears the invalidGamePlay flag and resets the joystick
        // moved in Start.
        UIManager.MainUIVisible = true;
        SceneManager.invalidGamePlay = false;
        UIManager.playerControlPad.directionJoystick.ResetPos();

        Destroy(gameObject);
    }

    /// <summary>
    /// Start
    /// </summary>
    private IEnumerator Start()
    {
        // Puts the joystick one unit below the window's local z, just ahead of it along z. Delete
        // resets its position.
        Vector3 _pos = UIManager.playerControlPad.directionJoystick.transform.localPosition;
        UIManager.playerControlPad.directionJoystick.transform.localPosition = new Vector3(_pos.x, _pos.y, gameObject.transform.localPosition.z - 1.0f);

        {
            CommonUtilBase.CreateConnectDialog();

            ChrStatResponsePacket _chrResPacket = null;
            // Waits for the exchange. The callback stores the response, and its inHaveMoney is
            // read as the crystal count.
            yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((resp) => { _chrResPacket = resp; }, new ChrStatRequestPacket());
            m_MyCristal = _chrResPacket.inHaveMoney;

            CommonUtilBase.DeleteConnectDialog();
        }

        // WvW拠点情報
        WvWTransportElement[] wvw_lobby_array;
        int _trans_field;
        {
            // The lobby field number depends on the player's team. The transport list depends on
            // the current channel.
            _trans_field = GlobalResources.GLOBAL_RESOURCES.wvwFieldData.GetLobbyRoomFieldNo((int)NetManager.inst.mainPlayer.teamType);
            int _channel_no = NetManager.inst.channelFieldNo;
            wvw_lobby_array = GlobalResources.GLOBAL_RESOURCES.wvwTransportData.find_list( _channel_no );
        }

        // WvW拠点のデータアイテム
        WvWTransportElement _wvw_lobby = new WvWTransportElement();
        foreach( var _item in wvw_lobby_array )
        {
            if( _item.trans_field == _trans_field )
            {
                _wvw_lobby = _item;
                break;
            }
        }

        m_Cost = _wvw_lobby.cost;

        m_Msg1Label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_MSG1), m_Cost);

        // Yesボタンが押せるかどうか
        if( m_Cost > m_MyCristal )
        {
            // When the cost is higher, for example a cost of 10 with 5 held, the Yes collider is
            // disabled and its label and sprite are grayed. An equal amount still allows Yes.
            m_FrameLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_MSG3) + "<color=#00FFFF>" + m_MyCristal + "</color>";
            m_YesButtonCol.enabled = false;
            m_YesButtonLabel.color = new Color32( 121, 121, 121, 255 );
            m_YesButtonSprite.color = new Color32( 121, 121, 121, 255 );
        }
        else
        {
            m_YesButtonCol.enabled = true;
            m_FrameLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_MSG3) + "<color=#00FFFF>" + m_MyCristal + "</color>";
            m_YesButtonSprite.color = Color.white;
            m_YesButtonLabel.color = Color.white;
        }

        // The back key stays ignored until the cost and crystal data have loaded.
        m_BackKeyEnable = true;
    }

    /// <summary>
    /// クリック
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // Prevents overlapping click handlers while one is running.
        if (!m_IsClickDisable)
        {
            StartCoroutine(OnClickTask(component));
        }
    }
    private IEnumerator OnClickTask(GameObject component)
    {
        // Stays set for Yes and No because the window is destroyed afterwards. It is cleared only
        // for other children.
        m_IsClickDisable = true;

        if (component.name == "YesButton")
        {
            m_BackKeyEnable = false;

            // 結果待ちの間はウィンドウを画面外へ退避
            Vector3 _pos = gameObject.transform.localPosition;
            Vector3 _hide_pos = _pos;
            // Moves the window off screen while the countdown and server call run. Its position is
            // restored before Delete.
            _hide_pos.x += 5000.0f;
            gameObject.transform.localPosition = _hide_pos;

            bool _isOk = true;

            CountDownUI _countDownUi = null;

            {
                ConstElement _constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WVW_RETURN_LOBBY_TIME_COUNT);

                int _time = 0;

                // 定数がなければ何もしない
                if (_constElement != null)
                {
                    // The first value of the constant gives the countdown length. A missing
                    // constant or a value of 0 or less skips the countdown, leaving _isOk true.
                    _time = int.Parse(_constElement.value[0]);
                }

                if( _time > 0 )
                {
                    _countDownUi = CountDownUI.Create(_time, StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_TITLE),
                          string.Format(StringTable.GetStringTable(StringTable.TableData.WVW_RETURN_LOBBY_MSG4), _time),
                                                                     StringTable.GetStringTable(StringTable.TableData.COMMON5_OK),
                                                                     (result) => { _isOk = result; });
                }
            }

            // Loops until the countdown UI object is destroyed. Its callback has set _isOk by
            // then.
            while (_countDownUi)
            {
                yield return null;
            }

            if (_isOk)
            {
                ServerApiResult _res = ServerApiResult.NONE;

                yield return CommonApi.WvWReturnLobbyStart((result) => { _res = result; });

                // Any result other than OK shows a message box and waits for it. The window is
                // deleted in either case.
                if (_res != ServerApiResult.OK)
                {
                    yield return CommonApi.MessageBoxStart(StringTable.SystemUI1, true);
                }
            }

            m_BackKeyEnable = true;
            gameObject.transform.localPosition = _pos;

            Delete();  // 拠点復帰メッセージボックス削除
        }
        else if (component.name == "NoButton")
        {
            Delete();
        }
        else
        {
            // Clicks on other children re-enable clicking.
            m_IsClickDisable = false;
        }
    }

    /// <summary>
    /// 戻るボタンでのメッセージクローズ
    /// </summary>
    public override void OnBackKey()
    {
        // Disabled until Start finishes and while Yes is being processed.
        if (m_BackKeyEnable)
        {
            Delete();
        }
    }
}

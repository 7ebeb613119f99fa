/*
 * Displays one notification entry and opens the screen that matches its type when it is clicked.
 * SetMessage stores the text, the type and an optional achievement item, and OnClick branches on
 * that type. A click first passes the clickEnable gate, then closes all UI, waits one frame, and
 * opens the matching window. For mail types it also clears the matching notify flag. The entry
 * then destroys itself, except for an unknown type, which leaves it in place.
 */
using UnityEngine;
using System.Collections;

// お知らせ１個分
public class ApplyMessage : MonoBehaviour
{
    //===============================================
    // ○変数定義部
    //===============================================
    [SerializeField] private UILabel m_messageLabel;     // メッセージラベル

    /// <summary>
    /// Only the Achievement branch reads this. If it is null, no achievement window opens.
    /// </summary>
    private int? item = null; //アチーブのメッセージ表示用

    // プライベート
    private TweenMessage.MessageType m_type;
    
    //タップして開くオブジェクト
    [SerializeField] GameObject _tapHereObject;
    // タップして開くオブジェクト
    GameObject tapHereObject {
        get {
            return _tapHereObject;
        }
    }

    // 触るよスプライト
    [SerializeField] private UISprite _touchSprite;
    private UISprite touchSprite
    {
        get
        {
            return _touchSprite;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // The sprite is optional in the prefab. When it is present, it gets the shared touch atlas
        // from UIManager.
        if (touchSprite) {
            touchSprite.atlas = UIManager.touchAtlas;
        }
    }

    // クリック許可判定
    private bool clickEnable
    {
        // The checks run in order, and the first blocking condition returns false. The two
        // Achievement checks apply only to that type, so other types ignore the main UI and window
        // state.
        get
        {
            // チュートリアルのメッセージ表示中は使用不可
            if (TutorialPagedMessageWindow.IsCreate())
            {
                return false;
            }
            // ページ送りメッセージ表示中
            else if (UGUI.PagedMessageWindow.IsCreated())
            {
                return false;
            }
            // 死んだとき
            else if (PlayerController.inst.isDead)
            {
                return false;
            }
            // PVの状態によっては使用不可
            else if (PvController.m_inst != null && PvController.m_inst.GetPvState() == 0)
            {
                return false;
            }
            // アチーブ表示はメインUIが無効の時は使用不可
            else if (m_type == TweenMessage.MessageType.Achievement && UIManager.MainUIEnabled == false)
            {
                return false;
            }
            // アチーブ表示はwindow展開中は使用不可
            else if (m_type == TweenMessage.MessageType.Achievement && UIManager.inst.main_menu_manager && UIManager.inst.main_menu_manager.IsWindowOpen())
            {
                return false;
            }
            // 搭乗中
            else if (PlayerController.inst && PlayerController.inst.IsBoarding)
            {
                return false;
            }
            // 縦画面モード中
            else if (PortraitMode.instance)
            {
                return false;
            }

            return true;
        }
    }

    // このオブジェクトが作るお知らせメッセージを設定
    public void SetMessage(TweenMessage.DispMessage dispMessage)
    {
        // Call this before any click, because OnClick branches on m_type. Each call overwrites
        // item, even with null.
        m_messageLabel.text = dispMessage.message;
        m_type = dispMessage.type;
        item = dispMessage.item;
    }

    // クリック時の処理
    IEnumerator OnClick()
    {
        // A blocked click does nothing, and the entry stays on screen for a later try.
        if( clickEnable == false )
        {
            yield break;
        }

        // All UI is closed first. The yield then puts window creation on the next frame, after the
        // deletions have taken effect.
        UIManager.inst.AllUIDelete();

        yield return null;

        // 申請ボタンクリック
        if (m_type == TweenMessage.MessageType.Apply)
        {
            CommonApiBase.CreateUi("MenuEvent", "FriendApplyListWindow");
        }
        else if (m_type == TweenMessage.MessageType.Help )
        {
            HelpBookManager.m_inst.Create ();
        }
        else if (m_type == TweenMessage.MessageType.Achievement)
        {
            // An achievement with no item opens nothing but still destroys this entry.
            if (item.HasValue)
            {
                AchievementManager.m_inst.AchiveMessageWindow((int)item);
            }
        }
        else if (m_type == TweenMessage.MessageType.Mail)
        {
            // 受取ボタンクリック
            System.Action<GameConstants.WindowResult> callback = (res) =>
            {
            };

            MailMenuWindow.Create(callback);
            // Only the Friend flag is cleared. The mail icon goes only when no flag remains, so a
            // GM flag that is still set keeps the icon.
            MailNotifyWindow.SetNotifyFlag (MailNotifyWindow.NotifyType.Friend, false);
            if (MailNotifyWindow.GetNotifyTrueCount () <= 0) {
                MenuIconExec.DeleteIcon (MenuIconDatas.IconKind.Mail);
            }
        }
        else if (m_type == TweenMessage.MessageType.GM_MAIL)
        {
            // 受取ボタンクリック
            System.Action<GameConstants.WindowResult>
                callback =
                (res) =>
                {
                };

            NoticeMailMenuWindow.Create(callback);
            MailNotifyWindow.SetNotifyFlag(MailNotifyWindow.NotifyType.GM, false);
            if (MailNotifyWindow.GetNotifyTrueCount() <= 0)
            {
                MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Mail);
            }
        }
        else
        {
            // An unrecognized type exits without destroying the entry, so it stays visible.
            yield break;
        }

        DestroyImmediate(gameObject);
    }
}

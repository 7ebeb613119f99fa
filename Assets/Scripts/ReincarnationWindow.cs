/*
 * Reincarnation confirmation dialog. Awake fills the labels from the string table, looks up a help
 * book entry for Window_160 and hides the help button if none is found, then registers the OK and
 * Close buttons for focus navigation. The Manager must be assigned before any click or back key,
 * because those handlers call it without a null check. The OK button starts ChangeWindow on the
 * manager. It may show a modal notice first, then asks the manager to switch to the execute
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//転生/輪廻転生ダイアログ
public class ReincarnationWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_titleLabel = null;            //ダイアログタイトルラベル
    [SerializeField]
    private UILabel m_descLabel = null;            //ダイアログ説明文ラベル
    [SerializeField]
    private UILabel m_OKButtonLabel = null;         //ダイアログ[はい]ボタンラベル
    [SerializeField]
    private UILabel m_CloseButtonLabel = null;      //ダイアログ[いいえ]ボタンラベル
    [SerializeField]
    private GameObject m_helpBookButton = null;     //転生効果ヘルプボタン
    [SerializeField]
    private UIDraggablePanel m_descDragPanel = null;

    /// <summary>
    /// Assigned only through Manager; stays null until then.
    /// </summary>
    private ReincarnationManager m_manager = null;
    /// <summary>
    /// Stays null when the invite data is missing or disabled, or when the help book lookup finds
    /// nothing.
    /// </summary>
    private HelpBookElement m_helpBookElement = null;

    //マネージャ設定
    public ReincarnationManager Manager
    {
        set
        {
            m_manager = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        //ダイアログテキスト設定
        SetText();
        SetHelpBookElement();

        SetFocus();
    }

    //テキスト設定
    private void SetText()
    {
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.W013_title_label);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.INUI_OK);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.IAL_CANCEL);

        SetReincarnationDescText();
    }

    //転生説明文設定
    private void SetReincarnationDescText()
    {
        // The format receives two arguments: the desc2 text first, then the reincarnation
        // description.
        m_descLabel.text = string.Format(
            GlobalDefine.rubyColorFormat,
            StringTable.GetStringTable(StringTable.TableData.W013_desc2_label),
            StringTable.GetStringTable(StringTable.TableData.W013_Reincarnation_Desc));
    }

    //輪廻転生説明文設定
    private void SetRegressionDescText()
    {
        m_descLabel.text = string.Empty;
    }

    //転生効果ヘルプ設定
    private void SetHelpBookElement()
    {
        var inviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.Window_160);
        // Find returns a nullable value, so a missing entry is checked with HasValue.
        if (inviteData.HasValue)
        {
            var element = inviteData.Value;
            if (element.isEnable)
                m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.help_book_id);
        }

        if (m_helpBookElement == null)
            m_helpBookButton.SetActive(false);
    }

    /// <summary>
    /// Runs each time the dialog becomes active, including when it is shown again after the notice
    /// or help popup closes, so the description always starts at the top.
    /// </summary>
    void OnEnable()
    {
        //一旦ドラッグパネルを戻しておく
        m_descDragPanel.verticalScrollBar.scrollValue = 0;
        
        //ドラッグスプリングを無効にする
        if (m_descDragPanel.panel != null)
        {
            //ドラッグ可能範囲をそのままに座標をリセット
            var clipRange = m_descDragPanel.panel.clipRange;
            // Keeps the clip width and height and zeroes only the offset. Together with the zeroed
            // local position, this scrolls the content back to its origin.
            m_descDragPanel.panel.clipRange = new Vector4(0, 0, clipRange.z, clipRange.w);
            m_descDragPanel.transform.localPosition = Vector3.zero;

            m_descDragPanel.DisableSpring();
        }
    }

    //確認ウィンドウ表示処理
    private IEnumerator ChangeWindow()
    {
        //確認ウィンドウ表示
        var btn = GlobalResources.GLOBAL_RESOURCES.reincarnationTriggerData.find(PlayerController.inst.playerStatus.reincarnationCount);
        // The notice is shown only when trigger data exists for the player's current reincarnation
        // count. Otherwise control goes straight to the execute window.
        if (btn != null)
        {
            OKWindow window = OKWindow.Create();
            window.SetModal();
            window.SetText(StringTable.GetStringTable(StringTable.TableData.W013_title_label), StringTable.GetStringTable(StringTable.TableData.W013_desc1_label));
            window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.INUI_touch));
            // The coroutine runs on the manager, so it keeps running after this dialog is
            // deactivated here.
            this.gameObject.SetActive(false);

            // Checks once per frame until the notice window deactivates itself.
            while (window.gameObject.activeSelf)
            {
                //ユーザーが処理完了ボタンを押したら、このループを抜け出して、以下の処理を実行する。
                yield return null;
            }

            Destroy(window.gameObject);
            this.gameObject.SetActive(true);
        }

        // Reached both after the notice closes and when no trigger data was found.
        m_manager.ChangeReincarnationExecWindow();

    }

    //子供が押された
    public override void OnChildClick(GameObject component)
    {
        // Buttons are told apart by GameObject name. Clicks on any other name are ignored.
        var name = component.name;
        if (name == GameDefine.BUTTON_OBJECT_NAME)      //はいボタンが押された
        {
            //クリックして、<転生executeWindow>に遷移する
            m_manager.StartCoroutine(ChangeWindow());
        }
        else if (name == GameDefine.CLOSE_BUTTON_OBJECT_NAME)   //いいえボタンが押された
        {
            //閉じる
            m_manager.Close();
        }
        else if (name == GameDefine.HELSE_BOOK_BUTTON_NAME)     //転生効果ヘルプボタンが押された
        {
            OnClickHelpBook();
        }
    }
    public override void OnBackKey()
    {
        //閉じる
        m_manager.Close();
        return;
    }
    
    //転生効果ヘルプボタン押下処理
    private void OnClickHelpBook()
    {
        // Does nothing when no help entry was resolved.
        if (m_helpBookElement == null)
            return;

        this.gameObject.SetActive(false);

        //コンテンツ説明のポップアップ表示
        HelpContentExec.Create((bool res) =>
        {
            // The dialog is reactivated when the popup reports back, whatever the result is.
            this.gameObject.SetActive(true);
        }, m_helpBookElement);
    }

    private void SetFocus()
    {
        var gos = new List<GameObject>();
        // The focus targets are the parents of the button labels, which are taken to be the button
        // objects themselves.
        gos.Add(m_OKButtonLabel.transform.parent.gameObject);
        gos.Add(m_CloseButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(gos.ToArray(), UIFocusableComponent.OperationMode.DIALOG, this.gameObject);
    }
}

/*
 * Holds the chat display options in m_Setting, steps each option through its values when its
 * button is tapped, mirrors every value into the button labels, and reads and writes the values
 * through PlayerPrefs. Awake finds six buttons under "chat/" and gives each a UiComponentControl
 * that points back here, so taps arrive at OnChildClick; ClickTask then picks a handler by the
 * tapped object's name, and the handler changes m_Setting and relabels its button. SetText reads
 * m_Mane, so SetManager has to run before Start. LoadSetting followed by ChangeDispObj shows
 * stored values; SaveSetting writes them back. DefaultFixedStringSetting writes three default
 * fixed-chat sets to binary files.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// オプション画面のチャット設定ウィンドウクラス
/// </summary>
public class OptionChatSettingWindow : UiPanelControl {

    /// <summary>
    /// ダイアログの最大透明度
    /// </summary>
    private const byte MAX_ALPHA = 5;

    /// <summary>
    /// オプション画面の管理クラス
    /// </summary>
    private OptionWindowManager m_Mane = null;

    /// <summary>
    /// 表示数ボタン
    /// </summary>
    private GameObject m_DrawNumButton = null;

    /// <summary>
    /// ダイアログの透明度ボタン
    /// </summary>
    private GameObject m_AlphaButton = null;

    /// <summary>
    /// 表示するチャット種類のボタン
    /// </summary>
    private GameObject m_VisibleChatButton = null;

    /// <summary>
    /// 固定チャット編集ボタン
    /// </summary>
    private GameObject m_FixedChatEditButton = null;

    /// <summary>
    /// チャットログ種類のボタン
    /// </summary>
    private GameObject m_log_type_button = null;

    /// <summary>
    /// チャットチェックボタン
    /// </summary>
    private GameObject m_ChatCheck_Button = null;

    /// <summary>
    /// タイトル表示用のラベル
    /// </summary>
    [SerializeField]
    private UILabel m_TitleLabel = null;

    /// <summary>
    /// 表示数表示用のラベル
    /// </summary>
    [SerializeField]
    private UILabel m_DispNameLabel = null;

    /// <summary>
    /// ダイアログの透明度表示用のラベル
    /// </summary>
    [SerializeField]
    private UILabel m_AlphaNameLabel = null;

    /// <summary>
    /// 表示するチャットの種類表示用のラベル
    /// </summary>
    [SerializeField]
    private UILabel m_VisibleChatTypeLabel = null;

    /// <summary>
    /// チャットログ種類のラベル
    /// </summary>
    [SerializeField]
    private UILabel m_log_type_label = null;

    /// <summary>
    /// チャットログ種類の説明文のラベル
    /// </summary>
    [SerializeField]
    private UILabel m_log_type_description_label = null;

    /// <summary>
    /// チャットチェックのラベル
    /// </summary>
    [SerializeField]
    private UILabel m_ChatCheck_Label = null;

    /// <summary>
    /// チャットチェックボタンのラベル
    /// </summary>
    [SerializeField]
    private UILabel m_ChatCheck_Button_Label = null;


    /// <summary>
    /// 表示する量
    /// </summary>
    public enum DrawNum
    {
        /// <summary>
        /// 表示しない
        /// </summary>
        NON = 0,

        /// <summary>
        /// 少なく
        /// </summary>
        SMALL,

        /// <summary>
        /// 普通に
        /// </summary>
        MIDDLE,

        /// <summary>
        /// 全て表示
        /// </summary>
        HIGH,

    }

    /// <summary>
    /// 表示するチャットの種類
    /// </summary>
    public enum VisibleChat
    {
        /// <summary>
        /// 入力中のチャットのみ表示
        /// </summary>
        INPUT = 0,

        /// <summary>
        /// 固定チャットの内容を表示
        /// </summary>
        FIXED,

        /// <summary>
        /// 表示しない
        /// </summary>
        NON_INDICATION

    }

    /// <summary>
    /// 設定値を格納する構造体
    /// </summary>
    public struct ChatSetting
    {
        /// <summary>
        /// 表示する量
        /// </summary>
        public DrawNum drawNum;

        /// <summary>
        /// 透明度
        /// </summary>
        public byte alpha;

        /// <summary>
        /// 表示するチャットの種類
        /// </summary>
        public VisibleChat visibleChat;

        /// <summary>
        /// log_typeフラグ
        /// </summary>
        public bool log_type;

        /// <summary>
        /// チャットチェックフラグ
        /// </summary>
        public bool chatCheck;
    }

    /// <summary>
    /// チャット設定の設定値
    /// </summary>
    public ChatSetting m_Setting;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public OptionChatSettingWindow()
    {
    }

    /// <summary>
    /// テキストの初期化
    /// </summary>
    private void SetText()
    {
        /* テキスト反映 */
        m_TitleLabel.text = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.CHAT_SETTING];
        m_DispNameLabel.text = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DISPCHARA_TITLE];
        m_AlphaNameLabel.text = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DIALOG_ALPHA];
        m_VisibleChatTypeLabel.text = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.CHAT_TYPE];
        // These two labels take their text from StringTable, while the labels above come from the
        // manager's text dictionary.
        m_log_type_label.text = StringTable.GetStringTable(StringTable.TableData.OTHER_LOG_TYPE);
        m_ChatCheck_Label.text = StringTable.GetStringTable(StringTable.TableData.OTHER_CHAT_CHECK);
        // This reflects chatCheck as it is when Start runs; later toggles relabel the button in
        // ClickChatCheckButton and ChangeDispObj.
        if (m_Setting.chatCheck)
        {
            m_ChatCheck_Button_Label.text = StringTable.GetStringTable(StringTable.TableData.BOTTON_ENABLE2);
        }
        else
        {
            m_ChatCheck_Button_Label.text = StringTable.GetStringTable(StringTable.TableData.BOTTON_DISABLE2);
        }
    }

    /// <summary>
    /// 開始時に呼ばれる
    /// </summary>
    private void Start()
    {
        // Start runs after Awake, so m_Mane must already be set by SetManager or SetText fails on
        // the first dictionary lookup.
        SetText();
    }

    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        // The base panel setup runs before the buttons are looked up. The child names found below
        // must match the case labels in ClickTask exactly, because dispatch is by GameObject.name,
        // for example "Log_TypeButton". If a child is missing, Find returns null and reading
        // .gameObject throws.
        base.Awake();

        /* ボタン取得 */
        m_DrawNumButton = transform.Find("chat/DrawNumButton").gameObject;
        m_AlphaButton = transform.Find("chat/AlphaButton").gameObject;
        m_VisibleChatButton = transform.Find("chat/VisibleChatButton").gameObject;
        m_FixedChatEditButton = transform.Find("chat/FixedChatEditButton").gameObject;
        m_log_type_button = transform.Find("chat/Log_TypeButton").gameObject;
        m_ChatCheck_Button = transform.Find("chat/ChatCheckButton").gameObject;

        /* リスナー登録 */
        m_DrawNumButton.AddComponent<UiComponentControl>().panelControll = this;
        // Each button gets a new UiComponentControl whose panelControll is this panel, which is
        // how a tap on any of the six buttons reaches OnChildClick.
        m_AlphaButton.AddComponent<UiComponentControl>().panelControll = this;
        m_VisibleChatButton.AddComponent<UiComponentControl>().panelControll = this;
        m_FixedChatEditButton.AddComponent<UiComponentControl>().panelControll = this;
        m_log_type_button.AddComponent<UiComponentControl>().panelControll = this;
        m_ChatCheck_Button.AddComponent<UiComponentControl>().panelControll = this;
        // The fixed-chat edit button label never changes with the settings, so it is set once here
        // rather than in SetText or ChangeDispObj.
        m_FixedChatEditButton.transform.Find("FixedChatEditButton_Label").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.CONTROL_CHATEDITER_FIXED_CHAT);
    }

    /// <summary>
    /// オプション画面の管理クラスを設定する
    /// </summary>
    /// <param name="in_Mane">オプション画面の管理クラス</param>
    public void SetManager(OptionWindowManager in_Mane)
    {
        // The manager supplies both the text dictionary used for labels and the IsUpdateTask flag
        // that gates taps.
        m_Mane = in_Mane;
    }

    /// <summary>
    /// 子オブジェクトタップ時のコールバック
    /// </summary>
    /// <param name="component">タップしたオブジェクト</param>
    public override void OnChildClick(GameObject component)
    {

        /* 更新中は処理が出来ないようにする */
        if (m_Mane.IsUpdateTask)
        {
            // A tap made while the manager is updating is dropped, not queued, so the user has to
            // tap again afterwards.
            return;
        }

        /* コルーチンを登録する */
        StartCoroutine(ClickTask(component));
    }

    /// <summary>
    /// ボタンを押した後の処理
    /// </summary>
    /// <param name="component">押されたボタン</param>
    private IEnumerator ClickTask(GameObject component)
    {
        // Only the six names below are handled; a tap from any other child falls through the
        // switch and does nothing.
        switch (component.name)
        {
            case "DrawNumButton":

                /* 表示数ボタンボタンタップ時の処理 */
                ClickDrawNumButton();
                break;

            case "AlphaButton":

                /* ダイアログの透明度ボタンタップ時の処理 */
                ClickAlphaButton();
                break;

            case "FixedChatEditButton":

                /* 固定チャット編集ボタンタップ時の処理 */
                ClickChatEditButton();
                break;

            case "VisibleChatButton":

                /* 表示するチャットの種類ボタンタップ時の処理 */
                ClickVisibleChatButton();
                break;

            case "Log_TypeButton":

                /* チャットログ種類ボタンタップ時の処理 */
                ClickLogTypeButton();
                break;

            case "ChatCheckButton":

                /* チャットチェックボタンタップ時の処理 */
                ClickChatCheckButton();
                break;
        }

        // There is no yield before this point, so StartCoroutine runs the chosen handler right
        // away in the same frame as the tap.
        yield break;
    }

    /// <summary>
    /// 表示する量ボタンが押された
    /// </summary>
    private void ClickDrawNumButton()
    {
        /* 現在の状態から表示を切り替える */
        m_Setting.drawNum = (DrawNum)((((int)m_Setting.drawNum) + 1) % 4);

        /* 表示を切り替える */
        switch (m_Setting.drawNum)
        {
            // The value was stepped just above by (value + 1) % 4, so it wraps: NON 0 → SMALL 1 →
            // MIDDLE 2 → HIGH 3 → NON 0. Each case writes the matching dictionary text, as
            // ChangeDispObj does.
            case DrawNum.NON:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text
                    = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_NON];
                break;
            case DrawNum.SMALL:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text
                    = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_SMALL];
                break;
            case DrawNum.MIDDLE:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text
                    = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_MIDDLE];
                break;
            case DrawNum.HIGH:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text
                    = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_HIGH];
                break;
        }
    }

    /// <summary>
    /// ダイアログの透明度ボタンが押された
    /// </summary>
    private void ClickAlphaButton()
    {
        /* 現在の状態から表示を切り替える */
        m_Setting.alpha = (byte)((m_Setting.alpha + 1) % (MAX_ALPHA + 1));
        // (alpha + 1) % (MAX_ALPHA + 1) yields 0..5, and 0 is replaced by 1, so tapping cycles
        // 1..5. For example, 3 becomes 4, and 5 becomes 6 % 6 = 0, which becomes 1. A loaded alpha
        // of 0 also becomes 1 on the first tap.
        if (m_Setting.alpha == 0)
        {
            /* 0%は表示せずに1から */
            m_Setting.alpha = 1;
        }

        // The label shows the stored number itself, from 1 to 5, not a percentage.
        m_AlphaButton.transform.Find("AlphaButton_Label").GetComponent<UILabel>().text =
            m_Setting.alpha.ToString();
    }

    /// <summary>
    /// 表示するチャットの種類ボタンが押された
    /// </summary>
    private void ClickVisibleChatButton()
    {
        /* 現在の状態から表示を切り替える */
        m_Setting.visibleChat = (VisibleChat)(((int)m_Setting.visibleChat + 1) % 3);
        // The value was stepped by (value + 1) % 3, so it wraps: INPUT 0 → FIXED 1 →
        // NON_INDICATION 2 → INPUT 0.
        switch (m_Setting.visibleChat)
        {
            case VisibleChat.INPUT:
                m_VisibleChatButton.transform.Find("VisibleChatButton_Label").GetComponent<UILabel>().text
                    = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.VISIBLE_CHAT_INPUT];
                break;
            case VisibleChat.FIXED:
                m_VisibleChatButton.transform.Find("VisibleChatButton_Label").GetComponent<UILabel>().text
                    = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.VISIBLE_CHAT_FIXED];
                break;
            case VisibleChat.NON_INDICATION:
                m_VisibleChatButton.transform.Find("VisibleChatButton_Label").GetComponent<UILabel>().text
                    = m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.VISIBLE_CHAT_NON_INDICATION];
                break;
        }
    }

    /// <summary>
    /// 固定チャット編集ボタンが押された
    /// </summary>
    private void ClickChatEditButton()
    {
        // This opens the fixed-chat input window and leaves m_Setting untouched.
        OptionChatSettingInputWindow.Create();
    }

    /// <summary>
    /// チャットログ種類ボタンが押された
    /// </summary>
    private void ClickLogTypeButton()
    {
        // Flagを反転
        m_Setting.log_type = !m_Setting.log_type;

        /* 表示を切り替える */
        if (m_Setting.log_type)
        {
            // The button label and the description label are both switched, so they always state
            // the same mode.
            m_log_type_button.transform.Find("Log_TypeButton_Label").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.BOTTON_LOG_TYPE_ON);
            m_log_type_description_label.text = StringTable.GetStringTable(StringTable.TableData.OTHER_LOG_TYPE_ON_DESCR);
        }
        else
        {
            m_log_type_button.transform.Find("Log_TypeButton_Label").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.BOTTON_LOG_TYPE_OFF);
            m_log_type_description_label.text = StringTable.GetStringTable(StringTable.TableData.OTHER_LOG_TYPE_OFF_DESCR);
        }
    }
    /// <summary>
    /// チャットチェックボタンが押された
    /// </summary>
    private void ClickChatCheckButton()
    {
        // Flagを反転
        m_Setting.chatCheck = !m_Setting.chatCheck;

        /* 表示を切り替える */
        if (m_Setting.chatCheck)
        {
            // These are the same two strings used by SetText and ChangeDispObj, so every place
            // shows chatCheck the same way.
            m_ChatCheck_Button_Label.text = StringTable.GetStringTable(StringTable.TableData.BOTTON_ENABLE2);
        }
        else
        {
            m_ChatCheck_Button_Label.text = StringTable.GetStringTable(StringTable.TableData.BOTTON_DISABLE2);
        }
    }

    /// <summary>
    /// デフォルト設定を読み込む
    /// </summary>
    public void DefaultSetting()
    {
        // The defaults are MIDDLE, alpha 3 (MAX_ALPHA − 2), INPUT, and both flags off. They live
        // only in m_Setting until SaveSetting writes them out.
        m_Setting.drawNum = DrawNum.MIDDLE;
        m_Setting.alpha = MAX_ALPHA-2;
        m_Setting.visibleChat = VisibleChat.INPUT;
        m_Setting.log_type = false;
        m_Setting.chatCheck = false;

        // The labels are redrawn right away so the panel shows the reset values.
        this.ChangeDispObj();
    }

    /// <summary>
    /// 固定文のデフォルト設定を読み込む
    /// </summary>
    public void DefaultFixedStringSetting()
    {
        // Three sets are built, each with room for five strings. Slots that get no default keep
        // whatever initial value FixedStringTableData gives them.
        FixedStringTableData defaultData1 = new FixedStringTableData();
        FixedStringTableData defaultData2 = new FixedStringTableData();
        FixedStringTableData defaultData3 = new FixedStringTableData();

        FixedChatListAcquisiton fixedChatListAcquisiton = new FixedChatListAcquisiton();
        string[] fixedStrings1 = fixedChatListAcquisiton.GetDefaultFixedStrings1();
        string[] fixedStrings2 = fixedChatListAcquisiton.GetDefaultFixedStrings2();
        string[] fixedStrings3 = fixedChatListAcquisiton.GetDefaultFixedStrings3();

        // Each array fills slots in order up to its length, and entries past the fifth are
        // ignored. For example, a length of 3 fills fixedString0 through fixedString2 only.
        int fixedStrings1Length = fixedStrings1.Length;
        if (fixedStrings1Length >= 1) { defaultData1.fixedString0 = fixedStrings1[0]; }
        if (fixedStrings1Length >= 2) { defaultData1.fixedString1 = fixedStrings1[1]; }
        if (fixedStrings1Length >= 3) { defaultData1.fixedString2 = fixedStrings1[2]; }
        if (fixedStrings1Length >= 4) { defaultData1.fixedString3 = fixedStrings1[3]; }
        if (fixedStrings1Length >= 5) { defaultData1.fixedString4 = fixedStrings1[4]; }
        // Each set goes to its own file under Application.temporaryCachePath: FixedStringData.sav,
        // FixedStringData2.sav and FixedStringData3.sav.
        DefaultDataSave(ref defaultData1, Application.temporaryCachePath + "/FixedStringData.sav");

        int fixedStrings2Length = fixedStrings2.Length;
        if (fixedStrings2Length >= 1) { defaultData2.fixedString0 = fixedStrings2[0]; }
        if (fixedStrings2Length >= 2) { defaultData2.fixedString1 = fixedStrings2[1]; }
        if (fixedStrings2Length >= 3) { defaultData2.fixedString2 = fixedStrings2[2]; }
        if (fixedStrings2Length >= 4) { defaultData2.fixedString3 = fixedStrings2[3]; }
        if (fixedStrings2Length >= 5) { defaultData2.fixedString4 = fixedStrings2[4]; }
        DefaultDataSave(ref defaultData2, Application.temporaryCachePath + "/FixedStringData2.sav");

        int fixedStrings3Length = fixedStrings3.Length;
        if (fixedStrings3Length >= 1) { defaultData3.fixedString0 = fixedStrings3[0]; }
        if (fixedStrings3Length >= 2) { defaultData3.fixedString1 = fixedStrings3[1]; }
        if (fixedStrings3Length >= 3) { defaultData3.fixedString2 = fixedStrings3[2]; }
        if (fixedStrings3Length >= 4) { defaultData3.fixedString3 = fixedStrings3[3]; }
        if (fixedStrings3Length >= 5) { defaultData3.fixedString4 = fixedStrings3[4]; }
        DefaultDataSave(ref defaultData3, Application.temporaryCachePath + "/FixedStringData3.sav");
    }

    /// <summary>
    /// 固定文のデフォルト設定を保存
    /// </summary>
    /// <param name="defaultData">保存するデータ</param>
    /// <param name="path">保存するファイル先</param>
    private void DefaultDataSave(ref FixedStringTableData defaultData, string path)
    {
        // File.OpenWrite creates the file if it is missing. The ref parameter is only read, never
        // reassigned.
        using (Stream stream = File.OpenWrite(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // BinaryFormatter requires FixedStringTableData to be marked serializable; otherwise
            // Serialize throws a SerializationException.
            formatter.Serialize(stream, defaultData);
        }
    }

    /// <summary>
    /// 表示物を変更する
    /// </summary>
    public void ChangeDispObj()
    {
        // 表示数
        switch (m_Setting.drawNum)
        {
            // ChangeDispObj redraws every label from m_Setting alone, which is why it follows
            // LoadSetting or DefaultSetting. A drawNum or visibleChat value outside its enum
            // matches no case and leaves that label's old text in place.
            case DrawNum.NON:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text =
                    m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_NON];
                break;
            case DrawNum.SMALL:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text =
                    m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_SMALL];
                break;
            case DrawNum.MIDDLE:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text =
                    m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_MIDDLE];
                break;
            case DrawNum.HIGH:
                m_DrawNumButton.transform.Find("DrawNumButton_Label").GetComponent<UILabel>().text =
                    m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.DRAWNUM_HIGH];
                break;
        }

        // アルファ値
        m_AlphaButton.transform.Find("AlphaButton_Label").GetComponent<UILabel>().text =
            m_Setting.alpha.ToString();

        // 表示チャット種類
        switch (m_Setting.visibleChat)
        {
            // The visible-chat label uses the same dictionary entries as ClickVisibleChatButton,
            // so a redraw and a tap always give the same text.
            case VisibleChat.INPUT:
                m_VisibleChatButton.transform.Find("VisibleChatButton_Label").GetComponent<UILabel>().text =
                    m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.VISIBLE_CHAT_INPUT];
                break;
            case VisibleChat.FIXED:
                m_VisibleChatButton.transform.Find("VisibleChatButton_Label").GetComponent<UILabel>().text =
                    m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.VISIBLE_CHAT_FIXED];
                break;
            case VisibleChat.NON_INDICATION:
                m_VisibleChatButton.transform.Find("VisibleChatButton_Label").GetComponent<UILabel>().text =
                    m_Mane.m_TextDict[(int)OptionWindowManager.TEXT_NO.VISIBLE_CHAT_NON_INDICATION];
                break;
        }

        // チャットログ種類
        StringTable.TableData tempText = (m_Setting.log_type == true) ?
            StringTable.TableData.BOTTON_LOG_TYPE_ON : StringTable.TableData.BOTTON_LOG_TYPE_OFF;
        // The table key chosen just above picks the ON or OFF button text. The description below
        // follows the same flag, matching ClickLogTypeButton.
        m_log_type_button.transform.Find("Log_TypeButton_Label").GetComponent<UILabel>().text = StringTable.GetStringTable(tempText);
        m_log_type_description_label.text = (m_Setting.log_type == true) ?
            StringTable.GetStringTable(StringTable.TableData.OTHER_LOG_TYPE_ON_DESCR) :
            StringTable.GetStringTable(StringTable.TableData.OTHER_LOG_TYPE_OFF_DESCR);

        // チャットチェック
        if (m_Setting.chatCheck)
        {
            // The chat-check label is redrawn here too, so a loaded or default value shows without
            // any tap.
            m_ChatCheck_Button_Label.text = StringTable.GetStringTable(StringTable.TableData.BOTTON_ENABLE2);
        }
        else
        {
            m_ChatCheck_Button_Label.text = StringTable.GetStringTable(StringTable.TableData.BOTTON_DISABLE2);
        }
    }

    /// <summary>
    /// ボタンを無効にする
    /// </summary>
    public void ButtonOff()
    {
        // Disabling each BoxCollider stops taps from reaching the buttons. ButtonOn turns the same
        // six colliders back on.
        m_DrawNumButton.GetComponent<BoxCollider>().enabled = false;
        m_AlphaButton.GetComponent<BoxCollider>().enabled = false;
        m_VisibleChatButton.GetComponent<BoxCollider>().enabled = false;
        m_FixedChatEditButton.GetComponent<BoxCollider>().enabled = false;
        m_log_type_button.GetComponent<BoxCollider>().enabled = false;
        m_ChatCheck_Button.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// ボタンを有効にする
    /// </summary>
    public void ButtonOn()
    {
        m_DrawNumButton.GetComponent<BoxCollider>().enabled = true;
        m_AlphaButton.GetComponent<BoxCollider>().enabled = true;
        m_VisibleChatButton.GetComponent<BoxCollider>().enabled = true;
        m_FixedChatEditButton.GetComponent<BoxCollider>().enabled = true;
        m_log_type_button.GetComponent<BoxCollider>().enabled = true;
        m_ChatCheck_Button.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// フォーカスされているオブジェクトのリストを取得
    /// </summary>
    /// <returns>フォーカスされているオブジェクトのリスト</returns>
    public List<GameObject> GetFocusObjList()
    {
        // A new list is built on each call, always holding the same six buttons in this fixed
        // order.
        List<GameObject> nowList = new List<GameObject>();

        nowList.Add(m_DrawNumButton);
        nowList.Add(m_AlphaButton);
        nowList.Add(m_VisibleChatButton);
        nowList.Add(m_FixedChatEditButton);
        nowList.Add(m_log_type_button);
        nowList.Add(m_ChatCheck_Button);

        return nowList;
    }

    /// <summary>
    /// チャット設定ウィンドウを開く前に使う
    /// </summary>
    public void LoadSetting()
    {
        // 表示する量
        m_Setting.drawNum = (DrawNum)GameSystem.inst.chatDatas.dispSetting.size_type;

        // ダイアログの透明度
        m_Setting.alpha = (byte)PlayerPrefs.GetInt(CommonApi.KEY_CHAT_ALPHA);

        // 表示するチャットの種類
        if (PlayerPrefs.HasKey(CommonApi.KEY_CHAT_TYPE))
        {
            // Only this value depends on its key existing; otherwise visibleChat keeps what
            // m_Setting already held. By contrast, PlayerPrefs.GetInt returns 0 for a missing
            // alpha key, so alpha loads as 0. drawNum is read from GameSystem chat data, even
            // though SaveSetting writes it under KEY_CHAT_SIZE_TYPE.
            m_Setting.visibleChat = (VisibleChat)PlayerPrefs.GetInt(CommonApi.KEY_CHAT_TYPE);
        }

        // ログ表示
        m_Setting.log_type = CommonApi.LoadChatLogType();

        // チャットチェック
        m_Setting.chatCheck = CommonApi.LoadChatCheckSettingEnable();
    }

    /// <summary>
    /// オプション画面を閉じる前に使う
    /// </summary>
    public void SaveSetting()
    {
        // 表示量
        PlayerPrefs.SetInt(CommonApi.KEY_CHAT_SIZE_TYPE, (int)m_Setting.drawNum);

        // 透明度
        PlayerPrefs.SetInt(CommonApi.KEY_CHAT_ALPHA, m_Setting.alpha);

        // 表示するチャットの種類
        PlayerPrefs.SetInt(CommonApi.KEY_CHAT_TYPE, (int)m_Setting.visibleChat);

        // ログ表示
        PlayerPrefs.SetInt(commonPlayerPrefsKey.KEY_CHAT_LOG_TYPE, (m_Setting.log_type == true) ? 1 : 0);

        // チャットチェック
        PlayerPrefs.SetInt(commonPlayerPrefsKey.KEY_CHAT_CHECK_ENABLE, (m_Setting.chatCheck == true) ? 1 : 0);
    }
}

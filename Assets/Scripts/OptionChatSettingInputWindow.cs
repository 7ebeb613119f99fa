/*
 * Builds a window for editing three sets of fixed chat phrases, each shown as a scrolling panel of
 * m_BarItemMax input bars. Awake hides two other windows and loads default phrases. If the
 * CHAT_COUNTER preference exists, Awake replaces each set with the one read from its cache file.
 * It then fills the three panels with continuously numbered bars and shows only the first. Start
 * waits one frame before building one focus controller per panel, and the kind button cycles the
 * visible panel, the button label and the active focus controller together. Closing or the back
 * key writes each panel's phrases to its cache file, sets CHAT_COUNTER so the next Awake reads
 * them back, re-shows the hidden windows and destroys this window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class OptionChatSettingInputWindow : UiPanelControl
{
    //入力の種類
    private enum FixedStringKind
    {
        KIND_ONE,
        KIND_TWO,
        KIND_THREE,
        /// <summary>
        /// Only used as an offset in ClickKindButton; it has no panel of its own.
        /// </summary>
        KIND_MAX,
    }

    [SerializeField]
    private UILabel m_TitleLabel;                   // タイトル
    [SerializeField]
    private UILabel m_ExplanationLabel;             // 説明文
    [SerializeField]
    private UILabel m_KindButtonLabel;              // ボタンテキスト

    [SerializeField]
    private UILabel m_CloseButtonLabel;              // ボタンテキスト

    [SerializeField]
    private ScrollBarPanel_lambda m_OneScrollBarPanel;       //選択肢１のスクロールバーパネル
    [SerializeField]
    private ScrollBarPanel_lambda m_TwoScrollBarPanel;       //選択肢２のスクロールバーパネル
    [SerializeField]
    private ScrollBarPanel_lambda m_ThreeScrollBarPanel;     //選択肢３のスクロールバーパネル

    /// <summary>
    /// Bars built per panel; RegistSettingBar reads that many strings from each phrase array, and
    /// SaveFixedString reads indexes 0 to 4 of each filled list, so it should be at least five.
    /// </summary>
    [SerializeField]
    private int m_BarItemMax;                           //１種類あたりの作られるバー個数

    [SerializeField]
    private GameObject m_KindButton;                 // ボタン
    [SerializeField]
    private GameObject m_CloseButton;                 // ボタン


    /// <summary>
    /// Starts as KIND_ONE (the enum default), matching the only panel left visible by Awake.
    /// </summary>
    private FixedStringKind m_NowDispKind;          //今何の定型文を出しているか
    /// <summary>
    /// Maps each of the three kinds to a string constant; filled in Awake.
    /// </summary>
    private CompactDictionary<FixedStringKind, string> m_KindDic;
    /// <summary>
    /// Bars of panel one in display order; SaveFixedString writes them out in this order.
    /// </summary>
    private List<OptionChatSettingInputBar> m_OneList;
    private List<OptionChatSettingInputBar> m_TwoList;
    private List<OptionChatSettingInputBar> m_ThreeList;

    GameObject m_BarPrefab;
    /// <summary>
    /// Not assigned in the shown code.
    /// </summary>
    OptionChatSettingInputBar m_SelectBar;  //編集バー

    private string[] m_OneScrollString;     //種類１の定型文
    private string[] m_TwoScrollString;    //種類２の定型文
    private string[] m_ThreeScrollString; //種類３の定型文

    /// <summary>
    /// Found by path in Awake and hidden while this window is open; Delete shows it again.
    /// </summary>
    private GameObject m_OptionChatSettingWindow;  // 定型文設定ウィンドウ
    private GameObject m_OptionChatSelectWindow;  // アクションパネルケース


    //リストのForcus自動遷移制御オブジェクト
    private UIFocusableComponent focusOneList;
    /// <summary>
    /// Created in SetFocus one frame after Start begins, so these are null until then; only the
    /// controller for the visible panel is kept enabled.
    /// </summary>
    private UIFocusableComponent focusTowList;
    private UIFocusableComponent focusThreeList;


    /////////////////
    //関数
    /////////////////
    /// <summary>
    /// 定型文入力ウィンドウの生成
    /// </summary>
    public static OptionChatSettingInputWindow  Create()
    {
        // Instantiates the window under the canvas path and returns its component, which triggers
        // Awake before the caller gets it.
        OptionChatSettingInputWindow settingInput = CommonApiBase.CreateUi(GameConstants.CANVAS_PATH, GameConstants.OPTION_CHAT_SETTING_INPUT_WINDOW).GetComponent<OptionChatSettingInputWindow>();

        return settingInput;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        //基底クラス
        base.Awake();

        //スクロールバーの定型文を取っているクラス
        FixedChatListAcquisiton fixedChatList = new FixedChatListAcquisiton();

        //予め決められた数をスクロールバーにセットするための変数
        int buildNumber = 1;

        // Either lookup may find nothing, so both are checked for null here and again in Delete.
        m_OptionChatSettingWindow = GameObject.Find(GameConstants.UI_ROOT_PATH + GameConstants.OPTION_CHAT_SETTING_WINDOW);
        m_OptionChatSelectWindow = GameObject.Find(GameConstants.UI_ROOT_PATH + GameConstants.ACTION_ITEMCASE_WINDOW);

        //一番目の定型文操作クラスの滞留
        if (m_OptionChatSelectWindow != null)
        {
            CommonUtilBase.SetActiveRecursively(m_OptionChatSelectWindow.gameObject, false);
        }

        //二番目の定型文操作クラスの滞留
        if (m_OptionChatSettingWindow != null)
        {
            CommonUtilBase.SetActiveRecursively(m_OptionChatSettingWindow.gameObject, false);
        }

        //iPhoneの場合は環境変数を設定する
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Set only on the iPhone player, before any bars are instantiated below.
            Environment.SetEnvironmentVariable("UNITY_DISABLE_MIPMAP_LIMIT", "1");
        }

        //定型文のプレハブを事前にロードしておく
        m_BarPrefab = (GameObject)Resources.Load(GameConstants.OPTION_CHAT_SETTINGINPUTBAR_PREFAB);

        //定型文の選択肢をキーとした辞書を作成
        m_KindDic = new CompactDictionary<FixedStringKind,string>();
        // Each kind is keyed once; adding the same key twice is not done here.
        m_KindDic.Add(FixedStringKind.KIND_ONE, GameConstants.FIXEDSTRING_CHAT_KIND_ONE);
        m_KindDic.Add(FixedStringKind.KIND_TWO, GameConstants.FIXEDSTRING_CHAT_KIND_TWO);
        m_KindDic.Add(FixedStringKind.KIND_THREE, GameConstants.FIXEDSTRING_CHAT_KIND_THREE);

        //まずは既定の定型文を入れておく
        m_OneScrollString = fixedChatList.GetDefaultFixedStrings1();
        // Defaults are loaded first so a missing or empty saved file still leaves a full set of
        // phrases.
        m_TwoScrollString = fixedChatList.GetDefaultFixedStrings2();
        m_ThreeScrollString = fixedChatList.GetDefaultFixedStrings3();

        //保存済みのデータがある場合は読み込む
        if (PlayerPrefs.HasKey(GameConstants.CHAT_COUNTER))
        {
            //スクロールバーの文字列
            string[] stringData =fixedChatList.LoadFixedStrings(Application.temporaryCachePath+ GameConstants.FIXEDSTRING_SYSTEMPATH + GameConstants.CHAT_LIST_0_ONE);

            //読み込みの結果がうまくいった場合は、その結果から作る
            if (stringData.Length >= 1)
            {
                // A load result is used only when it has at least one entry; otherwise the default
                // array stays.
                m_OneScrollString = stringData;
            }

            // The same path prefix is used by SaveFixedString, so each kind reads back the file it
            // last wrote.
            stringData = fixedChatList.LoadFixedStrings(Application.temporaryCachePath + GameConstants.FIXEDSTRING_SYSTEMPATH + GameConstants.CHAT_LIST_0_TWO);

            if (stringData.Length >= 1)
            {
                m_TwoScrollString = stringData;
            }

            stringData = fixedChatList.LoadFixedStrings(Application.temporaryCachePath + GameConstants.FIXEDSTRING_SYSTEMPATH + GameConstants.CHAT_LIST_0_THREE);

            if (stringData.Length >= 1)
            {
                m_ThreeScrollString = stringData;
            }
        }


        //スクロールバーのリストの初期化
        m_OneList = new List<OptionChatSettingInputBar>();
        m_TwoList = new List<OptionChatSettingInputBar>();
        m_ThreeList = new List<OptionChatSettingInputBar>();
        
        //リストの作成登録
        RegistSettingBar(ref m_OneScrollBarPanel, ref m_OneScrollString, ref m_OneList, ref buildNumber, ref m_BarPrefab);
        // buildNumber is shared by ref, so numbering continues across panels: with five bars each,
        // panel one is 1 to 5, panel two 6 to 10, panel three 11 to 15.
        RegistSettingBar(ref m_TwoScrollBarPanel, ref m_TwoScrollString, ref m_TwoList, ref buildNumber,ref m_BarPrefab);
        RegistSettingBar(ref m_ThreeScrollBarPanel, ref m_ThreeScrollString, ref m_ThreeList, ref buildNumber, ref m_BarPrefab);
 

        //二番目と三番目のパネルはここで見えなくしておく
        m_TwoScrollBarPanel.gameObject.SetActive(false);
        // Panel one stays visible to match m_NowDispKind starting at KIND_ONE.
        m_ThreeScrollBarPanel.gameObject.SetActive(false);

        //UIテキスト書き込み
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TITLE_SETTINGINPUT);
        // Labels come from the string table, so wording changes belong there.
        m_ExplanationLabel.text = StringTable.GetStringTable(StringTable.TableData.EXPLANATION_SETTINGINPUT);
        m_KindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.KINDBUTTON_SETTINGINPUT);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TO_CLOSE);
    }


    /// <summary>
    /// スクロールバーの作成
    /// </summary>
    private void RegistSettingBar(ref ScrollBarPanel_lambda scrollBarPanel, ref string[] stringData, ref List<OptionChatSettingInputBar> barList, ref int number, ref GameObject prefab)
    {
        //スクロールバーの初期化
        scrollBarPanel.ScrollReset();
        // The panel's own scroll bar object is hidden before the bars are added.
        scrollBarPanel.ScrollBar.gameObject.SetActive(false);

        //指定個数まで作る
        int i = 0;
        // stringData must hold at least m_BarItemMax entries, since stringData[i] is read on each
        // pass.
        while (i < m_BarItemMax)
        {
            //バーの作成
            OptionChatSettingInputBar bar=ChatWindowExec.CreatePreUI(prefab, scrollBarPanel.BarRoot.transform).GetComponent<OptionChatSettingInputBar>();
        
            //リストに入れる
            barList.Add(bar);

            //スクロールバーにセット
            scrollBarPanel.AddBar(bar.gameObject);

            //フォーカス取得用のコンポーネント
            bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            //通し番号のラベル
            bar.CountLabel = number.ToString();
            // number is a ref argument, so the caller sees the next free label after this panel.
            number++;

            //どの定型文か指定
            bar.SetFixedString(stringData[i]);

            // Reposition below runs once after all bars are added, so the layout is computed only
            // once per panel.
            i++;
        }

        //並び順再設定
        scrollBarPanel.BarRoot.Reposition();
    }


    /// <summary>
    /// 1フレーム待ってからフォーカスを設定する
    /// </summary>
    IEnumerator  Start()
    {
        //フォーカスすべきリストに遷移
        yield return null;

        // The one-frame delay lets the bars created in Awake exist in the scene before focus
        // controllers are built over them.
        SetFocus();
    }


    /////////////////////////////////////
    //ここではボタンを押したときの挙動を書いています
    /////////////////////////////////////
    public override void OnChildClick(GameObject component)
    {
        // Routing depends only on the clicked object's name, so renaming a button or bar prefab
        // breaks its handling.
        string name = component.name;   //名前取得

        //　クリックされたボタンが「閉じる」ボタンであった場合
        if (name==GameConstants.TO_CLOSE)
        {
            // Saving comes before Delete because Delete destroys the bar lists' owner.
            FixedStringDataSave();  //ここでセーブ

            //最初の画面まで戻る
            Delete();
        }
        //種類切替ボタンであった場合 
        else if (name == GameConstants.KIND_BUTTON)
        {
            //ボタンを押したとき
            ClickKindButton();
        }
        //定型文バーであった場合は、バー側に入力処理を任せる
        else if (name == GameConstants.OPTION_CHAT_SETTING_INPUT_BAR)
        {
            // Bars handle their own text input through this message.
            component.SendMessage(GameConstants.OPTION_CHAT_SETTING_INPUT_BAR_CLICK);
        }
    }
    /// <summary>
    /// バックキーで戻る クローズと同じ処理
    /// </summary>
    public override void OnBackKey()
    {
        // Same save-then-leave order as the close button.
        FixedStringDataSave();

        //最初の画面まで戻る
        Delete();
    }

    /// <summary>
    /// 種類ボタンを押したときの処理
    /// </summary>
    public void ClickKindButton()
    {
        //int + 1
        int nextKajo = (int)m_NowDispKind;
        // Example: from KIND_THREE (2), adding one gives 3, adding KIND_MAX gives 6, and 6 % 3 is
        // 0, which is KIND_ONE; from KIND_ONE (0) the result is 4 % 3 = 1, KIND_TWO.
        nextKajo++;

        //大小値を持つenumによる比較
        nextKajo +=(int)FixedStringKind.KIND_MAX;

        //三つしかないので余りを取得
        nextKajo %= 3;

        // The result is always 0, 1 or 2, so the default case is not reached from here.
        m_NowDispKind = (FixedStringKind)nextKajo;

        //ボタンの表示
        switch (m_NowDispKind)
        {
            //次が一つ目の定型文だったら
            case FixedStringKind.KIND_ONE:
                // Only the previous panel in the cycle is hidden, which relies on panels always
                // being visited in the order one, two, three.
                m_OneScrollBarPanel.gameObject.SetActive(true);         //次の奴に切り替える
                m_ThreeScrollBarPanel.gameObject.SetActive(false);
                m_KindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.KINDBUTTON_SETTINGINPUT); //ボタンのラベル変更
                // Enabling the new controller and disabling the old one keeps key focus on the
                // visible list only; SelectReset moves the selection to its start.
                focusOneList.enabled = true;
                focusThreeList.enabled = false;
                focusOneList.SelectReset();
                break;

            //次が二つ目の定型文だったら
            case FixedStringKind.KIND_TWO:
                m_TwoScrollBarPanel.gameObject.SetActive(true);           //次の奴に切り替える
                m_OneScrollBarPanel.gameObject.SetActive(false);
                m_KindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.KINDBUTTON_SETTINGINPUT_TWO); //ボタンのラベル変更
                focusTowList.enabled   = true;
                focusOneList.enabled = false;
                focusTowList.SelectReset();
                break;
                
            //次が三つ目の定型文だったら
            case FixedStringKind.KIND_THREE:
                m_ThreeScrollBarPanel.gameObject.SetActive(true);       //次の奴に切り替える
                m_TwoScrollBarPanel.gameObject.SetActive(false);
                m_KindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.KINDBUTTON_SETTINGINPUT_THREE); //ボタンのラベル変更
                focusThreeList.enabled = true;
                focusTowList.enabled = false;
                focusThreeList.SelectReset();
                break;

            // Only reachable if m_NowDispKind were set outside the three kinds.
            default:
                break;
        }
    }

    /// <summary>
    /// 定型文のデータ化
    /// </summary>
    private void  FixedStringDataSave()
    {
        //チャットのカウンターをリセット
        PlayerPrefs.SetInt(GameConstants.CHAT_COUNTER, 1);

        //一番目の定型文データの保存
        FixedStringTableData tableData = new FixedStringTableData();
        // Each kind gets a fresh table, so no phrase from one kind carries over into another's
        // file.
        SaveFixedString(ref tableData, ref m_OneList, Application.temporaryCachePath + GameConstants.FIXEDSTRING_SYSTEMPATH + GameConstants.CHAT_LIST_0_ONE);

        //二番目の定型文データの保存
        tableData = new FixedStringTableData();
        SaveFixedString(ref tableData, ref m_TwoList, Application.temporaryCachePath + GameConstants.FIXEDSTRING_SYSTEMPATH + GameConstants.CHAT_LIST_0_TWO);

        //三番目の定型文データの保存
        tableData = new FixedStringTableData();
        SaveFixedString(ref tableData, ref m_ThreeList, Application.temporaryCachePath + GameConstants.FIXEDSTRING_SYSTEMPATH + GameConstants.CHAT_LIST_0_THREE);
    }

    /// <summary>
    /// 定型文データ保存
    /// </summary>
    private void SaveFixedString(ref FixedStringTableData tableData, ref List<OptionChatSettingInputBar> barList, string path)
    {
        //リストが空じゃない=生成されている
        if (barList.Count != 0)
        {
            //テーブルデータに入れていく
            tableData.fixedString0 = barList[0].FixedString;
            // Reads indexes 0 to 4, so a non-empty list must hold at least five bars; only those
            // five phrases are saved.
            tableData.fixedString1 = barList[1].FixedString;
            tableData.fixedString2 = barList[2].FixedString;
            tableData.fixedString3 = barList[3].FixedString;
            tableData.fixedString4 = barList[4].FixedString;
        }
        
        //ファイルに出力する
        using (FileStream file = new FileStream(path, FileMode.Create))
        {
            //フォーマットはバイナリ
            BinaryFormatter bf = new BinaryFormatter();

            //セーブに失敗したらキーを削除しておく
            try
            {
                // FileMode.Create has already created or emptied the file, so an empty list still
                // writes a table with no phrases set.
                bf.Serialize(file, tableData);
            }
            catch (Exception)
            {
                // A failed write removes this preference key and the exception is not rethrown, so
                // closing continues.
                PlayerPrefs.DeleteKey(GameConstants.LOG_FILE_NONE);
            }
        }
    }



    /// <summary>
    /// 定型文入力を最初の画面まで戻る
    /// </summary>
    public void Delete()
    {
      //アクションアイテムケースのウィンドウが存在するならば
      if (m_OptionChatSelectWindow != null)
      {
          //非表示だったものを表示に
          CommonUtilBase.SetActiveRecursively(m_OptionChatSelectWindow.gameObject, true);
      }

      //定型文設定ウィンドウが存在するならば
      if ( m_OptionChatSettingWindow != null )
      {
          //非表示だったものを表示に
          CommonUtilBase.SetActiveRecursively(m_OptionChatSettingWindow.gameObject, true);
      }

      //自動破棄
      DestroyImmediate(this.gameObject);
    }


    /// <summary>
    /// フォーカスをセットする
    /// </summary>
    private void SetFocus()
    {
        //フォーカスさせるためにリスト化したものからフォーカスオブジェクトを生成
        focusOneList   = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(m_OneList).ToArray(), UIFocusableComponent.OperationMode.LIST, gameObject);
        // Each controller covers its panel's bars plus the kind and close buttons, so those
        // buttons stay reachable from every list.
        focusTowList   = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(m_TwoList).ToArray(), UIFocusableComponent.OperationMode.LIST, gameObject);
        // Panels two and three start hidden, so their controllers start disabled until
        // ClickKindButton enables them.
        focusTowList.enabled= false;

        focusThreeList = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(m_ThreeList).ToArray(), UIFocusableComponent.OperationMode.LIST, gameObject);
        focusThreeList.enabled= false;

    }

    /// <summary>
    /// フォーカスオブジェクト一覧取得 作成
    /// </summary>
    private List<GameObject> GetFocusObjList(List<OptionChatSettingInputBar> targetList)
    {
        // Order matters for LIST mode navigation: bars first in panel order, then the kind button,
        // then the close button.
        List<GameObject> retList = new List<GameObject>();

        //リストでフォーカスすべきオブジェクトを保存していく
        for (int i = 0; i < targetList.Count; i++)
        {
            retList.Add(targetList[i].gameObject);
        }

        //オブジェクトリストにボタンも追加する
        retList.Add(m_KindButton);
        retList.Add(m_CloseButton);

        // An empty bar list still yields a two-entry list holding the two buttons.
        return retList;
    }
}

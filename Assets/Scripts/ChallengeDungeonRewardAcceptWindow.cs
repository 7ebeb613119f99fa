/*
 * Shows a challenge dungeon reward item and lets the player choose how many to take, then sends
 * that choice to the server. Create loads the window prefab, and Init stores the result callback
 * and target floor, places the window and calls SetInfo, which fills the labels and starts the
 * count at the full reward amount. The count changes through single clicks, a held button that
 * Update repeats with a speed-up, or typed input that CountCheck clamps to between 1 and the
 * reward amount. The accept and warehouse buttons run AcceptTask against the server, while cancel
 * and back report CLOSE. Each path that ends the window calls the stored callback and then
 * destroys the window object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挑戦ダンジョン
/// 報酬取得中の画面
/// アイテムの取り出し
/// </summary>
public class ChallengeDungeonRewardAcceptWindow : UiPanelControl
{
    // タイトル
    [SerializeField]
    private UILabel m_TitleLabel;
    // いまから入手する
    [SerializeField]
    private UILabel m_AcceptButtonLabel;
    // 倉庫に預ける
    [SerializeField]
    private UILabel m_WarehouseButtonLabel;
    // 戻る
    [SerializeField]
    private UILabel m_CancelButtonLabel;

    // 数量
    [SerializeField]
    private UILabel m_NumberTextLabel;
    // アイテム名
    [SerializeField]
    private UILabel m_ItemNameLabel;
    // アイテム詳細
    [SerializeField]
    private UILabel m_ItemDetailLabel;
    // アイテム効果詳細
    [SerializeField]
    private UILabel m_ItemEffectLabel;
    // ランクアイコン
    [SerializeField]
    private UIGrid m_RankRoot;
    // ランクアイコンのスラッシュ
    [SerializeField]
    private UILabel m_SlashLabel;

    // アイテムの個数を入力する所
    [SerializeField]
    private InputCheck m_CountInput;
    // アイテム個数を上げるボタン
    [SerializeField]
    private GameObject m_UpButton;
    // アイテム個数を減らすボタン
    [SerializeField]
    private GameObject m_DownButton;
    // 押し続けた判定用カウント
    private float m_CountTime;
    // 最高速検出用カウント
    private float m_SpeadUpTime;
    // 変更間隔
    private float m_IntervalTime;
    // ボタンを押しているか判定
    private bool m_PressFlag;
    // 違うものを押したら押し続け判定をなしにする
    private bool m_UpDownFlag;

    // 個数
    private int m_NowCount;

    // バーのウィンドウ
    [SerializeField]
    private GameObject m_BarWindow;
    /// <summary>
    /// Parent transform under which Awake builds the item icon that SetInfo later fills.
    /// </summary>
    [SerializeField]
    private Transform m_itemIconRoot;

    // この数ごとに通常からの速度から変更する(秒)
    private readonly float COUNT_INTERVAL_TIME_NORMAL = 0.25f;
    // 最高速
    private readonly float COUNT_INTERVAL_TIME_FAST = 0.05f;
    // 最高速移行用
    private readonly float COUNT_INTERVAL_CHANGE_TIME = 1.5f;

    //個数を考慮したアイテムの情報
    private CatalogItemInfo m_RewardItem;
    //取得するアイテムの要素
    private ItemElement m_Element;
    //対象のフロア
    private int m_ToFloorNo;
    //呼び出し元へ返す値
    private Action<GameConstants.WindowResult> m_Result;
    // 共通パーツ
    protected ItemBarCommonParts CommonParts;
    // アイテムアイコン
    private ItemIcon itemIcon;

    // いまから入手する
    [SerializeField]
    private GameObject m_acceptButton;
    // 倉庫に預ける
    [SerializeField]
    private GameObject m_warehouseButton;
    // 戻る
    [SerializeField]
    private GameObject m_cancelButton;


    /// <summary>
    /// Set while AcceptTask is talking to the server, and cleared only inside the result dialog's
    /// OK callback; it blocks a second accept and the back key in the meantime.
    /// </summary>
    protected bool isExecuting { get; set; }
    /// <summary>
    /// Read-only accessors so that subclasses overriding AcceptTask can reach the reward, the
    /// chosen count and the callback.
    /// </summary>
    protected CatalogItemInfo rewardd_item { get { return m_RewardItem; } }
    protected int now_count { get { return m_NowCount; } }
    protected Action<GameConstants.WindowResult> window_result { get { return m_Result; } }
    #region 初期化処理...(Initialization processing...)

    /// <summary>
    /// 呼び出し元からの初期化
    /// </summary>
    /// <param name="in_item">報酬アイテム</param>
    /// <param name="in_floor_no">報酬遷移先のフロア数</param>
    public static ChallengeDungeonRewardAcceptWindow Create(
      Action<GameConstants.WindowResult> in_result, CatalogItemInfo in_item, int in_floor_no)
    {
        // Instantiates the window from its resource path; the prefab root must carry this
        // component, or GetComponent returns null and Init fails.
        var windowObject = CommonApiBase.CreateUi("UI/Page2Danjon/ChallengeRewardGetWindow", "ChallengeRewardGetWindow");
        var window = windowObject.GetComponent<ChallengeDungeonRewardAcceptWindow>();

        //各値の設定
        window.Init(in_result, in_item, in_floor_no);

        // The caller keeps the window only as a handle, because the result arrives through
        // in_result.
        return window;
    }

    /// <summary>
    /// Must run after Awake, because SetInfo writes into the itemIcon that Awake creates.
    /// </summary>
    protected void Init(Action<GameConstants.WindowResult> in_result, CatalogItemInfo in_item, int in_floor_no)
    {
        //呼び出し元への返り値を所持
        m_Result = in_result;
        
        //対象フロアを所持
        m_ToFloorNo = in_floor_no;

        //ウィンドウをタワーの位置に合わす
        Vector3 defPos = transform.localPosition;

        // Puts the window a fixed 265 units left of the UI root's right half-edge. For example, a
        // root width of 1280 gives x = 640 - 265 = 375, with the current y kept and z forced to 0.
        transform.localPosition = new Vector3(GameSystemBase.UIRootWidth * 0.5f - 265, defPos.y, 0);

        //set各種
        SetInfo(in_item);
    }

    #region UI初期設定


    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        // The base setup has to run before the labels and focus list below are touched.
        base.Awake();

        // 文字列設定
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CD_REWARD_WINDOW_TITLE);    // 報酬獲得 
        // This text is written again in ChangeItemDisp or ChangePetDisp once the item is known.
        m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CD_REWARD_LOADING_BUTTON_GAIN);    // いまから入手する 
        m_WarehouseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CD_REWARD_LOADING_BUTTON_STORE);    // 倉庫に預ける 
        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.D_BACK);    // 戻る 
        // Caption for the quantity input area.
        m_NumberTextLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_COUNT);

        //アイテム表示設定
        this.itemIcon = ItemIcon.Create(m_itemIconRoot);
        // Binds the rank icon grid and its slash label to the shared bar parts that SetInfoEx
        // fills later.
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);

        // Focus targets are registered once here, including the warehouse button that pets later
        // hide.
        SetFocus();
    }
    #endregion  // UI初期設定


    /// <summary>
    /// 報酬取得ウィンドウにアイテム情報を入れる
    /// </summary>
    /// <param name="in_item"></param>
    public void SetInfo(CatalogItemInfo in_item)
    {
        m_RewardItem = in_item;
        // Looks up the master item data by item number; every later label and the pet check read
        // from this element.
        m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_RewardItem.item_no);

        // アイテム情報
        m_ItemNameLabel.text = m_Element.jpName;
        // The effect label is cleared and not refilled in this method.
        m_ItemEffectLabel.text = "";
        itemIcon.SetItemInfo(m_Element);

        ItemInfo in_data;

        // A throwaway ItemInfo with a first argument of 0 is built only as input for the status
        // text below.
        in_data = new ItemInfo(0, m_Element.itemNo);
        m_ItemDetailLabel.text = m_Element.jpDescription + "\n";
        // ペット以外はステータスを追加表示
        if (!m_Element.isPet)
        {
            // The description already ends in a newline, so this extra "\n" leaves one blank line
            // before the stats.
            m_ItemDetailLabel.text = m_ItemDetailLabel.text + "\n" + ItemBagUIManager.ItemStatusText(m_Element, in_data, null, null, null);
        }

        // Fills the shared bar parts, including the rank icons bound in Awake, from the full item
        // form of the reward.
        CommonParts.SetInfoEx(in_item.ToFullItem(), 0);

        // 長過ぎる説明文はスクロールさせ、バーウィンドウをはみ出ないようにする
        float work_itemDetailHeight = m_ItemDetailLabel.relativeSize.y * m_ItemDetailLabel.transform.localScale.y;
        // The bar collider, which enables drag-scrolling, is switched on only when the scaled
        // label height exceeds the bar height less a 10-unit margin. For example, with a bar scale
        // of 400, a 395-high text is 395 > 390, so scrolling is on, while a 380-high text leaves
        // it off.
        if (work_itemDetailHeight > m_BarWindow.transform.localScale.y - 10)
        {
            m_BarWindow.GetComponent<Collider>().enabled = true;
        }
        else
        {
            m_BarWindow.GetComponent<Collider>().enabled = false;
        }

        // The count starts at the full reward amount, which is why the up button is hidden right
        // below.
        m_NowCount = m_RewardItem.item_amount;
        m_CountInput.text = m_NowCount.ToString();

        // 最大数から始まるため増やすボタンは非表示
        CommonUtilBase.SetActiveRecursively(m_UpButton, false);
        // With an amount of 1 or less the count cannot go down either, so both arrows stay hidden.
        if(m_NowCount <= 1)
        {
            CommonUtilBase.SetActiveRecursively(m_DownButton, false);
        }
        else
        {
            CommonUtilBase.SetActiveRecursively(m_DownButton, true);
        }

        // Clears any hold timing left over from a previous item shown in this window.
        m_CountTime = 0.0f;
        m_SpeadUpTime = 0.0f;

        // ペットかどうか
        if (m_Element.isPet)
        {
            // Pets get a different button layout and no warehouse option.
            ChangePetDisp();
        }
        else
        {
            // アイテム説明表示
            ChangeItemDisp();
        }
    }

    /// <summary>
    /// アイテム時の表示変更
    /// </summary>
    private void ChangeItemDisp()
    {
        // Restores the item caption, because the label text may have been changed for a pet
        // earlier.
        m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CD_REWARD_LOADING_BUTTON_GAIN);  // いまから入手する 
        // Accept and warehouse sit side by side on the upper row, and cancel is centred on the row
        // below.
        m_acceptButton.transform.localPosition = new Vector3(-140.0f, -265.0f, 0.0f);
        m_warehouseButton.transform.localPosition = new Vector3(140.0f, -265.0f, 0.0f);
        m_cancelButton.transform.localPosition = new Vector3(0.0f, -345.0f, 0.0f);
    }

    /// <summary>
    /// ペット表示時の追加要素
    /// いまから受け取る以外のボタンを非表示
    /// </summary>
    private void ChangePetDisp()
    {
        // Pets use a plain receive caption in place of the take-now text.
        m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CD_REWARD_GAIN);  // 受け取る
        // With the warehouse button gone, accept and cancel share the lower row.
        m_acceptButton.transform.localPosition = new Vector3(-140.0f, -345.0f, 0.0f);
        m_cancelButton.transform.localPosition = new Vector3(140.0f, -345.0f, 0.0f);
        // Only the button object is deactivated; its focus entry from GetFocusObjList stays in
        // place.
        m_warehouseButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 個数を変更する
    /// </summary>
    /// <param name="in_UpDownFlag"></param>
    public void NumberChange(bool in_UpDownFlag)
    {
        // true steps up and false steps down; the count is kept between 1 and item_amount. For
        // example, with an amount of 3 and a count of 3, one step down gives 2 and shows up, and a
        // second step gives 1 and hides down.
        if (in_UpDownFlag)
        {
            // 減らすボタンが表示されていない場合は表示する
            if (!m_DownButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, true);
            }

            // Already at the maximum means nothing changes, apart from hiding an up button that is
            // still visible.
            if (m_NowCount < m_RewardItem.item_amount)
            {
                m_NowCount++;
                m_CountInput.text = m_NowCount.ToString();

                // 上限に達したら増やすボタン非表示
                if (m_NowCount == m_RewardItem.item_amount)
                {
                    CommonUtilBase.SetActiveRecursively(m_UpButton, false);
                }
            }
            else if (m_UpButton.activeInHierarchy)
            {
                // Covers a held press that keeps firing after the maximum was reached.
                CommonUtilBase.SetActiveRecursively(m_UpButton, false);
            }
        }
        else
        {
            // 増やすボタンが表示されていない場合は表示する
            if (!m_UpButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_UpButton, true);
            }

            // The lower bound is 1, so the count can never reach zero.
            if (m_NowCount > 1)
            {
                m_NowCount--;
                m_CountInput.text = m_NowCount.ToString();

                // 1個になったら減らすボタン非表示
                if (m_NowCount == 1)
                {
                    CommonUtilBase.SetActiveRecursively(m_DownButton, false);
                }
            }
            else if (m_DownButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, false);
            }
        }
    }
    #endregion
    /// <summary>
    /// 個数の入力チェック
    /// </summary>
    public void CountCheck()
    {
        // Re-checks typed text and rewrites both m_NowCount and the input field, so the shown
        // number and the stored count agree afterwards.
        int Count = 0;

        // Text that is empty or not a number falls back to 1, with up shown and down hidden.
        if (!int.TryParse(m_CountInput.text, out Count))
        {
            // 不正な値を入れられたら1個で確定
            m_NowCount = 1;
            m_CountInput.text = m_NowCount.ToString();
            // 減らすボタン非表示
            if (m_DownButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, false);
            }
            // 増やすボタンが表示されていない場合は表示する
            if (!m_UpButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_UpButton, true);
            }
            return;
        }

        // Values at or above the reward amount are cut to that amount. For example, typing 9 with
        // an amount of 5 gives 5, with up hidden and down shown.
        if (Count >= m_RewardItem.item_amount)
        {
            // 個数を実際のものに変更
            Count = m_RewardItem.item_amount;
            // 増やすボタン非表示
            if (m_UpButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_UpButton, false);
            }
            // 減らすボタンが表示されていない場合は表示する
            if (!m_DownButton.activeInHierarchy && Count > 1)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, true);
            }
        }
        else if (Count > 1)
        {
            // 増やすボタンが表示されていない場合は表示する
            if (!m_UpButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_UpButton, true);
            }
            // 減らすボタンが表示されていない場合は表示する
            if (!m_DownButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, true);
            }
        }

        // Zero and negative input end here as 1. With an amount of 1, typing 1 passes the first
        // branch as well, and both arrows end up hidden.
        if (Count <= 1)
        {
            // 1個以下なら1個で確定
            Count = 1;
            // 減らすボタン非表示
            if (m_DownButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, false);
            }
            // 増やせる場合は増やすボタンを表示する
            if (!m_UpButton.activeInHierarchy && Count < m_RewardItem.item_amount)
            {
                CommonUtilBase.SetActiveRecursively(m_UpButton, true);
            }
        }

        // 個数を入れ直す
        m_NowCount = Count;
        // The clamped value is written back, so a typed 9 shows as 5.
        m_CountInput.text = m_NowCount.ToString();
    }
    //取得開始
    protected virtual IEnumerator AcceptTask(bool to_garage)
    {
        // Pre-set to ERROR, so if the server callback never sets it the default failure branch
        // runs.
        ServerApiResult result;

        // 処理中なら何もしない
        if (this.isExecuting == true)
        {
            // A second accept or warehouse press while a request is still running is ignored.
            yield break;
        }
        // Stays true until the player closes the result dialog, not just until the request
        // returns.
        this.isExecuting = true;

        // 通信中表示
        CommonUtilBase.CreateConnectDialog();
        // Reset after the connection dialog is opened and before the request is made.
        result = ServerApiResult.ERROR;

        // 報酬アイテムの取り出し
        yield return CommonApi.ChallengeItemGainStart((r) =>
        {
            // The server callback only records the result; the count is sent as a short, together
            // with the floor and the warehouse flag.
            result = r;
        }, m_ToFloorNo, to_garage, m_RewardItem, (short)m_NowCount);

        // Every outcome, success or failure, ends through an OK dialog that reports
        // WindowResult.OK and destroys the window.
        switch (result)
        {
            // アイテムは入手している
            case ServerApiResult.NO_ERROR:
                // Builds the success message from the item name and the count taken.
                string key = StringTable.GetStringTable(StringTable.TableData.CD_REWARD_WINDOW_QUEST_CLEAR_CONFIRM_GAIN);
                key = string.Format(key, ((ItemElementBase)m_Element).jpName, m_NowCount);
                // ペットの場合のメッセージ
                if (m_Element.isPet)
                {
                    string itemname = ((ItemElementBase)m_Element).jpName;
                    // For pets the message is replaced with one that names only the item, with no
                    // count.
                    key = string.Format(StringTable.GetStringTable(StringTable.TableData.CD_REWARD_WINDOW_QUEST_CLEAR_CONFIRM_STORE), itemname);
                }
                // Reports the taken item number and count to the quest info panel and refreshes
                // its text.
                QuestInfoPanelManager.Instance.SetTargetItemInfo(((ItemElementBase)m_Element).itemNo, m_NowCount);
                QuestInfoPanelManager.Instance.UpdateLabelText();
                // The callback runs when the player closes the dialog; only then is isExecuting
                // cleared and the window destroyed.
                OkWindowExec.Create((res) =>
                {
                    this.isExecuting = false;
                    m_Result(GameConstants.WindowResult.OK);
                    Destroy(this.gameObject);
                }, StringTable.GetStringTable(StringTable.TableData.D_ATTENSION), key);
                break;

            // すでにアイテムをもらっている
            case ServerApiResult.PRIVILEGE_PET_GIVEN_TILL_NOW:
            case ServerApiResult.ALREADY_END:
                // Warehouse attempts get the store error text, and direct takes get the
                // already-received text.
                string givenMessage = to_garage
                    ? StringTable.GetStringTable(StringTable.TableData.CD_REWARD_WINDOW_STORE_ERROR)
                    : StringTable.GetStringTable(StringTable.TableData.CD_REWARD_WINDOW_ALREADY_GAIN);
                OkWindowExec.Create((res) =>
                {
                    this.isExecuting = false;
                    m_Result(GameConstants.WindowResult.OK);
                    Destroy(this.gameObject);
                }, StringTable.GetStringTable(StringTable.TableData.D_ATTENSION), givenMessage);
                break;

            // チャレンジクエストの開始前・終了後
            case ServerApiResult.PRIVILEGE_TIME_NOT_BEGIN:
            case ServerApiResult.PRIVILEGE_TIME_EXPIRED:
                // Outside the challenge period, the message again depends on whether the item was
                // going to the warehouse.
                string warning = to_garage
                    ? StringTable.GetStringTable(StringTable.TableData.CD_REWARD_WINDOW_STORE_ERROR)
                    : StringTable.GetStringTable(StringTable.TableData.CD_CHALLENGE_QUEST_END);
                OkWindowExec.Create((res) =>
                {
                    this.isExecuting = false;
                    m_Result(GameConstants.WindowResult.OK);
                    Destroy(this.gameObject);
                }, StringTable.GetStringTable(StringTable.TableData.D_ATTENSION), warning);
                break;

            // その他の失敗
            default:
                // Any other server result shows the generic gain error.
                OkWindowExec.Create((res) =>
                {
                    this.isExecuting = false;
                    m_Result(GameConstants.WindowResult.OK);
                    Destroy(this.gameObject);
                }, StringTable.GetStringTable(StringTable.TableData.D_ATTENSION), StringTable.GetStringTable(StringTable.TableData.CD_REWARD_GAIN_ERROR));
                break;
        }

        // 通信中表示終了
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// ボタンの選択時の動作
    /// </summary>
    /// <param name="component">押されたものへの参照</param>
    public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine so that AcceptTask can yield on the server request.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// クリックタスク
    /// </summary>
    /// <param name="component"></param>
    /// <returns></returns>
    private IEnumerator OnClickTask(GameObject component)
    {
        // 名前で判断して操作する
        string work_name = component.name;
        // Click handling goes by object name; these click names differ from the "Up" and "Down"
        // names used for press-and-hold.
        if (work_name != null)
        {
            //● 数量を変更するボタン
            if (work_name == "UpButton")
            {
                // 連打対策
                m_PressFlag = false;
                // A single click stops any running hold repeat, resets its timers and steps once
                // in that direction.
                m_UpDownFlag = true;
                m_CountTime = 0.0f;
                m_SpeadUpTime = 0.0f;
                m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                // Steps once immediately, so a click works without the Update loop.
                NumberChange(m_UpDownFlag);
            }
            //● 数量を変更するボタン
            else if (work_name == "DownButton")
            {
                // 連打対策
                m_PressFlag = false;
                m_UpDownFlag = false;
                m_CountTime = 0.0f;
                m_SpeadUpTime = 0.0f;
                m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                NumberChange(m_UpDownFlag);
            }
            //● 「受け取る」押下
            else if (work_name == "Accept")
            {
                //GUIのプレゼントへ
                yield return AcceptTask(false);
            }
            //● 「倉庫に預ける」押下
            else if (work_name == "PresentBoxButton")
            {
				//倉庫へ送る
				yield return AcceptTask(true);
            }
            //● 「戻る」押下
            else if (work_name == "CancelButton")
            {
                // Leaves without a server call, reporting CLOSE to the caller.
                m_Result(GameConstants.WindowResult.CLOSE);
                Destroy(this.gameObject);
            }
        }
    }
    /// <summary>
    /// 戻るボタン押下時のコールバック
    /// <para>Backキー可のタイプのパネルだけ継承して使用してください</para>
    /// </summary>
    public override void OnBackKey()
    {
        // Back is ignored from accept until the result dialog is closed.
        if (this.isExecuting == true)
        {// 処理中なら入力無効
            return;
        }
        // Same exit as the cancel button: reports CLOSE and destroys the window.
        m_Result(GameConstants.WindowResult.CLOSE);
		Destroy(this.gameObject);
    }

    /// <summary>
    /// 処理
    /// </summary>
    void Update()
    {
        // While held, a step happens every 0.25 s, and after 1.5 s of holding the interval drops
        // to 0.05 s. That gives about 6 steps in the first 1.5 s and about 20 per second after
        // that.
        if (m_PressFlag)
        {
            // もし一定時間押している状態なら、一定間隔で増減させる
            CountPress(m_UpDownFlag);
        }
    }

    #region ボタン操作時の動作

    /// <summary>
    /// Forwards press and release events to OnPressTask, which starts or stops the hold repeat.
    /// </summary>
    public override void OnChildPress(GameObject component, bool isPressed)
    {
        // OnPressTaskを呼び出して状態変化時の動作を実行する
        OnPressTask(component, isPressed);
    }

    #region OnPressを使用する場合

    /// <summary>
    /// OnPress実行用
    /// </summary>
    /// <param name="component"></param>
    /// <param name="isPressed"></param>
    private void OnPressTask(GameObject component, bool isPressed)
    {
        // 名前で判断して操作する
        string work_name = component.name;
        // Objects whose names are not "Up" or "Down" leave the hold state untouched.
        if (work_name != null)
        {
            // Pressing starts the timers from zero at the normal interval, and Update then repeats
            // the step.
            if (work_name == "Up")
            {
                // 押したときの動作
                if (isPressed)
                {
                    // Starting from zero means the first repeat comes one full interval after the
                    // press.
                    m_CountTime = 0.0f;
                    m_SpeadUpTime = 0.0f;

                    // 一度押した後の間隔を設定
                    m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                    // カウント開始(押している間の動作開始)
                    m_PressFlag = true;
                    // 押し時は+する
                    m_UpDownFlag = true;
                }
                else
                {
                    // 離したら判定消す
                    m_PressFlag = false;

                    // 変更分を判定用としての値として
                    m_CountTime = 0.0f;
                    // Releasing stops the repeat, so the next press starts again at the slow
                    // interval.
                    m_SpeadUpTime = 0.0f;
                }
            }
            else if (work_name == "Down")
            {
                // 押したときの動作
                if (isPressed)
                {
                    // Mirrors the "Up" case, with m_UpDownFlag false so the repeat counts down.
                    m_CountTime = 0.0f;
                    m_SpeadUpTime = 0.0f;

                    // 一度押した後の間隔を設定
                    m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                    // カウント開始(押している間の動作開始)
                    m_PressFlag = true;
                    // 押し時は-する
                    m_UpDownFlag = false;
                }
                else
                {
                    // 離したら判定消す
                    m_PressFlag = false;

                    // 変更分を判定用としての値として
                    m_CountTime = 0.0f;
                    // Releasing "Down" ends the repeat in the same way.
                    m_SpeadUpTime = 0.0f;
                }
            }
        }
    }


    /// <summary>
    /// 押されている時の動作制御
    /// </summary>
    /// <param name="in_UpDownFlag"></param>
    private void CountPress(bool in_UpDownFlag)
    {
        // 時間計測
        m_CountTime += Time.deltaTime;

        // 間隔時間になったら
        if (m_CountTime >= m_IntervalTime)
        {
            // 数量変更
            NumberChange(in_UpDownFlag);
            // リセット
            m_CountTime = 0.0f;
        }

        // 変化間隔の短縮化
        m_SpeadUpTime += Time.deltaTime;
        // 一定時間連打で最速設定に変更
        if (m_SpeadUpTime >= COUNT_INTERVAL_CHANGE_TIME)
        {
            // 時間間隔変更
            m_IntervalTime = COUNT_INTERVAL_TIME_FAST;
        }

    }

    #endregion
    #endregion

    #region フォーカス移動処理
    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        // Focus may move both horizontally and vertically between the listed objects.
        UIFocusableComponent.OperationMode work_mode = UIFocusableComponent.OperationMode.X_AND_Y;
        // Registers the listed objects as focus targets on this window.
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), work_mode, this.gameObject);
    }

    /// <summary>
    /// フォーカスさせるオブジェクトをList型で返す
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        // The count controls are added first, then the three action buttons.
        List<GameObject> work_focuslist = new List<GameObject>();    // フォーカスされる物を格納するList

        // 個数操作ボタン
        work_focuslist.Add(this.transform.Find("NumberAdjustmentWindow").gameObject);
        // Added even while hidden; the arrow visibility changes later do not update this list.
        work_focuslist.Add(m_UpButton);
        // The input field itself is a focus target, so typed counts go through CountCheck.
        work_focuslist.Add(m_CountInput.gameObject);
        // The down arrow completes the quantity group.
        work_focuslist.Add(m_DownButton);

        //--------------------------------
        // 入手、戻るボタン
        //--------------------------------
        work_focuslist.Add(m_AcceptButtonLabel.transform.parent.parent.gameObject);
        // Each button is taken as its label's grandparent, so the label must stay two levels below
        // the button root.
        work_focuslist.Add(m_WarehouseButtonLabel.transform.parent.parent.gameObject);
        // The cancel button closes the focus list.
        work_focuslist.Add(m_CancelButtonLabel.transform.parent.parent.gameObject);

        // The caller turns this list into an array.
        return work_focuslist;
    }
    #endregion

}

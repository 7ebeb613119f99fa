/*
 * Drives a count-entry window for moving one item into or out of a guild storage. SetInfo fills
 * the labels from an ItemInfo, starts the count at the item's maximum and sizes a scroll bar for
 * the detail text. NumberChange and CountCheck then keep itemNum between 1 and that maximum while
 * showing or hiding the up and down buttons. OkExec hides the window's children and runs
 * DepositTask or DrawerTask, which send the count to the server, show a result window and then
 * call back into GuildGarageManager. Every method except Update reads m_itemInfo, so SetInfo has
 * to run before the window is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//====================================================================================
// GuildGarageInputExec
// 概要：ギルド倉庫の数に関係する表示・処理の実行
//====================================================================================
public class GuildGarageInputExec : MonoBehaviour
{
    // 内部クラス

    // ギルド倉庫の種類
    public enum GarageKind
    {
        /// <summary>
        /// Deposit is the only value the code tests for, and it selects the deposit title, button
        /// text and DepositTask.
        /// </summary>
        Deposit,            // 入庫
        /// <summary>
        /// Any kind other than Deposit takes the drawer title, button text and DrawerTask.
        /// </summary>
        Drawer,             // 出庫
    }

    // 変数

    // unityオブジェクト変数
    [SerializeField]
    UILabel titleLabel;             // タイトルラベル

    [SerializeField]
    UILabel OkButtonLabel;          // Okボタンラベル

    [SerializeField]
    UILabel itemDetailLabel;        // アイテム詳細ラベル

    /// <summary>
    /// The typed text is read back by CountCheck and is rewritten whenever the count changes.
    /// </summary>
    [SerializeField]
    InputCheck itemNumInput;        // 個数入力

    [SerializeField]
    UILabel itemNameLabel;          // アイテム名ラベル

    [SerializeField]
    UILabel itemEffectLabel;        // アイテム効果ラベル

    /// <summary>
    /// Hidden whenever itemNum reaches m_itemInfo.m_itemNum, and shown again after a decrease or an
    /// in-range entry.
    /// </summary>
    [SerializeField]
    GameObject upButton;            // ボタン増加

    /// <summary>
    /// Hidden whenever itemNum reaches 1, and shown again after an increase or an in-range entry.
    /// </summary>
    [SerializeField]
    GameObject downButton;          // ボタン減少

    [SerializeField]
    UISprite itemImage;             // アイテム画像

    /// <summary>
    /// While thumbPress is true its sliderValue moves the detail label, and otherwise it is
    /// recomputed from the label's position.
    /// </summary>
    [SerializeField]
    UISlider m_slider;              // スクロールバー
    /// <summary>
    /// Its height is set to the background height times m_sliderRate, so its share of the track
    /// matches the visible fraction of the text.
    /// </summary>
    [SerializeField]
    GameObject m_thumb;             // つまみ(大きさ用)

    /// <summary>
    /// Its height is treated as the visible height of the detail text area in CalcScroll and
    /// CalcThumbPos.
    /// </summary>
    [SerializeField]
    UISlicedSprite m_sliderBack;    // 背景

    /// <summary>
    /// Its collider is enabled only when the detail text is taller than this object minus 10 units.
    /// </summary>
    [SerializeField]
    GameObject m_barWindow;         // 当たり判定用親オブジェクト

    // unity以外オブジェクト変数
    private float m_sliderRate;         // ラベルサイズ比率
    /// <summary>
    /// Selects the direction of CalcThumbPos: when true the label follows the slider, and when
    /// false the slider follows the label.
    /// </summary>
    private bool thumbPress;            // つまみを押しているときの時の制御フラグ

    /// <summary>
    /// Set only in SetInfo, and its m_itemNum is the upper bound for itemNum.
    /// </summary>
    private ItemInfo m_itemInfo;                // アイテムの情報詰め合わせ
    private GarageKind m_garageKind;            // 倉庫の種類

    // プロパティ変数
    private float m_startLabelPosY = 102f;		// アイテム詳細ラベルの開始時Y座標
    /// <summary>
    /// Kept between 1 and m_itemInfo.m_itemNum and sent to the server as the count to move.
    /// </summary>
    private int itemNum = 1;                    // 選択中のアイテム数

    // メソッド

    //------------------------------------------------------------------------------------
    // 生成時処理
    //------------------------------------------------------------------------------------
    void Awake()
    {
        // コンポーネントをくっつける
        GameObject window = gameObject;
        // The component is added at creation, and the window object is then passed with false to
        // SetActiveRecursively.
        window.AddComponent<GuildGarageInputWindow>();

        CommonUtilBase.SetActiveRecursively(window, false);
    }

    //------------------------------------------------------------------------------------
    // 更新処理
    //------------------------------------------------------------------------------------
    private void Update()
    {
        // つまみの位置を計算
        CalcThumbPos();
    }

    //------------------------------------------------------------------------------------
    // 情報のセット
    //------------------------------------------------------------------------------------
    public void SetInfo(GarageKind in_kind, ItemInfo in_itemInfo, string in_detailText, string in_itemEffect)
    {
        // 倉庫の種類をセット
        m_garageKind = in_kind;

        // アイテム情報
        m_itemInfo = in_itemInfo;

        // 初期はアイテムの最大数を表示しておく
        itemNum = m_itemInfo.m_itemNum;

        // 共通情報
        itemNumInput.text = itemNum.ToString();
        itemDetailLabel.text = in_detailText;
        itemNameLabel.text = m_itemInfo.m_itemName;
        itemEffectLabel.text = in_itemEffect;
		// Because itemNum starts at the maximum, only the up button is hidden here, and the down
		// button keeps whatever state it already had.
		itemImage.spriteName = m_itemInfo.m_itemTexture;

        // 最大数を表示しているので増加ボタンは非表示
        CommonUtilBase.SetActiveRecursively(upButton, false);

        // 倉庫の種類によって表示切替
        if (m_garageKind == GarageKind.Deposit)
        {
            // Each storage kind has its own title and OK button text from
            // GuildGarageInputExecParam.
            titleLabel.text = GuildGarageInputExecParam.WindowTitle;
            OkButtonLabel.text = GuildGarageInputExecParam.OkButtonText;
        }
        else
        {
            titleLabel.text = GuildGarageInputExecParam.DrawerWindowTitle;
            OkButtonLabel.text = GuildGarageInputExecParam.DrawerOkButtonText;
        }

        // バーの算出
        CalcScroll();

        // ドラッグ可能か
        if (itemDetailLabel.relativeSize.y * itemDetailLabel.transform.localScale.y <= m_barWindow.transform.localScale.y - 10f)
        {
            // The label height is relativeSize.y times scale.y, so a height of 20 at scale 10
            // gives 200, which exceeds a 180-unit window minus 10 and enables dragging, while a
            // 150-unit label leaves the collider off.
            m_barWindow.GetComponent<Collider>().enabled = false;
        }
        else
        {
            m_barWindow.GetComponent<Collider>().enabled = true;
        }

        // 決定における装備情報削除
        GuildGarageManager.m_inst.m_equipElementData = null;
    }

    //------------------------------------------------------------------------------------
    // 数字変更
    //------------------------------------------------------------------------------------
    public void NumberChange(bool in_UpDownFlag)
    {
        // UpDownフラグがtrueで増加させる
        if (in_UpDownFlag == true)
        {
            // 増やすのでダウンボタンは表示
            if (downButton.activeInHierarchy == false)
            {
                CommonUtilBase.SetActiveRecursively(downButton, true);
            }

            // With a maximum of 3, a press at 2 raises the count to 3 and hides the up button, and
            // a further press at 3 only makes sure the button is hidden.
            if (itemNum < m_itemInfo.m_itemNum)
            {
                // アイテム数を1ずつ増やす
                itemNum++;

                // 数を表示する
                itemNumInput.text = itemNum.ToString();

                if (itemNum == m_itemInfo.m_itemNum)
                {
                    // 最大まで行っていたら上限ボタンを切る
                    CommonUtilBase.SetActiveRecursively(upButton, false);
                }
            }
            else if (upButton.activeInHierarchy == true)
            {
                // 最大を超えられないので上限ボタンを切る
                CommonUtilBase.SetActiveRecursively(upButton, false);
            }
        }
        else
        {
            // 減らすので上限ボタンは表示
            if (upButton.activeInHierarchy == false)
            {
                CommonUtilBase.SetActiveRecursively(upButton, true);
            }

            // The lower bound is 1, so a press at 2 drops the count to 1 and hides the down
            // button.
            if (itemNum > 1)
            {
                // アイテム数を1ずつ減らす
                itemNum--;

                // 数を表示する
                itemNumInput.text = itemNum.ToString();

                if (itemNum == 1)
                {
                    // 最小まで行っていたら下限ボタンを切る
                    CommonUtilBase.SetActiveRecursively(downButton, false);
                }
            }
            else if (downButton.activeInHierarchy == true)
            {
                // 最小を下回れないので下限ボタンを切る
                CommonUtilBase.SetActiveRecursively(downButton, false);
            }
        }
    }

    //------------------------------------------------------------------------------------
    // 数字手入力の数字チェック
    //------------------------------------------------------------------------------------
    public void CountCheck()
    {
        // 入力が変なやつか分岐
        int result;
        // With a maximum of 10, "25" becomes 10 and hides up, while "0" or "-4" becomes 1 and
        // hides down. "5" shows both buttons, and "abc" fails to parse and resets to 1. The
        // maximum is tested first, so with a maximum of 1 an entry of 1 takes the first branch.
        if (int.TryParse(itemNumInput.text, out result))
        {
            // 値チェック
            if (result >= m_itemInfo.m_itemNum)
            {
                // アイテム最大数以上の時は最大数を代入
                result = m_itemInfo.m_itemNum;

                // ボタン表示のチェック
                if (upButton.activeInHierarchy == true)
                {
                    CommonUtilBase.SetActiveRecursively(upButton, false);
                }
            }
            else if (result <= 1)
            {
                // アイテム最小数以下の時は代入1
                result = 1;

                // ボタン表示のチェック
                if (downButton.activeInHierarchy == true)
                {
                    CommonUtilBase.SetActiveRecursively(downButton, false);
                }
            }
            else
            {
                // 範囲内なので両方のボタンを表示
                if (upButton.activeInHierarchy == false)
                {
                    CommonUtilBase.SetActiveRecursively(upButton, true);
                }
                if (downButton.activeInHierarchy == false)
                {
                    CommonUtilBase.SetActiveRecursively(downButton, true);
                }
            }

            // 値を代入
            itemNum = result;

            // The clamped value is written back so the field never keeps an out-of-range entry.
            itemNumInput.text = itemNum.ToString();
        }
        else
        {
            // 入力値が変

            // 初期値へ戻す
            itemNum = 1;

            itemNumInput.text = itemNum.ToString();

            // ボタン表示のチェック
            if (downButton.activeInHierarchy == true)
            {
                CommonUtilBase.SetActiveRecursively(downButton, false);
            }
        }
    }

    //------------------------------------------------------------------------------------
    // 決定処理
    //------------------------------------------------------------------------------------
    public IEnumerator OkExec()
    {
        // ウィンドウのスイッチを切る
        WindowOnOff(false);

        // 入庫か出庫かで返事を変える
        if (m_garageKind == GarageKind.Deposit)
        {
            // 入庫処理
            yield return StartCoroutine(DepositTask());
        }
        else
        {
            // 出庫処理
            yield return StartCoroutine(DrawerTask());
        }
    }

    //------------------------------------------------------------------------------------
    // 入庫決定処理
    //------------------------------------------------------------------------------------
    IEnumerator DepositTask()
    {
        // 入庫リクエスト
        ServerApiResult result = ServerApiResult.SERVER_GUILD_INFO_FAIL;
        // The result is preset to a failure value that the callback overwrites. If the callback
        // never runs, the communication error message is shown.
        yield return CommonApi.MoveToGuildGarageStart(apiResult => result = apiResult, m_itemInfo.m_itemUniqueID, itemNum);

        // 結果ウィンドウ表示
        GameObject opwindowObject = CommonApiBase.CreateUi(Define.COMMON_OK_WINDOW, Define.COMMON_OK_WINDOW);
        // The component is used only to set the labels, while the object reference is kept to
        // detect when the window closes.
        OkWindowExec opwindow = opwindowObject.GetComponent<OkWindowExec>();

        // On success isGarageTouch is set before the message is shown.
        if (result == ServerApiResult.OK)
        {
            // 処理が通った

            // 開いている最中にデータを取ってこないようにして事故を防ぐ
            GuildGarageManager.m_inst.isGarageTouch = true;

            opwindow.SetLabel("入庫するよ\n", m_itemInfo.m_itemName + "が" + itemNum + "個だよ");

            // For equipment items the shortcut data for m_itemNo is refreshed before the result
            // window is waited on.
            if (m_itemInfo.m_itemKind == (int)ItemKind.Equip)
            {
                // ショートカットチェック
                yield return ShortCutManager.m_inst.ItemShortCutUpdate(m_itemInfo.m_itemNo);
            }
        }
        else if (result == ServerApiResult.INVENTORY_NUM_FAIL)
        {
            // アイテム所持数が変更
            opwindow.SetLabel(GuildErrorMessage.OkSelect, GuildErrorMessage.ErrorInventoryNumFail);
        }
        else
        {
            // 通信切断
            opwindow.SetLabel(GuildErrorMessage.OkSelect, GuildErrorMessage.ErrorWebApi);
        }

        // ウィンドウが閉じられるまで待つ
        while (opwindowObject != null)
        {
            // Polls once per frame until the window object compares equal to null, which in Unity
            // holds once it has been destroyed. BarParentInit and GarageWindowMove then run for
            // every outcome.
            yield return null;
        }

        // 共通処理
        GuildGarageManager.m_inst.BarParentInit();
        GuildGarageManager.m_inst.GarageWindowMove();
    }

    //------------------------------------------------------------------------------------
    // 出庫決定処理
    //------------------------------------------------------------------------------------
    IEnumerator DrawerTask()
    {
        // 出庫リクエスト
        ServerApiResult result = ServerApiResult.SERVER_GUILD_INFO_FAIL;
        // The same preset failure value is used here, so a callback that never fires leads to the
        // communication error branch.
        yield return CommonApi.MoveFromGuildGarageStart(apiResult => result = apiResult, m_itemInfo.m_itemUniqueID, itemNum);

        // Unlike the deposit path, each outcome yields its own message window through
        // CreateOkWindowTask and then calls BarParentInit.
        if (result == ServerApiResult.OK)
        {
            // 処理が通った

            // 開いている最中にデータを取ってこないようにして事故を防ぐ
            GuildGarageManager.m_inst.isGarageTouch = true;

            // 出庫しました
            yield return GuildManager.CreateOkWindowTask(GuildFinishWord.WindowTitle, m_itemInfo.m_itemName + "が" + itemNum + "個");

            if (m_itemInfo.m_itemKind == (int)ItemKind.Equip)
            {
                // ショートカットチェック
                yield return ShortCutManager.m_inst.ItemShortCutUpdate(m_itemInfo.m_itemNo);
            }

            // 生成したウィンドウ削除
            GuildGarageManager.m_inst.BarParentInit();
        }
        else if (result == ServerApiResult.INVENTORY_SIZE_OVER)
        {
            // アイテム所持数が最大

            // サーバーからエラー返ってきたから再描画
            yield return GuildManager.CreateOkWindowTask(GuildErrorMessage.OkSelect, GuildErrorMessage.ErrorInventoryOver);

            // 生成したウィンドウ削除
            GuildGarageManager.m_inst.BarParentInit();
        }
        else if (result == ServerApiResult.INVENTORY_NUM_FAIL)
        {
            // アイテム所持数が変更

            // サーバーからエラー返ってきたから再描画
            yield return GuildManager.CreateOkWindowTask(GuildErrorMessage.OkSelect, GuildErrorMessage.ErrorInventoryNumFail);

            // 生成したウィンドウ削除
            GuildGarageManager.m_inst.BarParentInit();
        }
        else if (result == ServerApiResult.GUILD_GARAGE_LIMIT_OVER)
        {
            // ギルド倉庫所持数が最大

            // サーバーからエラー返ってきたから再描画
            yield return GuildManager.CreateOkWindowTask(GuildErrorMessage.OkSelect, GuildErrorMessage.ErrorGarageOver);

            // 生成したウィンドウ削除
            GuildGarageManager.m_inst.BarParentInit();
        }
        else if (result == ServerApiResult.GUILD_GARAGE_LIST_FAIL)
        {
            // ギルド倉庫一覧失敗

            // サーバーからエラー返ってきたから再描画
            yield return GuildManager.CreateOkWindowTask(GuildErrorMessage.OkSelect, GuildErrorMessage.ErrorGarageListFail);

            // 生成したウィンドウ削除
            GuildGarageManager.m_inst.BarParentInit();
        }
        else
        {
            // Results not matched above, other than SERVER_GUILD_INFO_FAIL, show no message and
            // only run BarParentInit.
            if (result == ServerApiResult.SERVER_GUILD_INFO_FAIL)
            {
                // 通信切断
                yield return GuildManager.CreateOkWindowTask(GuildErrorMessage.OkSelect, GuildErrorMessage.ErrorWebApi);
            }

            // 生成したウィンドウ削除
            GuildGarageManager.m_inst.BarParentInit();
        }

        // 全部が終わったら
        GuildGarageManager.m_inst.GarageWindowMove();
    }

    //------------------------------------------------------------------------------------
    // ウィンドウのオンオフ
    //------------------------------------------------------------------------------------	
    private void WindowOnOff(bool in_switchFlag)
    {
        // Only direct children are switched, and the object holding this component keeps its own
        // active state.
        int i = 0;
        // 全部のコンポーネントのスイッチを切る
        for (i = 0; i < transform.childCount; ++i)
        {
            GameObject efect = transform.GetChild(i).gameObject;

            CommonUtilBase.SetActiveRecursively(efect, in_switchFlag);
        }
    }

    //------------------------------------------------------------------------------------
    // スクロールバーの処理
    //------------------------------------------------------------------------------------
    private void CalcScroll()
    {
        // サイズ調整
        m_sliderRate = m_sliderBack.transform.localScale.y / (itemDetailLabel.transform.localScale.y * itemDetailLabel.relativeSize.y);

        // ラベルのほうが大きかったら
        if (1 > m_sliderRate)
        {
            // 表示させる
            CommonUtilBase.SetActiveRecursively(m_slider.gameObject, true);

            // 一行の文字の大きさ分スクロールバーを減らす
            m_thumb.transform.localScale = new Vector3(m_thumb.transform.localScale.x, m_sliderBack.transform.localScale.y * m_sliderRate);
            // m_sliderRate is the background height divided by the label height. With a background
            // of 100 and a label of 250 the rate is 0.4, the thumb becomes 40 high, and fullSize.y
            // becomes 60, the track length left for the thumb to travel.
            Vector2 tempSize = m_slider.fullSize;

            tempSize.y = m_sliderBack.transform.localScale.y - m_thumb.transform.localScale.y;

            m_slider.fullSize = tempSize;

            // ラベルを開始位置に飛ばす
            itemDetailLabel.transform.localPosition = new Vector3(itemDetailLabel.transform.localPosition.x, m_startLabelPosY, -1);
        }
        else
        {
            // スクロールバーの倍率を落とす
            m_thumb.transform.localScale = new Vector3(m_thumb.transform.localScale.x, m_sliderBack.transform.localScale.y);

            // WindowDataのrelativeSize書き換え
            Vector2 profileMaskSize = m_slider.fullSize;
            // This branch runs when the text fits (a rate of 1 or more), and also when the label
            // height is zero, because the division then gives Infinity or NaN and "1 > rate" is
            // false. Setting 1 rather than 0 keeps the divisor used by CalcThumbPos nonzero.
            profileMaskSize.y = 1;
            m_slider.fullSize = profileMaskSize;

            // 表示させない
            CommonUtilBase.SetActiveRecursively(m_slider.gameObject, false);

            // ラベルを開始位置に移動させておく
            itemDetailLabel.transform.localPosition = new Vector3(itemDetailLabel.transform.localPosition.x, m_startLabelPosY, itemDetailLabel.transform.localPosition.z);
        }
    }

    //------------------------------------------------------------------------------------
    // つまみの位置のドラッグ時位置計算
    //------------------------------------------------------------------------------------
    private void CalcThumbPos()
    {
        // The label offset is turned back into a slider value. With the example numbers, a label
        // at 177 gives (177 - 102) / 60 * 0.4 = 0.5.
        if (thumbPress == false)
        {
            // 引っ張り終わったらスライダーの値に合わせて動かす

            // （ラベルの位置 - 開始位置）/スライダーの大きさ
            m_slider.sliderValue = (itemDetailLabel.transform.localPosition.y - m_startLabelPosY) / m_slider.fullSize.y * m_sliderRate;

            // While the thumb is pressed the mapping runs the other way: 0.5 * (250 - 100) + 102 =
            // 177, so the two formulas undo each other.
            return;
        }

        // 現在のつまみの位置情報つけとく
        // つまみ座標 = つまみスライダー値 * (外枠下までの大きさ - 枠の大きさ)
        float point = m_slider.sliderValue * (itemDetailLabel.relativeSize.y * itemDetailLabel.transform.localScale.y - m_sliderBack.transform.localScale.y) + m_startLabelPosY;

        // ラベルの位置を更新
        itemDetailLabel.transform.localPosition = new Vector3(itemDetailLabel.transform.localPosition.x, point, itemDetailLabel.transform.localPosition.z);
    }
}

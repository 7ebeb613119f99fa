/*
 * Shows item-acquisition notices as stacked labels inside one shared popup window. The item
 * overloads build a message and pass it to the string overload. That overload reuses the active
 * window while its background fade has not finished. Otherwise it creates a new window under the
 * center anchor, then adds one label child. The static activeGainItemWindow is the state every
 * static method reads, and SetPersistentDisplay and StartFadeOut change the hold times of labels
 * and background. Each FixedUpdate restacks the labels by line count and eases the background
 * height toward the total.
 */
using System.Collections.Generic;

using UnityEngine;

public class GainItemWindow : MonoBehaviour
{
    /// <summary>
    /// The most recently created window; every static method works through it, and later calls
    /// reuse it while its background has not faded out.
    /// </summary>
    private static GainItemWindow activeGainItemWindow;

    /// <summary>
    /// Background height read from the background scale at creation; this is the height for one
    /// line, and each extra line adds one label height.
    /// </summary>
    private float windowHeight;
    /// <summary>
    /// Local Y of the label prefab, which marks the bottom line; FixedUpdate stacks every label
    /// upward from it.
    /// </summary>
    private float labelLocalPositionY;
    private TweenColorOutReceiver bgReceiver;
    /// <summary>
    /// Labels in the order they were added; used for the duplicate check, the fade-out aggregation
    /// and the stacking, and the loops skip null entries.
    /// </summary>
    private List<UILabel> nameLabelList = new List<UILabel>();

    //
    // Static Methods
    //
    public static void ShowGainItemWindow(ItemElement itemEle, int itemVal, bool isGarage)
    {
        string message = itemEle.jpName;
        // The count suffix appears only above one: itemVal 3 gives "Name x3", while 1 or 0 gives
        // the plain name.
        if (1 < itemVal)
        {
            message = message + " x" + itemVal;
        }

        // Only non-garage drops use the drop format and also refresh the quest target info through
        // a coroutine.
        if (!isGarage)
        {
            message = string.Format(StringTable.GetStringTable(StringTable.TableData.GameUi_Common_Drop), message);
            CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, true));
        }
        else
        {
            message = string.Format(StringTable.GetStringTable(StringTable.TableData.GameUi_Common_GarageDrop), message);
        }

        // Rare drops are shown in yellow whatever the show-drop setting is, other drops only when
        // it is on; the chat message is added in both cases.
        if (itemEle.IsRareDrop)
        {
            ShowGainItemWindow(message, false, Color.yellow);
        }
        else if (CommonApi.LoadShowDropEnable())
        {
            ShowGainItemWindow(message, false);
        }

        Chat.AddMessage(string.Empty, message, ChatType.SYSTEM);
    }

    /// <summary>
    /// For quest acquisition, a null item shows the empty-acquired text and leaves the quest panel
    /// alone; otherwise the panel's target is set from the item number and count. The notice is
    /// always shown in white with no duplicate check.
    /// </summary>
    public static void ShowGainItemWindow(ItemElement item, int itemVal)
    {
        string itemName = string.Empty;
        if (item != null)
        {
            itemName = item.jpName;
        }

        string message = string.Empty;

        if (item == null)
        {
            message = StringTable.GetStringTable(StringTable.TableData.QuestInfo_Title_AcquiredEmpty);
        }
        else
        {
            message = itemName;
            if (itemVal > 1)
            {
                message = message + " x" + itemVal;
            }

            message = string.Format(StringTable.GetStringTable(StringTable.TableData.QuestInfo_Title_Acquired), message); // 獲得:
            QuestInfoPanelManager.Instance.SetTargetItemInfo(item.itemNo, itemVal);
            QuestInfoPanelManager.Instance.UpdateLabelText();
        }

        ShowGainItemWindow(message, false);
    }
    /// <summary>
    /// Passes white, which the main overload treats as "keep the prefab color".
    /// </summary>
    public static UILabel ShowGainItemWindow(string in_text, bool duplicationCheck)
    {
        return ShowGainItemWindow(in_text, duplicationCheck, Color.white);
    }

    //
    // Public Methods
    //
    //指定したラベルの色を変更して出力したいときに利用する。
    public static UILabel ShowGainItemWindow(string in_text, bool duplicationCheck, Color labelColor)
    {
        // Returns the new label, or an existing label with identical text when duplicationCheck is
        // set and a window is active.
        GainItemWindow window = null;

        //　既にウィンドウが出現している場合処理を利用して重複して表示していないかチェックする
        if (activeGainItemWindow != null)
        {
            // Text is compared exactly, and a match returns early without restarting the window's
            // hold timer.
            if (duplicationCheck == true)
            {
                if (activeGainItemWindow.nameLabelList.Count > 0)
                {
                    foreach (UILabel existLabel in activeGainItemWindow.nameLabelList)
                    {
                        if (existLabel.text == in_text)
                        {
                            return existLabel;
                        }
                    }
                }
            }

            // The window is reused only if its background receiver exists and has not faded out;
            // otherwise window stays null, a new window is created and replaces
            // activeGainItemWindow.
            TweenColorOutReceiver tweenReceiver = activeGainItemWindow.bgReceiver;
            if (tweenReceiver != null)
            {
                if (!tweenReceiver.IsOut())
                {
                    window = activeGainItemWindow;
                    tweenReceiver.RestartStillTime();
                }
            }
        }

        if (window == null)
        {
            GameObject windowPrefab = Resources.Load("Prefabs/UI/General/GainItemWindow") as GameObject; //NGUIToolしか使わないのでResource直使い
            GameObject parent = GameSystemBase.AnchorCenter.gameObject;
            GameObject windowObj = NGUITools.AddChild(parent, windowPrefab);

            window = windowObj.GetComponent<GainItemWindow>();
            activeGainItemWindow = window;
            // Expects a child named "GainItemBg" carrying a TweenColorOutReceiver.
            window.bgReceiver = window.transform.Find("GainItemBg").gameObject.GetComponent<TweenColorOutReceiver>();

            Vector3 scale = window.bgReceiver.transform.localScale;
            window.windowHeight = scale.y;
            window.transform.localPosition = windowPrefab.transform.localPosition;
        }

        GameObject labelPrefab = Resources.Load("Prefabs/UI/General/GainItemLabel") as GameObject;
        GameObject info = NGUITools.AddChild(window.gameObject, labelPrefab);

        info.transform.localScale = labelPrefab.transform.localScale;
        Vector3 localPosition = labelPrefab.transform.localPosition;
        // Overwritten on each label from the same prefab, so the value stays the same.
        window.labelLocalPositionY = localPosition.y;
        info.transform.localPosition = localPosition;

        UILabel label = info.GetComponent<UILabel>();
        label.text = in_text;

        // For any color other than white, the fade-in tween runs from that color at alpha 0 to the
        // full color, so the fade does not fall back to the prefab color.
        if (labelColor != Color.white) //指定した色を変更して表示したいときは色を変更してラベルを生成
        {
            label.color = labelColor;
            TweenColor tweenColor = label.GetComponent<TweenColor>();
            tweenColor.from = new Color(labelColor.r, labelColor.g, labelColor.b, 0.0f);
            tweenColor.to = labelColor;
        }

        // Appended last, so FixedUpdate places it below the earlier labels.
        window.nameLabelList.Add(label);

        return label;
    }
    /// <summary>
    /// A stillTime of -1 marks "keep showing"; it is set on both the label and the background, and
    /// StartFadeOut recomputes the background from all labels.
    /// </summary>
    public static void SetPersistentDisplay(UILabel label)
    {
        if (activeGainItemWindow == null)
        {
            return;
        }
        TweenColorOutReceiver labelReceiver = label.GetComponent<TweenColorOutReceiver>();
        if (labelReceiver != null)
        {
            labelReceiver.stillTime = -1f;
        }
        activeGainItemWindow.bgReceiver.stillTime = -1f;
    }

    /// <summary>
    /// 通知欄フェードアウト
    /// ただし、複数のラベルが存在する場合、通知欄(親)のフェードアウトよりラベル(子)のフェードアウトが優先
    /// </summary>
    /// <param name="label">対象ラベル</param>
    public static void StartFadeOut(UILabel label)
    {
        if (activeGainItemWindow == null)
        {
            return;
        }

        // A label without a receiver leaves the background unchanged.
        TweenColorOutReceiver tweenReceiver = label.GetComponent<TweenColorOutReceiver>();
        if (tweenReceiver == null)
        {
            return;
        }
        tweenReceiver.stillTime = 0f;

        // The background takes the longest label hold time and the latest start time, while any
        // label with a negative hold keeps it at -1. For example, labels holding 2 and 3 seconds
        // from times 10 and 12 give the background 3 and 12.
        float stillTime = -1f;
        float stillStartTime = activeGainItemWindow.bgReceiver.stillStartTime;

        foreach (UILabel item in activeGainItemWindow.nameLabelList)
        {
            if (item == null)
            {
                continue;
            }

            TweenColorOutReceiver tweenColorOutReceiver = item.GetComponent<TweenColorOutReceiver>();
            if (tweenColorOutReceiver == null)
            {
                continue;
            }

            //表示し続けるラベルがある場合、通知欄自体もフェードアウトしない
            if (tweenColorOutReceiver.stillTime < 0f)
            {
                stillTime = -1f;
                break;
            }

            //各ラベルの中で最も遅いフェードアウト時間を通知欄自体に設定する
            if (stillTime < tweenColorOutReceiver.stillTime)
            {
                stillTime = tweenColorOutReceiver.stillTime;
            }
            if (stillStartTime < tweenColorOutReceiver.stillStartTime)
            {
                stillStartTime = tweenColorOutReceiver.stillStartTime;
            }
        }

        activeGainItemWindow.bgReceiver.stillTime = stillTime;
        activeGainItemWindow.bgReceiver.stillStartTime = stillStartTime;
    }
    //
    // Other Methods
    //
    private void FixedUpdate()
    {
        if (nameLabelList != null)
        {
            float labelHeight = 0;

            if (nameLabelList.Count <= 0)
            {
                return;
            }

            //全ラベルの合計行数を取得
            int iLineVal = GetLabelLineNum();
            // Three one-line labels give iLineVal 3, so line starts at 2 and the labels land at
            // 2h, h and 0 above labelLocalPositionY.
            int line = iLineVal - 1; //+は１行目の0.0位置を表示しないようにしたため。行数を-１

            foreach (UILabel uILabel in nameLabelList)
            {
                if (uILabel != null) //ラベルが未生成の場合の処理用
                {
                    Vector3 scale = uILabel.transform.localScale;
                    // After the loop this holds the last non-null label's height, which the
                    // background sizing uses.
                    labelHeight = scale.y; //1行分のラベルの縦幅を求めている

                    Vector3 localPosition = uILabel.transform.localPosition;
                    localPosition.y = line * labelHeight + labelLocalPositionY;

                    uILabel.transform.localPosition = localPosition;

                    // relativeSize.y is treated as the label's line count; line then drops by that
                    // count, so a two-line label pushes the next label two lines lower.
                    Vector2 localSize = uILabel.relativeSize;

                    //実際のラベルの幅は"1"から始まる
                    float iRow = localSize.y;

                    //labelの行数(多重ラベルの場合は+1になるかも)
                    line -= 1 + ((int)iRow - 1);
                }
            }

            if (activeGainItemWindow != null)
            {
                if (iLineVal >= 1)
                {
                    // For example, windowHeight 40, three lines and labelHeight 20 give 80.
                    float backgroundHeight = windowHeight + (iLineVal - 1) * labelHeight;

                    GameObject bg = activeGainItemWindow.bgReceiver.gameObject;
                    Vector3 tgtScale = bg.transform.localScale;

                    // スムーズに合わせる.
                    if (Mathf.Abs(backgroundHeight - tgtScale.y) <= 1)
                    {
                        tgtScale.y = backgroundHeight;// 1以下なら補間しない (丸め誤差対策）
                    }
                    else
                    {
                        // Each step closes one third of the gap: from 50 toward 80 the scale goes
                        // to 60, then about 66.7, and it snaps once it is within 1.
                        tgtScale.y = backgroundHeight - ((backgroundHeight - tgtScale.y) * 2f / 3f);// 指定サイズに到達するまで2/3に
                    }

                    bg.transform.localScale = tgtScale;
                }
            }
        }
    }
    private int GetLabelLineNum()
    {
        //全てのラベルを走査し、名前ラベルの合計行数を求める
        int max = 0;
        foreach (UILabel uILabel in nameLabelList)
        {
            if (uILabel != null)
            {
                Vector2 localSize = uILabel.relativeSize;

                //実際のラベルの幅は"1"から始まる
                float iRow = localSize.y;
                // The same line count as FixedUpdate, with relativeSize.y truncated to an int and
                // summed over the non-null labels.
                max += 1 + ((int)iRow - 1);
            }
        }

        return max;
    }
}

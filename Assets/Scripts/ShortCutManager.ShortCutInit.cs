/*
 * Restores a character's shortcut bar after login as a coroutine, and each return path ends by
 * invoking the dst callback. It first asks the server for the inventory. It then takes one of
 * three routes: build a new empty bar with bag defaults when no Shortcut object exists yet, apply
 * a saved fixed layout, or rebuild every slot from per-character PlayerPrefs keys. When every slot
 * comes back empty the bag defaults are applied. Otherwise, on a first run, a yes/no prompt offers
 * the default layout instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ShortCutManager : MonoBehaviour {

    // 外部が参照する
    public IEnumerator ShortCutInit(int in_charaNo, Action dst) {
        // The previous number is kept so the mode reset and the emotion icon swap below run only
        // when a different character logs in than last time.
        int prevCharaNo = loginCharaNo;
        loginCharaNo = in_charaNo;

        m_IsCreateProcessing = false;
        // True when the current channel field number has an entry in recoveryInvalidFieldData.
        isRecoveryInvalidField = (GlobalResources.GLOBAL_RESOURCES.recoveryInvalidFieldData.find(NetManager.inst.channelFieldNo) != null);

        if (prevCharaNo != in_charaNo) {
            // 下ショートカットのみ表示
            Mode = ShortcutMode.Normal;
            if (CommonApi.LoadEmotionShortcutIconEnable()) {
                MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.EmotionShortCutOn);
                MenuIconExec.AddIcon(MenuIconDatas.IconKind.EmotionShortCutOff);
            }
        }

        // Every button is reset with Init before the slots are refilled, so stale contents from
        // the last character are not shown.
        if (shortCutButtons != null) {
            for (int i = 0; i < shortCutButtons.Length; i++) {
                shortCutButtons[i].Init();
            }
        }

        // ゲームが持っている所持品を取得
        InventoryListResponsePacket inventoryListResPacket = null;
        // The packet stays null unless the callback assigns it. Every later use checks for null,
        // so items and defaults are skipped instead of failing.
        yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>(item => inventoryListResPacket = item, new InventoryListRequestPacket());

        // With no Shortcut object yet, every slot is reset and filled from the bag defaults, and
        // saved PlayerPrefs slots are never read.
        if (myCharaShortcut == null) {
            // 空のショートカットを作る
            myCharaShortcut = new Shortcut();
            for (int i = 0; i < SHORTCUT_MAX_COUNT; i++) {
                ShortcutReset(i);
            }
            if (inventoryListResPacket != null) {
                SetDefaultShortcutData(inventoryListResPacket.inBag);
            }
            ShortCutButtonUpdate();
            dst();
            yield break;
        }

        // 固定データの設定が保存されていたらその通りにする。
        var isFixed = false;
        if (inventoryListResPacket != null) {
            // A true result means a saved fixed layout was applied. The per-slot restore below is
            // then skipped after the skill learning check.
            isFixed = SetFixedShortcutData(inventoryListResPacket.inBag);
            if (isFixed) {
                yield return ShortcutSkillLearningCheck();
                dst();
                yield break;
            }
        }

        // Counts slots that end up empty. If the count reaches SHORTCUT_MAX_COUNT, the defaults
        // are applied below.
        var emptyCount = 0;
        // A missing key reads as 0, so this is true until the prompt below stores 1.
        var isFirst = (PlayerPrefs.GetInt("OPTION_FIRST_SHORTCUT") <= 0);
        var skillInstances = new List<SkillInstance>();

        // キャラ保存から配置データを呼んで配置する
        for (int i = 0; i < SHORTCUT_MAX_COUNT; i++) {
            // Keys join the character number, a name and the slot index. For example, character 3,
            // slot 5 reads "3_SHORTCUT_kind5" and "3_SHORTCUT_id5".
            var kind = (ShortcutKind)PlayerPrefs.GetInt(in_charaNo + "_SHORTCUT_kind" + i);
            var strNo = PlayerPrefs.GetString(in_charaNo + "_SHORTCUT_id" + i);

            switch (kind) {
                case ShortcutKind.Skill: {
                    int skillItemNo;
                    // An unparsable id becomes 0 and is looked up like any other number. A failed
                    // lookup clears the slot.
                    if (!int.TryParse(strNo, out skillItemNo)) {
                        skillItemNo = 0;
                    }
                    var skillEle = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillItemNo);
                    if (skillEle == null) {
                        ShortcutReset(i);
                        emptyCount++;
                        break;
                    }
                    // Slots holding the same skill item number share one SkillInstance from this
                    // list instead of each getting its own.
                    var skillInstance = skillInstances.Find(check => check.SkillItemNo == skillEle.skill_item_no);
                    if (skillInstance == null) {
                        skillInstance = new SkillInstance(skillEle);
                        skillInstances.Add(skillInstance);
                    }
                    var skillShortcut = new SkillShortcutData(skillInstance);
                    SkillInfoCreate(skillItemNo, ref skillShortcut);
                    myCharaShortcut.ShortcutSet(i, skillShortcut);
                    EffectManager.inst.LoadEffectsBySkillItem(skillEle);	//アイテム効果
                    break;
                }

                case ShortcutKind.Item: {
                    long itemNo;
                    // Unlike the other kinds, an unparsable item id stores a plain ShortcutData
                    // rather than calling ShortcutReset.
                    if (!long.TryParse(strNo, out itemNo)) {
                        emptyCount++;
                        myCharaShortcut.ShortcutSet(i, new ShortcutData());
                        break;
                    }
                    var itemShortcut = new ItemShortcutData(itemNo);
                    // The slot is cleared when the inventory is unavailable or the item number is
                    // zero or negative.
                    if (inventoryListResPacket == null || itemNo <= 0) {
                        ShortcutReset(i);
                        emptyCount++;
                        break;
                    }
                    // ショートカットにカウントやクールタイムなどを設定する
                    ItemInfoCreate(inventoryListResPacket, itemNo, ref itemShortcut);

                    var strSaveTicks = PlayerPrefs.GetString(in_charaNo.ToString() + "_ITEM_COOL_DATE_" + i, string.Empty);
                    long saveTicks = 0;
                    if (strSaveTicks != string.Empty && long.TryParse(strSaveTicks, out saveTicks)) {
                        var coolStart = PlayerPrefs.GetFloat(in_charaNo.ToString() + "_ITEM_COOL_START_" + i, 0f);
                        var coolEnd = PlayerPrefs.GetFloat(in_charaNo.ToString() + "_ITEM_COOL_END_" + i, 0f);
                        var saveTime = new DateTime(saveTicks);
                        // The cooldown end is the save time plus its length. For example, saved at
                        // 12:00:00 with start 100 and end 130 gives 12:00:30. The saved times are
                        // kept only if that moment is still ahead and the current Time.time lies
                        // between start and end.
                        var coolFinishTime = saveTime.AddSeconds(coolEnd - coolStart);
                        if (coolFinishTime > DateTime.Now && coolStart > 0f && coolEnd > 0f && Time.time >= coolStart && Time.time <= coolEnd) {
                            itemShortcut.coolStartTime = coolStart;
                            itemShortcut.coolEndTime = coolEnd;
                        }
                    }
                    myCharaShortcut.ShortcutSet(i, itemShortcut);
                    break;
                }

                case ShortcutKind.Emotion: {
                    int emotionNo;
                    if (!int.TryParse(strNo, out emotionNo)) {
                        emotionNo = 0;
                    }
                    var emotionEle = GlobalResources.GLOBAL_RESOURCES.emotionData.find(emotionNo, false);
                    if (emotionEle != null) {
                        var emotionShortcut = new EmotionShortcutData(emotionEle);
                        myCharaShortcut.ShortcutSet(i, emotionShortcut);
                    } else {
                        ShortcutReset(i);
                        emptyCount++;
                    }
                    break;
                }

                case ShortcutKind.Attack:
                case ShortcutKind.Jump:
                case ShortcutKind.Step:
                case ShortcutKind.SkillBoost: {
                    // Any saved special action marks the layout as already configured, which
                    // suppresses the first-run prompt.
                    isFirst = false;
                    int specialNo;
                    if (!int.TryParse(strNo, out specialNo)) {
                        specialNo = 0;
                    }
                    var itemEle = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(specialNo);
                    if (itemEle != null) {
                        var specialShortcut = new SpecialShortcutData(itemEle);
                        myCharaShortcut.ShortcutSet(i, specialShortcut);
                    } else {
                        ShortcutReset(i);
                        emptyCount++;
                    }
                    break;
                }

                default: {
                    emptyCount++;
                    myCharaShortcut.ShortcutSet(i, new ShortcutData());
                    break;
                }
            }
        }

        // エモーション状態読み込み
        myEmotionCharaShortcut.LoadData(in_charaNo);

        yield return ShortcutSkillLearningCheck();

        // When all slots are empty and the inventory is known, defaults are applied without
        // asking. The prompt is shown only otherwise.
        if (inventoryListResPacket != null && emptyCount == SHORTCUT_MAX_COUNT) {
            SetDefaultShortcutData(inventoryListResPacket.inBag);
        } else if (isFirst) {
            // ショートカットの確認画面を表示させる
            YesNoExec.Create(res => {
                // Answering yes clears every slot and reapplies the defaults. Either answer stores
                // OPTION_FIRST_SHORTCUT, so isFirst is false on later logins.
                if (res) {
                    for (int i = 0; i < SHORTCUT_MAX_COUNT; i++) {
                        ShortcutReset(i);
                    }
                    if (inventoryListResPacket != null) {
                        SetDefaultShortcutData(inventoryListResPacket.inBag);
                    }
                    ShortCutButtonUpdate();
                }
                // 起動は確認したので書き込む
                PlayerPrefs.SetInt("OPTION_FIRST_SHORTCUT", 1);
            }, StringTable.GetStringTable(StringTable.TableData.SHORTCUT_DEFAULT_CONFIRM_TITLE), StringTable.GetStringTable(StringTable.TableData.SHORTCUT_DEFAULT_CONFIRM_MESSAGE)).SetPivot(UIWidget.Pivot.Left);
        }

        // 表示の更新
        ShortCutButtonUpdate();
        // The prompt answer arrives later, so the button update and dst here run before the user
        // replies. That is why the yes branch refreshes the buttons itself.
        dst();
    }
}

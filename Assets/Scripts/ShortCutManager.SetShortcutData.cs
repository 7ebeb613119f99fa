/*
 * Builds the character's shortcut slots from server or default shortcut elements, resolving each
 * entry against global master data (skills, emotions, special attacks) or against the inventory
 * bag (items). SetShortcutDataWithoutSave writes resolved data straight into myCharaShortcut and
 * then refreshes the buttons. SetShortcutData instead clears and stores every slot through
 * ShortcutSave, and falls back to a fixed layout when no elements arrive. SetDefaultShortcutData
 * feeds one default element list to both the main and the emotion shortcut sets, then starts a
 * coroutine. Within a single call, skill slots share one SkillInstance per skill element, and
 * special-attack elements are looked up once and reused through ref locals.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ShortCutManager : MonoBehaviour
{
    /// <summary>
    /// Fills slots in memory with ShortcutSet only, with no ShortcutSave, and refreshes buttons at
    /// the end. elements must be non-null because its Length is read directly. Entries that cannot
    /// be resolved leave their slot in the cleared state.
    /// </summary>
    public void SetShortcutDataWithoutSave(FixedShortcutElement[] elements,
        InventoryListResponsePacket.Bag[] _bag)
    {
        // These start null and are filled by the first SetSpecialShortcutData call of their kind.
        // Later slots of the same kind reuse that element instead of querying master data again.
        SkillItemElement attack = null;
        SkillItemElement jump = null;
        SkillItemElement step = null;

        // Holds one SkillInstance per distinct skill element. Two slots with the same skill id get
        // separate SkillShortcutData objects wrapping the same instance.
        List<SkillInstance> skill = new List<SkillInstance>();
        // The same empty ShortcutData instance is passed to every slot during clearing.
        ShortcutData data = new ShortcutData();
        int validCount = 0;

        // Clears slots 0 to SHORTCUT_MAX_COUNT-1 first, so any slot not named in elements ends up
        // empty rather than keeping earlier data.
        for (; validCount < SHORTCUT_MAX_COUNT; validCount++)
            myCharaShortcut.ShortcutSet(validCount, data);
        
        for (int i = 0; i < elements.Length; i++)
        {
            // The cap applies to the position in the array, not to elements[i].index, and that
            // target index is not range-checked here.
            if (i >= SHORTCUT_MAX_COUNT)
                break;
            
            // The raw kind is cast to the enum. A value no case matches falls through the switch,
            // and its slot stays cleared.
            var kind = (ShortcutKind) elements[i].kind;
            switch (kind)
            {
                case ShortcutKind.Skill:
                    //スキル取得
                    var mySkillShortcutElement = new
                    {
                        skillEle = GlobalResources.GLOBAL_RESOURCES
                            .skillItemData.GetData(elements[i].id),
                    };
                    // continue inside the switch moves on to the next element of the for loop,
                    // leaving this slot empty.
                    if (mySkillShortcutElement.skillEle == null)
                        continue;
                    // Find compares by reference, so an earlier slot with the same master skill
                    // element supplies its instance.
                    var skillInstance = skill.Find(x => x.skillitem == mySkillShortcutElement.skillEle);
                    if (skillInstance == null)
                    {
                        skillInstance = new SkillInstance(mySkillShortcutElement.skillEle);
                        skill.Add(skillInstance);
                    }
                    var mySkillShortcutData = new SkillShortcutData(skillInstance);
                    // The data is passed by ref, so what gets stored is whatever SkillInfoCreate
                    // leaves in the variable.
                    SkillInfoCreate(mySkillShortcutElement.skillEle.skill_item_no, ref mySkillShortcutData);
                    myCharaShortcut.ShortcutSet(elements[i].index, mySkillShortcutData);
                    break;
                case ShortcutKind.Item:
                    //アイテム取得

                    if (_bag == null)
                        continue;
                    
                    // The element id is matched against the bag's itemNo. The first matching bag
                    // entry decides the item.
                    var itemShortcutData = SetItemShortcutData(_bag, elements[i].id);
                    //情報が取れなかったらスルー
                    if (itemShortcutData == null)
                        continue;
                    myCharaShortcut.ShortcutSet(elements[i].index, itemShortcutData);
                    break;
                case ShortcutKind.Emotion:
                    //感情表現取得
                    var myEmotionShortcutElement =
                        GlobalResources.GLOBAL_RESOURCES.emotionData.GetEmotionElem(elements[i].id);
                    if (myEmotionShortcutElement == null)
                        continue;
                    var emotionShortcutData = new EmotionShortcutData(myEmotionShortcutElement);
                    myCharaShortcut.ShortcutSet(elements[i].index, emotionShortcutData);
                    break;
                case ShortcutKind.Attack:
                    //特殊技取得
                    var specialAttackShortcutData = SetSpecialShortcutData(SkillItemElement.SkillTrigger.AtkCombo3, ref attack);
                    myCharaShortcut.ShortcutSet(elements[i].index, specialAttackShortcutData);
                    break;
                case ShortcutKind.Jump:
                    //ジャンプ攻撃取得
                    var specialJumpShortcutData = SetSpecialShortcutData(SkillItemElement.SkillTrigger.JumpAtk, ref jump);
                    myCharaShortcut.ShortcutSet(elements[i].index, specialJumpShortcutData);
                    break;
                case ShortcutKind.Step:
                    // Step slots resolve to the special skill with the HikoukiWait trigger.
                    var specialStepShortcutData = SetSpecialShortcutData(SkillItemElement.SkillTrigger.HikoukiWait, ref step);
                    myCharaShortcut.ShortcutSet(elements[i].index, specialStepShortcutData);
                    break;
            }
        }

        // Buttons are refreshed once, after every slot has been written.
        ShortCutButtonUpdate();
    }

    /// <summary>
    /// Persistent counterpart of SetShortcutDataWithoutSave, taking the bag first and elements
    /// through IShortcutElement. Each resolved slot is stored with ShortcutSave together with its
    /// kind and an id string. It does not call ShortCutButtonUpdate itself.
    /// </summary>
    public void SetShortcutData(InventoryListResponsePacket.Bag[] _bag, IShortcutElement[] elements)
    {
        SkillItemElement attack = null;
        SkillItemElement jump = null;
        SkillItemElement step = null;
        
        List<SkillInstance> skill = new List<SkillInstance>();
        
        ShortcutData data = new ShortcutData();
        // The clearing loop saves each slot as ShortcutKind.Non with an empty id under
        // m_loginCharaNo.
        int validCount = 0;

        //空にしとくと表示が残ってるので初期化
        for (; validCount < SHORTCUT_MAX_COUNT; validCount++)
            ShortcutSave(data, ShortcutKind.Non, validCount, string.Empty, m_loginCharaNo);

        // Clearing has already run, so a null or empty array leaves the old-setting layout in
        // place. For example, an empty array ends with slot 0 holding an emotion and slots 3, 4
        // and 5 holding attack, jump and step.
        if (elements == null || elements.Length <= 0)
        {
            SetDefaultShortcutData_OldSetting();
            return;
        }

        for (int i = 0; i < elements.Length; i++)
        {
            if (i >= SHORTCUT_MAX_COUNT)
                break;
            
            // Kind, id and index come through the interface getters. The index is cast to int for
            // ShortcutSave.
            var kind = (ShortcutKind) elements[i].GetShortcutKind;
            switch (kind)
            {
                case ShortcutKind.Skill:
                    //スキル取得
                    var mySkillShortcutElement = new
                    {
                        skillEle = GlobalResources.GLOBAL_RESOURCES
                            .skillItemData.GetData(elements[i].Get2Id),
                    };
                    if (mySkillShortcutElement.skillEle == null)
                        continue;
                    var skillInstance = skill.Find(x => x.skillitem == mySkillShortcutElement.skillEle);
                    if (skillInstance == null)
                    {
                        skillInstance = new SkillInstance(mySkillShortcutElement.skillEle);
                        skill.Add(skillInstance);
                    }
                    var mySkillShortcutData = new SkillShortcutData(skillInstance);
                    SkillInfoCreate(mySkillShortcutElement.skillEle.skill_item_no, ref mySkillShortcutData);
                    // Skill slots are stored under the skill's skill_item_no as the id string.
                    ShortcutSave(mySkillShortcutData, ShortcutKind.Skill, (int)elements[i].GetIndex, 
                        mySkillShortcutElement.skillEle.skill_item_no.ToString());
                    break;
                case ShortcutKind.Item:
                    //アイテム取得

                    if (_bag == null)
                        continue;
                    
                    var itemShortcutData = SetItemShortcutData(_bag, elements[i].Get2Id);
                    //情報が取れなかったらスルー
                    if (itemShortcutData == null)
                        continue;
                    // Item slots are stored under the bag entry's unique id, not the item number,
                    // so the saved id points at one specific bag entry.
                    ShortcutSave(itemShortcutData, ShortcutKind.Item, (int)elements[i].GetIndex, 
                        itemShortcutData.itemUniqueID.ToString());
                    
                    break;
                case ShortcutKind.Emotion:
                    //感情表現取得
                    var myEmotionShortcutElement =
                        GlobalResources.GLOBAL_RESOURCES.emotionData.GetEmotionElem(elements[i].Get2Id);
                    if (myEmotionShortcutElement == null)
                        continue;
                    var emotionShortcutData = new EmotionShortcutData(myEmotionShortcutElement);
                    ShortcutSave(emotionShortcutData, ShortcutKind.Emotion, (int)elements[i].GetIndex, 
                        myEmotionShortcutElement.emotion_no.ToString());
                    break;
                case ShortcutKind.Attack:
                    //特殊技取得
                    var specialAttackShortcutData = SetSpecialShortcutData(SkillItemElement.SkillTrigger.AtkCombo3, ref attack);
                    // Special slots store the kind carried by the data object and the special
                    // element's skill_item_no, rather than the id given in the element.
                    ShortcutSave(specialAttackShortcutData, specialAttackShortcutData.kind, (int)elements[i].GetIndex, 
                        specialAttackShortcutData.ele.skill_item_no.ToString());
                    break;
                case ShortcutKind.Jump:
                    //ジャンプ攻撃取得
                    var specialJumpShortcutData = SetSpecialShortcutData(SkillItemElement.SkillTrigger.JumpAtk, ref jump);
                    ShortcutSave(specialJumpShortcutData, specialJumpShortcutData.kind, (int)elements[i].GetIndex, 
                        specialJumpShortcutData.ele.skill_item_no.ToString());
                    break;
                case ShortcutKind.Step:
                    var specialStepShortcutData = SetSpecialShortcutData(SkillItemElement.SkillTrigger.HikoukiWait, ref step);
                    ShortcutSave(specialStepShortcutData, specialStepShortcutData.kind, (int)elements[i].GetIndex, 
                        specialStepShortcutData.ele.skill_item_no.ToString());
                    break;
            }
        }
    }

    /// <summary>
    /// Updates only the listed emotion slots: each listed index is reset and then saved if its
    /// emotion exists, and unlisted slots are untouched. A null array resets every slot, while an
    /// empty array changes nothing.
    /// </summary>
    public void SetEmotionShortcutData(IEmotionShortcutElement[] elements)
    {
        if (elements == null)
        {
            SetDefaultEmotionShortcutData_OldSetting();
            return;
        }
        
        for (int i = 0; i < elements.Length; i++)
        {
            if (i >= SHORTCUT_MAX_COUNT) break;
            // The reset happens before the lookup, so an unknown emotion id leaves the slot empty
            // instead of stale.
            myEmotionCharaShortcut.ShortcutReset((int)elements[i].GetIndex, m_loginCharaNo);

            //感情表現
            var myEmotionShortcutElement =
                GlobalResources.GLOBAL_RESOURCES.emotionData.GetEmotionElem(elements[i].Get2Id);
            if (myEmotionShortcutElement == null)
                continue;
            var emotionShortcutData = new EmotionShortcutData(myEmotionShortcutElement);
            myEmotionCharaShortcut.ShortcutSave(emotionShortcutData, ShortcutKind.Emotion, 
                (int)elements[i].GetIndex, myEmotionShortcutElement.emotion_no.ToString(), m_loginCharaNo); //保存
        }
    }

    //全スキル取得前に上書きされないよう登録、ログイン時に記録を使用する
    private void SetDefaultShortcutData_OldSetting()
    {
        // Fixed layout: the emotion with number 1 goes into slot 0, then attack, jump and step
        // fill slots 3, 4 and 5 and repeat every 6 slots. For attack that gives 3+6k for k=0..4,
        // which is slots 3, 9, 15, 21 and 27.
        SkillItemElement attack = null; //通常攻撃
        SpecialShortcutData specialAttackShortcutData = null;
        SkillItemElement jump;          //ジャンプ攻撃
        SpecialShortcutData specialJumpShortcutData = null;
        SkillItemElement step = null;   //滑空
        //スタンプ
        EmotionElement stampEmotionShortcutElement = GlobalResources.GLOBAL_RESOURCES.emotionData.GetEmotionElem(1);
        EmotionShortcutData emotionShortcutData = new EmotionShortcutData(stampEmotionShortcutElement);
        ShortcutSave(emotionShortcutData, ShortcutKind.Emotion, 0, stampEmotionShortcutElement.emotion_no.ToString());
            
        //攻撃
        attack = GlobalResources.GLOBAL_RESOURCES.skillItemData.GetSpecialSkillItem(SkillItemElement.SkillTrigger.AtkCombo3);
        // A single SpecialShortcutData object is saved into all five attack slots. Jump and step
        // below do the same.
        specialAttackShortcutData = new SpecialShortcutData(attack);
        ShortcutSave(specialAttackShortcutData, ShortcutKind.Attack, 3, attack.skill_item_no.ToString());
        ShortcutSave(specialAttackShortcutData, ShortcutKind.Attack, 9, attack.skill_item_no.ToString());
        ShortcutSave(specialAttackShortcutData, ShortcutKind.Attack, 15, attack.skill_item_no.ToString());
        ShortcutSave(specialAttackShortcutData, ShortcutKind.Attack, 21, attack.skill_item_no.ToString());
        ShortcutSave(specialAttackShortcutData, ShortcutKind.Attack, 27, attack.skill_item_no.ToString());
            
        //ジャンプ
        jump = GlobalResources.GLOBAL_RESOURCES.skillItemData.GetSpecialSkillItem(SkillItemElement.SkillTrigger.JumpAtk);
        specialJumpShortcutData = new SpecialShortcutData(jump);
        ShortcutSave(specialJumpShortcutData, ShortcutKind.Jump, 4, jump.skill_item_no.ToString());
        ShortcutSave(specialJumpShortcutData, ShortcutKind.Jump, 10, jump.skill_item_no.ToString());
        ShortcutSave(specialJumpShortcutData, ShortcutKind.Jump, 16, jump.skill_item_no.ToString());
        ShortcutSave(specialJumpShortcutData, ShortcutKind.Jump, 22, jump.skill_item_no.ToString());
        ShortcutSave(specialJumpShortcutData, ShortcutKind.Jump, 28, jump.skill_item_no.ToString());
            
        //滑空
        step = GlobalResources.GLOBAL_RESOURCES.skillItemData.GetSpecialSkillItem(SkillItemElement.SkillTrigger.HikoukiWait);
        var specialStepShortCutData = new SpecialShortcutData(step);
        ShortcutSave(specialStepShortCutData, ShortcutKind.Step, 5, step.skill_item_no.ToString());
        ShortcutSave(specialStepShortCutData, ShortcutKind.Step, 11, step.skill_item_no.ToString());
        ShortcutSave(specialStepShortCutData, ShortcutKind.Step, 17, step.skill_item_no.ToString());
        ShortcutSave(specialStepShortCutData, ShortcutKind.Step, 23, step.skill_item_no.ToString());
        ShortcutSave(specialStepShortCutData, ShortcutKind.Step, 29, step.skill_item_no.ToString());
    }

    /// <summary>
    /// Resets every emotion slot for the login character, leaving the emotion shortcuts empty.
    /// </summary>
    private void SetDefaultEmotionShortcutData_OldSetting()
    {
        for (var i = 0; i < SHORTCUT_MAX_COUNT; i++)
        {
            myEmotionCharaShortcut.ShortcutReset(i, m_loginCharaNo);
        }
    }

    //ショートカット(デフォルト)登録
    public void SetDefaultShortcutData(InventoryListResponsePacket.Bag[] _bag)
    {
        // The same element array is passed as both IShortcutElement[] and
        // IEmotionShortcutElement[], so its element type serves both methods. The main slots are
        // written first, then the emotion slots, then the coroutine starts.
        var defaultShortcutDatas = GlobalResources.GLOBAL_RESOURCES.defaultShortcutData.elements;
        
        SetShortcutData(_bag,defaultShortcutDatas);
        SetEmotionShortcutData(defaultShortcutDatas);

        //習得済みのスキルでデフォルトスキルリストにも登録されているものを登録、ログイン時にIsLearnedを使わずとも記録を使えば十分
        StartCoroutine(ShortcutSkillLearningCheck());
    }

    //アイテムショートカットデータ作成
    private ItemShortcutData SetItemShortcutData(InventoryListResponsePacket.Bag[] _bag, int _itemNo)
    {
        // Scans the bag linearly for the first entry whose itemNo equals _itemNo. It returns data
        // keyed by that entry's unique number, with name and icon taken from master item data, or
        // null when nothing matches. Callers check _bag for null before calling.
        var itemInfo = new ItemInfo();
        ItemElement itemEle = null;
        ItemShortcutData itemShortcutData = null;

        for (int i = 0; i < _bag.Length; i++)
        {
            if (_bag[i].itemNo != _itemNo)
                continue;
            
            itemShortcutData = new ItemShortcutData(_bag[i].itemUniqueNo);
            
            //IDからアイテム情報を取得
            itemInfo = new ItemInfo(_bag[i].itemUniqueNo, _bag[i].itemNo, _bag[i].itemCount);
            itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.GetItem(itemInfo.m_itemNo);
            //それぞれアイテム情報にぶち込む
            itemInfo.m_itemName = itemEle.jpName;
            itemInfo.m_itemTexture = itemEle.iconPath;

            itemShortcutData.itemInfo = itemInfo;
            return itemShortcutData;
        }

        return null;
    }

    //特殊技
    private SpecialShortcutData SetSpecialShortcutData(SkillItemElement.SkillTrigger _trigger, ref SkillItemElement _ele)
    {
        // A lookup happens only when _ele is null, and the result is written back through ref so
        // the caller's local caches it. A new SpecialShortcutData is still created on every call.
        SpecialShortcutData data = null;
        //指定された特殊技がnullの時、マスターから取得
        if (_ele == null)
        {
            _ele = GlobalResources.GLOBAL_RESOURCES.skillItemData.GetSpecialSkillItem(_trigger);
        }
        
        data = new SpecialShortcutData(_ele);
        
        return data;
    }
    
        //アイテム情報の登録↓
    //スキルアイコンのショートカットセットのとき
    public void ItemInfoCreate(InventoryListResponsePacket in_resPacket, long in_itemUniqueID, ref ItemShortcutData itemShortcutData)
    {
        // Searches only the first inBagItemCount entries of inBag for the unique id. On a match it
        // fills itemShortcutData.itemInfo. If there is no match, or the master item is missing, it
        // returns and leaves the passed data unchanged.
        ItemInfo itemInfo = new ItemInfo();
        ItemElement itemEle = null;

        //持ち物から取得して、見つからなかったら終了する
        for (int i = 0; i < in_resPacket.inBagItemCount ; i++)
        {
            if (in_resPacket.inBag[i].itemUniqueNo == in_itemUniqueID)
            {
                //IDからアイテム情報を取得
                itemInfo = new ItemInfo(in_resPacket.inBag[i].itemUniqueNo,
                    in_resPacket.inBag[i].itemNo, in_resPacket.inBag[i].itemCount);
                itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.GetItem(itemInfo.m_itemNo);
                //なかったら飛ばす
                if (itemEle == null)
                    return;
                //それぞれアイテム情報にぶち込む
                itemInfo.m_itemName = itemEle.jpName;
                itemInfo.m_itemTexture = itemEle.iconPath;

                //住所登録
                itemShortcutData.itemInfo = itemInfo;
                return;
            }
            else
                continue;
        }
    }

    //スキルアイコンのショートカットセットをしないとき
    //(受け取ったショートカット情報のリセット時等、
    /// <summary>
    /// ショートカットのアイテム情報をユニークナンバーから取得してリセット
    /// </summary>
    /// <param name="in_resPacket">取得に使用する持ち物からのレスポンス</param>
    /// <param name="in_itemUniqueID">アイテムの持ち物から貰ったユニークID</param>
    /// <param name="in_shortcutIndex">指定されたショートカットボタンの番号</param>
    public void ItemInfoCreate(InventoryListResponsePacket in_resPacket, long in_itemUniqueID, int in_shortcutIndex)
    {
        // Builds a new ItemShortcutData for the unique id and saves it into in_shortcutIndex only
        // when the bag holds that id. With no match, nothing is saved and the slot keeps its
        // previous content.
        ItemInfo itemInfo = new ItemInfo();
        ItemElement itemEle = null;
        ItemShortcutData itemShortcutData = new ItemShortcutData(in_itemUniqueID);

        //持ち物から取得して、見つからなかったら終了する
        for (int i = 0; i < in_resPacket.inBagItemCount ; i++)
        {
            if (in_resPacket.inBag[i].itemUniqueNo == in_itemUniqueID)
            {
                //IDからアイテム情報を取得
                itemInfo = new ItemInfo(in_resPacket.inBag[i].itemUniqueNo,
                    in_resPacket.inBag[i].itemNo, in_resPacket.inBag[i].itemCount);
                itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.GetItem(itemInfo.m_itemNo);
                //それぞれアイテム情報にぶち込む
                itemInfo.m_itemName = itemEle.jpName;
                itemInfo.m_itemTexture = itemEle.iconPath;

                //住所登録
                itemShortcutData.itemInfo = itemInfo;

                // Saved with the unique id as the id string, the same format SetShortcutData uses
                // for item slots.
                ShortcutSave(itemShortcutData, ShortcutKind.Item, 
                    in_shortcutIndex, in_itemUniqueID.ToString());
                
                return;
            }
            else
                continue;
        }
    }
}

/*
 * Manages the shortcut bar: it holds each character's shortcut slots, persists them in PlayerPrefs
 * under keys built from the character number and slot index, and rebuilds them from the game data
 * tables when loading. Update does nothing until scene initialisation completes, then runs
 * SequentialAwake and LoadEquipShortCut once, and from then on handles pending item-use and create
 * requests each frame. Equipment-list polling runs only while logged in. The page count depends on
 * the current mode, and lowering it below the current index resets the index through
 * ShortCutChange. Skill cooldowns live in a shared list that is pruned lazily whenever it is
 * searched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

public partial class ShortCutManager : MonoBehaviour
{
    public static readonly int GM_JOB_ID;          //GMのジョブID
    public static readonly int POKET_ITEM_COUNT = 6;                    //アイテム保存数

    public static readonly float EQLIST_UPDATE_INTERVAL;						//IDLEのステータス要求最低時間（秒）

    //インスタンス
    public static ShortCutManager m_inst = null;
    /// <summary>
    /// Allocated with three elements in SequentialAwake, so Update reads it only after b_init is
    /// set; a nonzero first element makes Update call ItemUseCheck that frame.
    /// </summary>
    private byte[] ItemUseArray;
    /// <summary>
    /// One-based button index, with 0 meaning no request; a value of 3, for example, makes Update
    /// pass shortCutButtons[2] and then clear the reservation.
    /// </summary>
    private byte m_CreateExecReservation;

    /// <summary>
    /// Holds at most one unexpired entry per skill_no, because SkillCoolingAdd skips a skill that
    /// is still cooling; expired entries are removed only while the list is scanned.
    /// </summary>
    private List<SkillInstance> CoolingSkills;

    #region プロパティ //--------------------------------

    /// <summary>
    /// Set once in Awake from the constant table, or 30 if the row is missing; LoadShortCut and
    /// DeleteShortCutData loop over this many slots.
    /// </summary>
    public static int SHORTCUT_MAX_COUNT { get; private set; }

    //ショートカットの一定時間クール値
    private float m_ItemUsedCoolTime = 2f;
    private float m_PvItemUsedCoolTime = 10f;
    private float m_SiegeItemUsedCoolTime = 2f;
    private float m_ShortCutEquipCoolTime = 60f;

    //ショートカットバー情報
    private ShortcutMode m_mode;

    // ボタンの更新通知。ボタン情報が更新される度に、更新したボタンのインデックスと時刻とセットで呼ばれます。
    private OnUpdateShortCutEvent _onUpdateShortCut = new OnUpdateShortCutEvent();

    // ボタンの更新通知。ボタン情報が更新される度に、更新したボタンのインデックスと時刻とセットで呼ばれます。
    public OnUpdateShortCutEvent onUpdateShortCut { get { return _onUpdateShortCut; } }

    //レシピインベントリリスト
    private InventoryListResponsePacket.Bag[] m_ItemList = null;

    //装備品のリスト
    private EquipListResponsePacket m_EqListPacket = null;

    /// <summary>
    /// Update subtracts Time.deltaTime from this only while m_EqListUpdate is true, and starts the
    /// GetEquipList coroutine once it reaches zero or below.
    /// </summary>
    private float m_EqListUpdateInterval;
    private bool m_EqListUpdate;

    public ShortcutMode Mode
    {
        get
        {
            return m_mode;
        }
        set
        {
            // Assigning the current mode again does nothing, so the button refresh fires only on a
            // real change.
            if (m_mode != value)
            {
                m_mode = value;

                //ショートカットのボタン更新を通知
                ShortCutButtonUpdate();
            }
        }
    }

    public bool IsRecoveryInvalidField
    {
        get
        {
            return isRecoveryInvalidField;
        }
    }

    private bool isRecoveryInvalidField = false;

    private int m_NormalShortcutPageMax;
    private int m_EmoShortcutPageMax;   //感情ショートカットを使えるユーザの元で使う

    //【ref】m_mode == ShortcutMode.Normal
    public int NormalShortCutPageMax
    {
        set
        {
            m_NormalShortcutPageMax = value;

            // The index is reset only when the bar is showing normal pages; a new maximum for the
            // other mode is simply stored.
            if (m_mode == ShortcutMode.Normal && shortCutIndex >= value)
            {
                //ショートカットインデックスをリセット
                ShortCutChange(0);
            }
        }
    }

    //【ref】m_mode == ShortcutMode.Emotion
    public int EmoShortCutPageMax
    {
        set
        {
            m_EmoShortcutPageMax = value;

            if (m_mode == ShortcutMode.Emotion && shortCutIndex >= value)
            {
                //ショートカットインデックスをリセット
                ShortCutChange(0);
            }
        }
    }

    //現在のFieldで<ref>このフィールドで使える値</ref>
    public int ShortcutPageMax
    {
        get
        {
            // In Boarding mode the page count is the number of loaded weapon skills, or 0 before
            // they are loaded; any mode not listed falls back to the normal maximum.
            switch (m_mode)
            {
                case ShortcutMode.Normal:  return m_NormalShortcutPageMax;
                case ShortcutMode.Emotion: return m_EmoShortcutPageMax;
                case ShortcutMode.Boarding:
                    if (skillList == null) return 0;	//load前
                    return skillList.Count;
            }

            return m_NormalShortcutPageMax;
        }
        set
        {
            // Boarding mode stores nothing here, but the index check below still runs; for
            // example, in Normal mode with index 4, setting 3 stores 3 and calls
            // ShortCutChange(0).
            switch (m_mode)
            {
                case ShortcutMode.Emotion: m_EmoShortcutPageMax = value; break;
                case ShortcutMode.Normal: m_NormalShortcutPageMax = value; break;
            }

            //ショートカットインデックスをリセット
            if (shortCutIndex >= value)
            {
                ShortCutChange(0);
            }
        }
    }

    //ショートカットボタント
    [SerializeField]
    private ShortCutTouchButtonController[] shortCutButtons;
    public ShortCutTouchButtonController[] S_Buttons{get{return shortCutButtons;} set { shortCutButtons = value; }}

    //現在ロードされているスキルを保持
    private SealedSkillManager m_sealed_skill_manager = new SealedSkillManager();

    //搭乗時の武器スキル
    private List<WvWWeaponSkillTableElement> skillList;
    private Shortcut weaponSkill;

    //キャラショートカット情報
    private Shortcut m_CharaShortcut;
    public Shortcut myCharaShortcut
    {
        get { return m_CharaShortcut; }
        set { m_CharaShortcut = value; }
    }

    private EmotionShortcut m_emoCharaShortcut;
    public EmotionShortcut myEmotionCharaShortcut
    {
        get { return m_emoCharaShortcut; }
        set { m_emoCharaShortcut = value; }
    }

    private int m_loginCharaNo;	//自キャラNo
    public int loginCharaNo
    {
        get { return m_loginCharaNo; }
        // Setting the character number replaces both shortcut containers with new empty ones, so
        // it must happen before LoadShortCut or ShortcutSave; until it does, both of those return
        // without doing anything.
        set
        {
            m_loginCharaNo = value;

            //ログインキャラ情報が作られた
            m_CharaShortcut = new Shortcut();
            m_emoCharaShortcut = new EmotionShortcut();
        }
    }

    private int shortCutIndex = 0;

    //現在のショートカットインデックス
    public int ShortCutIndex
    {
        get { return shortCutIndex; }
        set { shortCutIndex = value; }
    }

    private bool isPvpWatching = false;
    public bool IsPvpWatching
    {
        get { return isPvpWatching; }
        set
        {
            // The flag is also copied to NetManager.inst.isDamageAnnul, so the two values change
            // together.
            isPvpWatching = value;
            NetManager.inst.isDamageAnnul = value;
        }
    }


    //アイテム作成処理中かどうか
    private bool m_IsCreateProcessing = false;

    public bool IsCreateProcessing
    {
        get
        {
            return m_IsCreateProcessing;
        }
    }

    private bool m_DebugSkillFlag = false;
    public bool DebugSkillFlag
    {
        get { return m_DebugSkillFlag; }
        set { m_DebugSkillFlag = value; }
    }

    private bool m_ShortcutItemUnavailable = false;
    public bool ShortcutItemUnavailable
    {
        get { return m_ShortcutItemUnavailable; }
        set { m_ShortcutItemUnavailable = value; }
    }

    //現在のフィールドが対人ルールかどうか
    private bool isPvRule
    {
        get
        {
            // True for seven field rules (GuildWar, PvPTeam, WvW, Siege, PvP, Colosseum and
            // WvWSiege) of the field on the current channel.
            FieldElement field = GlobalResources.GLOBAL_RESOURCES.fieldData.GetData(NetManager.inst.channelFieldNo);
            return field.field_rule == FieldVsRule.GuildWar
                || field.field_rule == FieldVsRule.PvPTeam
                || field.field_rule == FieldVsRule.WvW
                || field.field_rule == FieldVsRule.Siege
                || field.field_rule == FieldVsRule.PvP
                || field.field_rule == FieldVsRule.Colosseum
                || field.field_rule == FieldVsRule.WvWSiege;
        }
    }

    //フェードが待機状態かどうか
    public bool CheckCreateSkillBoostEffect
    {
        get { return FadeView.inst.GetState() == FadeView.FadeState.Ready; }
    }

    #endregion //--------------------------------

    /// <summary>
    /// Sequence側でシーンが切り替わり後に保存された値に初期化
    /// </summary>
    private void SequentialAwake()
    {
        // Called from Update once scene initialisation is complete rather than from Unity's Awake,
        // so the singleton reference and the per-scene buffers are set up only then.
        m_inst = this;

        //アイテム使用情報基本配列数値設定
        ItemUseArray = new byte[3];

        CoolingSkills = new List<SkillInstance>();

        //装備品交換最低間隔
        m_EqListUpdateInterval = 0.0f;
    }

    private void Awake()
    {
        //GM_CONSTから最大値を取得
        ConstElement elem = GlobalResources.GLOBAL_RESOURCES.constData.GetData(GameConstants.MAX_SHORTCUT);
        if (elem != null)
        {
            // The second value of the constant row is multiplied by the number of buttons; for
            // example, "5" with 6 buttons gives 30 slots.
            SHORTCUT_MAX_COUNT = int.Parse(elem.value[1]) * shortCutButtons.Length;
        }
        else
        {
            SHORTCUT_MAX_COUNT = 30;
        }
    }


    //初期化を行う
    private void Start()
    {
        // Each value is parsed with InvariantCulture so that a stored "2.5" reads as 2.5 whatever
        // the device locale is.
        ConstElement cel = GlobalResources.GLOBAL_RESOURCES.constData.GetData(GameConstants.ITEM_USED_COOL_TIME);
        if (cel != null)
            m_ItemUsedCoolTime = float.Parse(cel.value[0], CultureInfo.InvariantCulture);

        cel = GlobalResources.GLOBAL_RESOURCES.constData.GetData(GameConstants.PV_ITEM_USED_COOL_TIME);
        if (cel != null)
            m_PvItemUsedCoolTime = float.Parse(cel.value[0], CultureInfo.InvariantCulture);

        cel = GlobalResources.GLOBAL_RESOURCES.constData.GetData(GameConstants.SIEGE_ITEM_USED_COOL_TIME);
        if (cel != null)
            m_SiegeItemUsedCoolTime = float.Parse(cel.value[0], CultureInfo.InvariantCulture);

        cel = GlobalResources.GLOBAL_RESOURCES.constData.GetData(GameConstants.SHORTCUT_EQUIP_COOL_TIME);
        if (cel != null)
            m_ShortCutEquipCoolTime = float.Parse(cel.value[0], CultureInfo.InvariantCulture);


        //これはPlayerPrefsから。前回入力されているページ数を使用するので既存の使い方の通り
        m_NormalShortcutPageMax = CommonApi.LoadShortcutPage();
        m_EmoShortcutPageMax = CommonApi.LoadEmotionShortcutPage();
    }

    //定期的にアイテム使用状態を確認する。
    private bool b_init = false;
    private void Update()
    {
        // Until initialisation has run, every frame returns early; the first frame after scene
        // init completes only initialises and loads, and the regular checks begin on the next
        // frame.
        if (!b_init)
        {
            //初期化終了まではなにもしない
            if (!GameSystemBase.IsSceneInitState(GameSystemBase.sceneInitState.Complete))
            {
                return;
            }

            //シーン起動時
            SequentialAwake();

            b_init = true;
            LoadEquipShortCut();
            return;
        }

        //アイテム使用判定
        if (ItemUseArray[0] > 0)
        {
            ItemUseCheck();
        }

        //装備入れ替え反映
        if (m_CreateExecReservation > 0)
        {
            CreateMaterialCheckTask(shortCutButtons[m_CreateExecReservation - 1]);
            m_CreateExecReservation = 0;
        }

        // Item-use and create handling above run even when logged out; only the equipment-list
        // polling needs a login.
        if (!NetManager.inst.isLogin)
        {
            return;
        }

        //装備品情報要求更新監視
        if (m_EqListUpdate)
        {
            m_EqListUpdateInterval -= Time.deltaTime;
            if (m_EqListUpdateInterval <= 0.0f)
            {
                StartCoroutine(GetEquipList());
            }
        }
    }

    //スキルがクールタイム中かどうかを確認する
    public SkillInstance SkillCoolingCheck(SkillInstance in_skill)
    {
        // The search matches by skill_no; an expired match is removed and i is stepped back so the
        // element that shifts into its place is not skipped. A still-cooling match returns the
        // stored instance with its cool times, otherwise the argument comes back unchanged.
        for (int i = 0; i < CoolingSkills.Count; i++)
        {
            if (CoolingSkills[i].normalSkill.skill_no == in_skill.normalSkill.skill_no)
            {
                //クール時間の経過判定
                if (NetManager.GetTimeStamp() > CoolingSkills[i].CoolEndTime)
                {
                    CoolingSkills.Remove(CoolingSkills[i]);
                    i--;
                    continue;
                }

                return CoolingSkills[i];
            }
        }

        return in_skill;
    }

    //指定したスキルをクールタイム状態にする
    public void SkillCoolingAdd(SkillInstance in_skill)
    {
        // If an unexpired entry with the same skill_no exists, the call returns without adding, so
        // the running cooldown is kept rather than replaced by the new instance.
        for (int i = 0; i < CoolingSkills.Count; i++)
        {
            if (CoolingSkills[i].normalSkill.skill_no == in_skill.normalSkill.skill_no)
            {
                //クール時間の経過判定
                if (NetManager.GetTimeStamp() > CoolingSkills[i].CoolEndTime)
                {
                    CoolingSkills.RemoveAt(i);
                    i--;
                    continue;
                }

                return;
            }
        }

        CoolingSkills.Add(in_skill);
    }


    //ショートカットの指定の場所情報だけ初期状態に戻す
    public void ShortcutReset(int in_shortCutIndex)
    {
        // An empty ShortcutData is stored with kind Non and an empty id for the logged-in
        // character, so on the next load the slot matches no case and stays empty.
        ShortcutData cel = new ShortcutData();

        ShortcutSave<ShortcutData>(cel, ShortcutKind.Non, in_shortCutIndex, string.Empty, m_loginCharaNo);
    }

    //ショートカットへの登録
    public void ShortcutSave<T>(T data, ShortcutKind kind, int in_shortCutIndex, string value, float coolStartTime, float coolEndTime) where T : ShortcutData
    {
        // Each overload passes zero cool times unless they are given explicitly, and only the
        // charaNo overload can write under another character's keys.
        ShortcutSaveImpl(data, kind, in_shortCutIndex, value, m_loginCharaNo, coolStartTime, coolEndTime);
    }
    public void ShortcutSave<T>(T data, ShortcutKind kind, int in_shortCutIndex, string value) where T : ShortcutData
    {
        ShortcutSaveImpl(data, kind, in_shortCutIndex, value, m_loginCharaNo, 0, 0);
    }
    public void ShortcutSave<T>(T data, ShortcutKind kind, int in_shortCutIndex, string value, int charaNo) where T : ShortcutData
    {
        ShortcutSaveImpl(data, kind, in_shortCutIndex, value, charaNo, 0, 0);
    }

    //ショートカットへの登録
    private void ShortcutSaveImpl<T>(T data, ShortcutKind kind, int in_shortCutIndex, string value, int charaNo, float coolStartTime, float coolEndTime) where T : ShortcutData
    {
        // With no container yet, nothing is stored in memory or in PlayerPrefs.
        if (myCharaShortcut == null)
        {
            return;
        }

        //スキル情報登録
        myCharaShortcut.ShortcutSet(in_shortCutIndex, data);

        //現在選んだ項目の種類
        PlayerPrefs.SetInt(charaNo.ToString() + "_SHORTCUT_kind" + in_shortCutIndex, (int)kind);

        //選んだスキルのID
        PlayerPrefs.SetString(charaNo.ToString() + "_SHORTCUT_id" + in_shortCutIndex, value);

        if (kind == ShortcutKind.Item)
        {
            // Only item slots record the save moment, stored as DateTime.Now ticks in string form;
            // LoadShortCut reads it back as the item's start time.
            System.DateTime dateTime = DateTime.Now;
            var now = dateTime.Ticks;    //ショートカット情報の保存時間を保存
            PlayerPrefs.SetString(charaNo.ToString() + "_SHORTCUT_techStartTime" + in_shortCutIndex, now.ToString());
        }

        // Cool times are written only when both are positive; otherwise any values saved earlier
        // for the slot are left as they were.
        if (coolStartTime > 0 && coolEndTime > 0)
        {
            PlayerPrefs.SetFloat(charaNo.ToString() + "_SHORTCUT_coolStartTime" + in_shortCutIndex, coolStartTime);
            PlayerPrefs.SetFloat(charaNo.ToString() + "_SHORTCUT_coolEndTime" + in_shortCutIndex, coolEndTime);
        }
    }

    //ショートカットのデータロードを行う(必ず終了を待つ必要がある)
    public IEnumerator LoadShortCut(System.Action dst, int in_charaNo)
    {
        // If no container exists the coroutine ends at once and dst is never invoked, so callers
        // waiting on the callback must allow for that.
        if (myCharaShortcut == null)
            yield break;

        //装備入れ替え反映処理が終わらないロードをかけない
        while (CreateMaterialCheckTask_IsEqShortCutChangeProccessing() == true)
            yield return 0;

        // The sealed-skill data is set up again on every load before skill slots are resolved
        // through it.
        m_sealed_skill_manager.Setup();
        var sealed_skill_manager = m_sealed_skill_manager;

        for (int i = 0; i < SHORTCUT_MAX_COUNT; i++)
        {
            // A slot with no saved kind reads as Non, matches no case, and keeps whatever the
            // container already holds.
            ShortcutKind kind = (ShortcutKind)PlayerPrefs.GetInt(in_charaNo.ToString() + "_SHORTCUT_kind" + i, (int)ShortcutKind.Non);
            string myskillno = PlayerPrefs.GetString(in_charaNo.ToString() + "_SHORTCUT_id" + i, string.Empty);

            switch (kind)
            {
                //アイテム
                case ShortcutKind.Item:
                    {
                        System.DateTime dateDate = DateTime.Now;
                        var now = dateDate.Ticks;
                        long past = 0;

                        if (PlayerPrefs.HasKey(in_charaNo.ToString() + "_SHORTCUT_techStartTime" + i))
                        {
                            // The stored tick string is parsed back to a long; without a saved
                            // time, past stays 0.
                            past = Convert.ToInt64(PlayerPrefs.GetString(in_charaNo.ToString() + "_SHORTCUT_techStartTime" + i));
                        }

                        ItemData elem = GlobalResources.GLOBAL_RESOURCES.itemData.GetData(myskillno);
                        // An item id missing from the table gets an empty ItemData whose start is
                        // 30 seconds before now, that is now minus 300,000,000 ticks.
                        if (elem == null)
                        {
                            elem = new ItemData();
                            now = dateDate.Ticks;
                            past = now - TimeSpan.TicksPerSecond * 30;
                        }
                        // The item's startTime is its saved tick count and its endTime is the tick
                        // count at load, both held as doubles.
                        elem.startTime = Convert.ToDouble(past);
                        elem.endTime = Convert.ToDouble(now);
                        myCharaShortcut.ShortcutSet<ItemData>(i, elem);
                    }
                    break;

                    //装備
                case ShortcutKind.Equipment:
                    {
                        // The equipment lookup result is stored as returned, with no fallback
                        // object as the item case has.
                        EquipmentData elem = GlobalResources.GLOBAL_RESOURCES.equipmentData.GetData(myskillno);
                        myCharaShortcut.ShortcutSet<EquipmentData>(i, elem);
                    }
                    break;

                    //スキル
                case ShortcutKind.Skill:
                    {
                        var sealed_skill = sealed_skill_manager.GetData(myskillno);
                        myCharaShortcut.ShortcutSet<SkillData>(i, sealed_skill);
                    }
                    break;

                    //感情
                case ShortcutKind.Emotion:
                    {
                        EmotionData elem = GlobalResources.GLOBAL_RESOURCES.emotionData.GetData(myskillno);
                        myCharaShortcut.ShortcutSet<EmotionData>(i, elem);
                        // Emotions are stored in both containers, at the same slot.
                        m_emoCharaShortcut.ShortcutSet<EmotionData>(i, elem);
                    }
                    break;
            }
        }
        // dst runs only after every slot has been processed.
        dst();
    }

    //ショートカットの保存データ削除
    public void DeleteShortCutData(int in_charaNo)
    {
        // All five keys a slot can have are deleted for every slot index, including cool-time and
        // item-time keys that ShortcutSave writes only sometimes.
        string prefix = in_charaNo.ToString() + "_SHORTCUT_";
        for (int i = 0; i < SHORTCUT_MAX_COUNT; i++)
        {
            //現在選んだ項目の種類
            PlayerPrefs.DeleteKey(prefix + "kind" + i.ToString());
            PlayerPrefs.DeleteKey(prefix + "id" + i.ToString());
            PlayerPrefs.DeleteKey(prefix + "coolStartTime" + i.ToString());
            PlayerPrefs.DeleteKey(prefix + "coolEndTime" + i.ToString());
            PlayerPrefs.DeleteKey(prefix + "techStartTime" + i.ToString());
        }
    }

    //固定ショートカット情報を適応する
    public bool SetFixedShortcutData(InventoryListResponsePacket.Bag[] _bag)
    {

        // A fixed layout is applied only when a current field exists and either a per-field
        // settings row exists or the field is flagged as fixed; the return value tells whether one
        // was applied.
        if (SceneManager.currentField == null)
            return false;

        //固定記設定を参照できるか
        FixedShortcutSettingsElement? settingData = GlobalResources.GLOBAL_RESOURCES.fixedShortcutSettingsData.GetData(SceneManager.currentField.field_no);
        // A settings row for the field takes priority and uses the parameterless fixedShortcutData
        // lookup, before the field's own fixedShortcutNo is tried.
        if (settingData != null)
        {
            //"0"番を設定を確認する
            FixedShortcutElement[] preData = GlobalResources.GLOBAL_RESOURCES.fixedShortcutData.GetData();
            if (preData == null)
                return false;

            SetShortcutDataWithoutSave(preData, _bag);
            return true;
        }

        if (!SceneManager.isFixedShortcutField)
            return false;

        //フィールドに設定されているショートカット情報から抽出
        FixedShortcutElement[] data = GlobalResources.GLOBAL_RESOURCES.fixedShortcutData.GetData(SceneManager.currentField.fixedShortcutNo);
        if (data == null)
            return false;

        SetShortcutDataWithoutSave(data, _bag);

        return true;
    }
}

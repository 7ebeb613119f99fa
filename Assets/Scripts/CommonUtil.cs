/*
 * Static helpers for a Unity client. They load asset lists through AssetBundleManager, clear
 * caches and quit, find the nearest field entrance, pick a ground point from a tap for skill
 * targeting, and add or remove a full-screen UI touch mask. They also show a quitting error
 * dialog, download and compare game settings, and redeem serial codes. The rest format item names
 * and stats from ItemElement and FullItemInfo data. Weapon and armour values come from
 * BattleCalcWeaponPower and BattleCalcArmorPower, which FormatItemParam turns into text. Shared
 * static state is held in the two growth-rate tables, the last applied settings XML and
 * UniqueInfos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using UnityEngine;

public partial class CommonUtil : CommonApiBase
{
    /// <summary>
    /// Per-index growth rates, in percent of an item's min-to-max attack span, added to the minimum
    /// attack; the index is FullItemInfo.uneven_reduce, one of the uneven types (UnevenType), none of which the
    /// shipped data grows.
    /// </summary>
    static int[] rate_min_delta100S = new int[3];

    /// <summary>
    /// Percent rates added to the maximum attack, with the same indexing and fallback as
    /// rate_min_delta100S. An index at or past the length adds nothing. As allocated here, all
    /// three entries are zero.
    /// </summary>
    static int[] rate_max_delta100S = new int[3];

    /// <summary>
    /// Runs the loader on AssetBundleManager.inst, so the coroutine's lifetime follows that object
    /// rather than the caller's. The returned Coroutine can be yielded on to wait until dst has
    /// run.
    /// </summary>
    public static Coroutine LoadResourceListStart(Action<CompactDictionary<string, UnityEngine.Object>> dst, string[] assetPathS)
    {
        return AssetBundleManager.inst.StartCoroutine(loadResourceListTask(
            dst,
            assetPathS
        ));
    }

    /**ファイル指定でロード　その2*/
    public static IEnumerator loadResourceListTask(Action<CompactDictionary<string, UnityEngine.Object>> dst, string[] pathS)
    {
        // Waits for the bundle step over every path before any GetLoadedAsset call, so each lookup
        // sees the finished load.
        yield return AssetBundleManager.CombCachesTask(pathS);
        CompactDictionary<string, UnityEngine.Object> assets = new CompactDictionary<string, UnityEngine.Object>();
        foreach (var path in pathS)
        {
            UnityEngine.Object asset = AssetBundleManager.GetLoadedAsset(path);
            // The dictionary gets one entry per requested path, keyed by the path string exactly
            // as passed.
            assets.Add(path, asset);
        }

        main_atlas = null;
        // With a null dst the assets are still loaded, but the dictionary is dropped.
        if (dst != null)
        {
            dst(assets);
        }
    }

    /**全アセットキャッシュを削除*/
    public static void CleanCache()
    {
        AssetBundleManager.CleanCache();
    }

    /**全キャッシュを削除して終了*/
    public static IEnumerator AppQuitAfterCacheDelete()
    {
        CleanCache();
        // WaitForSeconds uses scaled time, so a zero Time.timeScale would hold back the quit.
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        yield return wait;
        Application.Quit();
    }



    /**近辺にいるフィールドの入り口を探して返す*/
    public static Vector3 GetNearFieldEntrancePosition(int fldId, Vector3 pos)
    {
        GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;

        bool isOutdoor = false;

        //フィールドに合致する入り口データを取得する
        //地形高さのチェック
        List<FieldEntranceElement> entrances = gr.fieldEntranceData.Elements.Where(e => e.field_no == fldId).ToList();

        // Starting at float.MaxValue lets the first candidate always win. Later candidates must be
        // strictly closer.
        float dist = float.MaxValue;
        Vector3 ret = Vector3.zero;

        for (int i = 0; i < entrances.Count; i++)
        {
            Vector3 vec = new Vector3(
                entrances[i].position_x,
                entrances[i].position_y,
                entrances[i].position_z
            );

            float cdist = Vector3.Distance(pos, vec);

            // 距離のチェック
            if (cdist >= dist)
                continue;

            //値の更新
            dist = cdist;
            ret = vec;
            // Because the first entrance always beats MaxValue, this flag ends up true exactly
            // when the field has at least one entrance row.
            isOutdoor = true;
            continue;
        }

        // hightMap must be non-null, because Equals is called on it for every special-info row.
        string hightMap = gr.fieldData.find(fldId).hightMap;

        //フィールドに合致する地形高さ情報をもつ座標データを取得する
        foreach(var fieldSpecialInfo in gr.fieldSpecialInfoList)
        {
            // Special points count only when their path string equals the field's height map
            // exactly.
            if(!hightMap.Equals(fieldSpecialInfo.hightMapPath))
            {
                continue;
            }

            Vector3 vec = fieldSpecialInfo.pos;

            float cdist = Vector3.Distance(pos, vec);

            // 距離のチェック
            if (cdist < dist)
            {
                //値の更新
                dist = cdist;
                // A point wins only if strictly closer, so on a tie the earlier candidate is kept
                // and entrances beat special points. Example: entrance at 10 units and special
                // point at 3 units returns the special point.
                ret = vec;
            }
        }

        // The result is zero whenever the field has no entrance row, even if a special point
        // matched. Example: no entrances and one special point at 5 units still returns
        // Vector3.zero.
        if(isOutdoor)
        {
            return ret;
        }

        return Vector3.zero;
    }

    /*スキルターゲットキャラ判定用*/
    public static void TargetingLandByTouch(ref bool tgtPosSelected, ref Vector3 selectedPosition, Vector3 position, float radius)
    {
        // If there is no tap, no hit, or the height check fails, both ref outputs are left as they
        // were.
        Vector2 tapVec;
        if (TapManager.GetTapPosition(out tapVec))
        {
            // Ray Test
            Ray ray = TapManager.TapPosToRay(GameSystemBase.TargetCamera.camera, tapVec);
            RaycastHit rayHit = new RaycastHit();

            // The ray reaches at most 100 units. Shift binds tighter than |, so the mask is the
            // union of the GROUND and MOVE_FLOOR layer bits.
            if (Physics.Raycast(ray, out rayHit, 100f, 1 << AvabelLayerMask.inst.GROUND | 1 << AvabelLayerMask.inst.MOVE_FLOOR))
            {
                Vector3 selected = rayHit.point;

                // 上下方向の判定
                selected.y = position.y;
                // The hit point is moved to the caster's height, so AdjustHeight below looks for
                // ground within SKILL_TARGETING_DIF_Y_MAX of it. The allowed range is the radius.
                float distance = radius;

                //選択距離が0以下なら最低値として1で判定を行う
                if (distance <= 0)
                {
                    // Example: radius 0 with the caster at the origin and a hit at x = 3 uses a
                    // distance of 1, so the out-of-range branch below runs.
                    const float AREA_LIMIT_VAL = 1f;
                    distance = AREA_LIMIT_VAL;
                }

                // The range test compares only X and Z against the caster position.
                if (!IsDistanceInRangeXZ(position, selected, distance))
                {
                    // When the tap is out of range, the adjusted point is thrown away and only the
                    // height check's success matters.
                    bool isInHeight = AdjustHeight(ref selected, GameConstants.SKILL_TARGETING_DIF_Y_MAX);
                    if (isInHeight)
                    {
                        // An out-of-range tap targets the caster's own position instead of the
                        // tapped point.
                        selectedPosition = position;
                        tgtPosSelected = true;
                    }
                }
                else
                {
                    bool isInHeight = AdjustHeight(ref selected, GameConstants.SKILL_TARGETING_DIF_Y_MAX);
                    if (isInHeight)
                    {
                        // An in-range tap uses the point after AdjustHeight has changed it through
                        // the ref.
                        selectedPosition = selected;
                        tgtPosSelected = true;
                    }
                }
            }
        }
    }

    public static void CreateUITouchMask(float z)
    {
        // Always shows the darkened background.
        CreateUITouchMask(z, true);
    }

    /// <summary>
    /// 全画面クリック判定生成
    /// </summary>
    public static void CreateUITouchMask(float z, bool useBkScreen)
    {
        // The root is found by name, and GameObject.Find sees only active objects. If a root
        // already exists, nothing changes, including its z.
        GameObject mask = GameObject.Find("UITouchMask_root");

        // Sceneと同時にMaskを生成してイベントキャッチ
        if (mask == null)
        {
            // The mask is a child of AnchorCenter, and so is the background sprite below. The two
            // are separate objects, which is why RemoveUITouchMask destroys each by name.
            mask = NGUITools.AddChild(GameSystemBase.AnchorCenter.gameObject);
            mask.name = "UITouchMask_root";

            Transform trans;
            Vector3 pos;
            BoxCollider bc;

            //背景用画像
            if (useBkScreen && GameObject.Find("UITouchMask") == null)
            {
                UISprite bg_screen = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas1, "uv_screen_black_1", GameSystemBase.AnchorCenter.gameObject, "UITouchMask");
                bg_screen.color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                // The extra 8 units on each side make the dark sprite overhang the UI root edges.
                bg_screen.transform.localScale = new Vector3(GameSystemBase.UIRootWidth + 8f, GameSystemBase.UIRootHeight + 8f, 1f);
                trans = bg_screen.transform;
                // z is multiplied by the object's world scale on Z before being set as a world
                // position.
                pos = new Vector3(0f, 0f, z*bg_screen.transform.lossyScale.z);
                trans.position = pos;
                bg_screen.enabled = true;
            }

            //親Object
            trans = mask.transform;
            pos = new Vector3(0f, 0f, z*mask.transform.lossyScale.z);
            trans.position = pos;

            bc = mask.AddComponent<BoxCollider>();
            // The collider is sized to the UI root, so taps anywhere on screen hit the mask rather
            // than the UI behind it.
            bc.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 1f);

        }
    }

    public static void RemoveUITouchMask()
    {
        // Destroy takes effect at the end of the frame. A CreateUITouchMask call in the same frame
        // can still find the old root and then skip creating a new one.
        GameObject mask = GameObject.Find("UITouchMask_root");
        if(mask != null)
        {
            UnityEngine.Object.Destroy(mask);
        }
        mask = GameObject.Find("UITouchMask");
        if(mask != null)
        {
            UnityEngine.Object.Destroy(mask);
        }
    }

    /**エラー表示用ダイアログを表示して終了させる */
    public static IEnumerator ShowErrorDialogAndQuit(string msg, string err_text)
    {
        // Quitting happens only in the dialog's callback, when the player closes the message.
        UIUtil.ShowMessage(msg.Trim(), () =>
        {
            Application.Quit();
        },
        "補足："+err_text);

        WaitForSeconds interval = new WaitForSeconds(0.5f);
        // The loop never ends, so a caller yielding on this coroutine never resumes before the
        // application quits.
        while (true)
        {
            yield return interval;
        }
    }

    public static IEnumerator GetLatestInformationDateTask(Action<string> dst, MonoBehaviour parent)
    {
        // No source of the latest news date exists, so the caller is told there is none (null).
        if (dst != null)
        {
            dst(null);
        }
        yield break;
    }


    public static IEnumerator DownloadAvabelSettingXml(Action<bool, string, string> dst, MonoBehaviour parentObj)
    {
        yield break;
    }


    public static IEnumerator DownloadPlannerSettingXml(Action<bool, string, string> dst, MonoBehaviour parentObj)
    {
        yield break;
    }

    public static IEnumerator CheckAvabelSettingTask()
    {
        // No callback, and the fetched settings are applied even when they differ from the last
        // applied ones.
        return CheckAvabelSettingTask(null, false);
    }

    public static IEnumerator CheckAvabelSettingTask(Action<bool> dst, bool notUpdateOnChanged)
    {
        string error = null;
        byte[] bytes = null;
        // The URL depends on the current language type. The callback only records the error text
        // and the body for the checks below.
        yield return WWWUtil.LoadWWW((string e, byte[] b) =>
        {
            error = e;
            bytes = b;
        }, GameConstants.GetAvabelSettingXmlURL(StringTable.languageType), null, null);

        bool changed = false;
        // A download error, an empty body or a failed parse leaves changed false and applies
        // nothing.
        if (string.IsNullOrEmpty(error) && bytes != null && bytes.Length > 0)
        {
            // The settings changed when the fetched file reads differently from the one this check
            // last applied (the first check only applies it).
            AvabelSetting fetched = new AvabelSetting();
            // Parsing into a fresh instance first keeps a bad download from touching
            // AvabelSetting.Instance.
            if (fetched.load(bytes, bytes.Length))
            {
                string fetchedXml = AvabelSettingXml(fetched);
                changed = appliedAvabelSettingXml != null && fetchedXml != appliedAvabelSettingXml;
                // When notUpdateOnChanged is true and the content changed, neither the instance
                // nor the stored XML is updated, so the next call reports the change again.
                // Example: the first call applies and reports false. A later call with different
                // content and the flag set reports true and applies nothing.
                if (!changed || !notUpdateOnChanged)
                {
                    AvabelSetting.Instance.load(bytes, bytes.Length);
                    appliedAvabelSettingXml = fetchedXml;
                }
            }
        }
        if (dst != null)
        {
            dst(changed);
        }
    }

    /// <summary>The settings CheckAvabelSettingTask last applied, as XML.</summary>
    static string appliedAvabelSettingXml;

    /// <summary>
    /// XmlSerializer writes public fields and properties, so only differences in those members
    /// count as a change.
    /// </summary>
    static string AvabelSettingXml(AvabelSetting setting)
    {
        using (var writer = new System.IO.StringWriter())
        {
            new System.Xml.Serialization.XmlSerializer(typeof(AvabelSetting)).Serialize(writer, setting);
            return writer.ToString();
        }
    }

    public static IEnumerator CheckMaintenance(MonoBehaviour parent)
    {
        yield break;
    }

    static IEnumerator GetWebMaintenanceState(Action<bool> dst, MonoBehaviour parent)
    {
        yield break;
    }

    public static IEnumerator GetItemElementByGameProductId(Action<ItemElement> obj, int product_id)
    {
        yield break;
    }

    /**シリアルコードを入力してゲームの特殊コードとして利用する */
    public static IEnumerator SerialCodeInputTask()
    {
        yield return SerialCodeInputPage.Input();
        // The loading window stays up until the end, including when the request fails.
        UIUtil.LoadingWindowActivate(0);

        string serialcode = SerialCodeInputPage.code;
        // The length is taken from what the player typed, before the server reply may replace the
        // code, so the branch below depends on the typed form.
        int serialcodeLen = serialcode.Length;


        var apisend = new SerialcodeRequestPlayer().CreateRequest(serialcode, false);
        var handler = new ResponseHandler { getResponse = null, useUpdateStatus = false, alwaysRequestEnabled = true };
        yield return APIManager.inst.request(apisend.url, apisend.request, handler);
        // On a request error the typed code is kept and the matching below still runs.
        if (apisend.request.wasError == null)
        {
            var resSerialCode = (SerialcodeResponsePacket)apisend.request.GetResponseByType(ResponsePacket.ResponsePacketType.SERIALCODE_RESPONSE);
            serialcode = resSerialCode.code;
        }

        // Player status is reinitialised so the serial code table below reflects the redemption.
        PlayerStatusDataManager.inst.InitAct();
        yield return PlayerStatusDataManager.inst.TaskEventInit();

        // 残回数チェック
        foreach (PlayerSerialCode playerCode in PlayerStatusDataManager.PlayerSerialCode.Values)
        {
            // Every stored code equal to the one in use produces its own message.
            if (playerCode.Code == serialcode)
            {
                // A code typed at the length of SERIAL_CODE_LEN reports its remaining uses
                // (UseNumber minus one). Any other length shows the gift card message instead.
                if (serialcodeLen == PlayerStatusDataManager.SERIAL_CODE_LEN.Length)
                {
                    int useNumber = playerCode.UseNumber - 1;
                    CommonUtil.SerialCodeNoticeText(serialcode, useNumber);
                }
                else
                {
                    CommonUtil.GainedGiftCardMessage();
                }
            }
        }
        UIUtil.LoadingWindowDeactivate();
    }

    public static IEnumerator FriendInviteTask()
    {
        yield break;
    }

    public static IEnumerator UserAffiliateTask()
    {
        yield break;
    }

    public static IEnumerator FacebookTask()
    {
        yield break;
    }

    /** アイテム名を整形する */
    public static string FormatItemName(ItemElement ele, FullItemInfo stack)
    {
        string itemName;

        if (IsWeaponItem(ele))
        {
            itemName = string.Empty;

            // uneven_reduce doubles as the wepTypeData key here. A value of 1 leaves the type name
            // empty.
            if (stack.uneven_reduce != 1)
            {
                WeaponTypeElement wep = GlobalResources.GLOBAL_RESOURCES.wepTypeData.find(stack.uneven_reduce);
                itemName = wep.name;
            }

            // Arguments are reordered as type, name, level. With an empty type name the result
            // starts with a space, for example " Sword +3".
            return string.Format("{1} {0} +{2}", ele.jpName, itemName, stack.build_lv);
        }

        // Clothing shows a level suffix only when it is also buildable. Every other item returns
        // just its name.
        if (IsClothItem(ele) && IsBuildableItem(ele))
        {
            return string.Format("{0} +{1}", ele.jpName, stack.build_lv);
        }

        return ele.jpName;
    }

    public static string FormatItemParam (ItemElement ele) 
    {
        string itemParam = string.Empty;

        // itemKind 2 is treated as a weapon and 3 as clothing. Any other kind returns an empty
        // string.
        if (ele.itemKind == 2)
        {
            itemParam += CommonUtil.GetWeaponParamText(null, ele, null);
        }
        else if (ele.itemKind == 3)
        {//防具のときの表示
            itemParam += CommonUtil.GetClothParamText(null, ele);
        }

        return itemParam;
    }

    public static string FormatItemParam(ItemElement ele, FullItemInfo stack)
    {
        string itemParam = string.Empty;

        // Start基礎値

        int praram_phys_min_atk = 0;
        int praram_phys_max_atk = 0;
        int praram_mag_min_atk = 0;
        int praram_mag_max_atk = 0;
        int param_phys_val = 0;
        int param_mag_val = 0;

        if (ele.itemKind == 2)
        {
            BattleCalcWeaponPower(
                out praram_phys_min_atk
            ,   out praram_phys_max_atk
            ,   out praram_mag_min_atk
            ,   out praram_mag_max_atk
            ,   ele
            ,   stack
            );

            // Each line is appended only when its maximum is non-zero, and the pieces are
            // concatenated with no separator. The looked-up text must hold the {0} and {1}
            // placeholders.
            if (praram_phys_max_atk != 0)
            {
                itemParam += string.Format(
                    StringTable.LookupTable(StringTable.TableData.STATUS_PHYSICAL_ATTACK) + "value",
                    praram_phys_min_atk,
                    praram_phys_max_atk
                );
            }

            if (praram_mag_max_atk != 0)
            {
                itemParam += string.Format(
                    StringTable.LookupTable(StringTable.TableData.STATUS_MAGICAL_ATTACK) + "value1",
                    praram_mag_min_atk,
                    praram_mag_max_atk
                );
            }
        }
        else if (ele.itemKind == 3)
        {//防具のときの表示
            BattleCalcArmorPower(
                out param_phys_val
            ,   out param_mag_val
            ,   ele
            ,   stack
            );

            // Defence lines follow the same rule with a single value, shown only when non-zero.
            if (param_phys_val != 0)
            {
                itemParam += string.Format(
                    StringTable.LookupTable(StringTable.TableData.STATUS_PHYSICAL_DEFENSE) + "value2",
                    param_phys_val
                );
            }

            if (param_mag_val != 0)
            {
                itemParam += string.Format(
                    StringTable.LookupTable(StringTable.TableData.STATUS_MAGICAL_DEFENSE) + "value3",
                    param_mag_val
                );
            }
        }

        // End基礎値

        return itemParam;
    }

    /** 武器威力計算 */
    public static void BattleCalcWeaponPower(
        out int dst_phys_min_atk
    ,   out int dst_phys_max_atk
    ,   out int dst_mag_min_atk
    ,   out int dst_mag_max_atk
    ,   ItemElement item
    ,   FullItemInfo itemdata
    ) 
    {
        int rate_min_atk = 0;  // 威力レートにかかるもの
        int rate_max_atk = 0;  // 威力レートにかかるもの


        int delt_max_atk = item.maxATK - item.minATK;  // minatk と maxatk との差分
        int delt_max_matk = item.maxMATK - item.minMATK;  // minatk と maxatk との差分

        // The minimum rate falls back to 0 for an index below zero or at or past the table length.
        if (itemdata.uneven_reduce < 0 || itemdata.uneven_reduce >= rate_min_delta100S.Length)
        {
            rate_min_atk = 0;
        }
        else
        {
            rate_min_atk = rate_min_delta100S[itemdata.uneven_reduce];
        }

        //成と+によって威力を増やすか判定

        // 成長補正
        if (itemdata.uneven_reduce >= rate_min_delta100S.Length)
        {

        }
        else
        {

            rate_max_atk = rate_max_delta100S[itemdata.uneven_reduce];
        }

        // The percent is applied to the min-to-max span with integer division, then the bound is
        // clamped at zero. Example: min 10, max 20 and a rate of 50 give 10 + 10*50/100 = 15.
        dst_phys_min_atk = Mathf.Max(0, item.minATK + (delt_max_atk * rate_min_atk) / 100);
        dst_phys_max_atk = Mathf.Max(0, item.maxATK + (delt_max_atk * rate_max_atk) / 100);

        dst_mag_min_atk = Mathf.Max(0, item.minMATK + (delt_max_matk * rate_min_atk) / 100);
        dst_mag_max_atk = Mathf.Max(0, item.maxMATK + (delt_max_matk * rate_max_atk) / 100);

        // Each build level past the first adds the per-level upgrade value, cast to int so any
        // fraction is dropped. Example: build_lv 3 with upgPhysicUpVal 4 adds 8, and build_lv 0 or
        // 1 adds nothing.
        int phys_build_atk = (int)((item.upgPhysicUpVal * Mathf.Max(0, itemdata.build_lv - 1)));
        int mag_build_atk = (int)((item.upgMagicUpVal * Mathf.Max(0, itemdata.build_lv - 1)));

        // The build bonus goes only to a type whose maximum is positive, so a weapon with no magic
        // attack stays at zero.
        if (dst_phys_max_atk > 0)
        {
            dst_phys_min_atk += phys_build_atk;
            dst_phys_max_atk += phys_build_atk;
        }

        if (dst_mag_max_atk > 0)
        {
            dst_mag_min_atk += mag_build_atk;
            dst_mag_max_atk += mag_build_atk;
        }
    }

    /** 防具威力計算 */
    public static void BattleCalcArmorPower(
        out int dst_phys_val
    ,   out int dst_mag_val
    ,   ItemElement item
    ,   FullItemInfo itemdata
    ) 
    {
        // Armour uses the same per-level build bonus as weapons. Here the bonus is always added
        // and nothing is clamped.
        int phys_build_val = (int)((item.upgPhysicUpVal * Mathf.Max(0, itemdata.build_lv - 1)));
        int mag_build_val = (int)((item.upgMagicUpVal * Mathf.Max(0, itemdata.build_lv - 1)));
        dst_phys_val = item.DEF + phys_build_val;
        dst_mag_val = item.MDEF + mag_build_val;
    }

    public static IEnumerator GetWeaponUniqueInfo(InventoryListResponsePacket.Bag bag, Action<CommonUtilBase.WeaponUniqueInfos> dst)
    {

        // The callback fills the shared UniqueInfos from the reply and the bag's token counts and
        // hands that same object to dst.
        return GetWeaponUniqueInfo(bag.itemUniqueNo, (itemId, temp) =>
        {
            // UniqueInfos is assigned here, ahead of CorrectEachRarity, whose out arguments write
            // straight into UniqueInfos fields.
            GetWeaponUniqueInfo(bag, temp, info => UniqueInfos = info);
            // The upgrade row is looked up in the item master by itemId and passed to the rarity
            // correction.
            ItemUpgradeManager.ItemUpgradeDataRow itemUpgradeItems = ItemUpgradeManager.GetItemUpgradeData(GlobalResources.GLOBAL_RESOURCES.ItemMaster, itemId);

            // ビルド初期値計算
            CorrectEachRarity
                (itemId
                    , temp.itemUpTokenCount    // 攻撃力 ─ より算出
                    , bag.itemUppTokenCount    // アップトークン ─ 付与数
                    , bag.itemEvoTokenCount    // エボルトークン ─ 付与数
                    , itemUpgradeItems
                    , out UniqueInfos.unit_physical_power    // 物理攻撃力
                    , out UniqueInfos.unit_magical_power     // 魔法攻撃力
                    , out UniqueInfos.bone_rate
                    , out UniqueInfos.normal_normal_resalt   // 実際に付与される値
                    );

            // A null dst still leaves UniqueInfos filled in.
            if (dst != null)
            {
                dst(UniqueInfos);
            }
        });
    }
}

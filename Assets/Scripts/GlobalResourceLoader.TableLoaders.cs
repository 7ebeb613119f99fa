/*
 * Loads the game's global master tables, each parsed from a binary or JSON TextAsset, and
 * publishes the results into a GlobalResources instance, static fields on AppMain or
 * MasterDataTable, or text checkers. Most synchronous loaders read from Unity Resources: they
 * build a table with CreateOnAsyncOption(yield_point: 5000), parse it with create, store it, then
 * call dst(1f). A missing file still stores the unparsed table, while a failed parse returns
 * before storing. Coroutine loaders await AssetBundleManager.loadResourceTask through
 * StartCoroutine, so the captured asset is readable afterwards. Several loaders read tables loaded
 * earlier, so call order matters.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// グローバルリソースのロード機能
/// </summary>
public partial class GlobalResourceLoader
{
  /// <summary>
  /// 装備グローバルリソース読み込み
  /// </summary>
  public static IEnumerator LoadAvatarSymbolResource(AssetBundleManager this_, MonoBehaviour parent,
      GlobalResources global_resources, System.Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    // The table is created before the file is loaded so that its createOption can carry a
    // getBundle callback.
    var date = AvatarSymbolData.CreateOnAsyncOption(yield_point: 5000);
    // The lambda defers the getBundle("defs/glo") lookup until the table invokes it; no bundle is
    // fetched on this line.
    date.createOption.getBundle = () => this_.getBundle("defs/glo");
    loadObj = null;
    // The outer loadResourceTask gets a lambda that, given file_path and task, builds an inner
    // loadResourceTask whose callback copies the error text and asset into the locals;
    // enableErrorCallWithoutRetry is true only on that inner load. Because the coroutine is
    // awaited, loadObj holds its final value when the next line runs.
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) =>
      this_.loadResourceTask((errorText, asset) => {
          err = errorText;
          loadObj = asset;
      },
      file_path,
      parent: task,
      enableErrorCallWithoutRetry: true),
      "defs/glo/db/glo_AvatarSymbolData.dat",
      parent: parent,
      loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
    // A null asset ends the coroutine before any parsing, so AvatarDisplay receives nothing on
    // this path.
    if (loadObj == null)
    {
      yield break;
    }

    // The `as TextAsset` casts give null for a non-text asset; create returns false on a failed
    // parse, and then CreateStaticMember is skipped.
    if (!date.create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length))
    {
      yield break;
    }

    // The parsed table goes to AvatarDisplay's static members, not to global_resources; neither
    // global_resources nor dst is used here.
    AvatarDisplay.CreateStaticMember(date);
  }

  /// <summary>
  /// エフェクトグローバルリソース読み込み
  /// </summary>
  public static void LoadEffectResource(GlobalResources global_resources, System.Action<float> dst)
  {
    // Every table in this file is created with yield_point 5000 before its bytes are parsed.
    var data = EffectData.CreateOnAsyncOption(yield_point: 5000);
    // Resources.Load returns null when nothing exists at Data/glo_Effect under a Resources folder,
    // and the `as` cast also gives null if the asset is not a TextAsset.
    TextAsset loadObj = Resources.Load("Data/glo_Effect") as TextAsset;
    // On a failed parse the method returns without touching effectData and without calling dst.
    if (!data.create(loadObj.bytes, loadObj.bytes.Length))
    {
      return;
    }

    global_resources.effectData = data;
    // dst(1f) runs only after the table is stored, so a caller reacting to it finds effectData
    // already set.
    dst(1f);
  }

  /// <summary>
  /// NPCグローバルリソース読み込み
  /// </summary>
  public static void LoadNPCResource(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = NPCData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_NPCData") as TextAsset;
    // Same shape as the effect loader: a false from create leaves npcData as it was and skips dst.
    if (!data.create(loadObj.bytes, loadObj.bytes.Length))
    {
      return;
    }

    global_resources.npcData = data;
    dst(1f);
  }

  /// <summary>
  /// ウエポンタイプデータの読み込み
  /// </summary>
  public static void LoadWeaponCategoryData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = WeaponCategoryData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset txt = Resources.Load("Data/glo_WeaponCategory") as TextAsset;
    // A false from create leaves weaponCategoryData unchanged.
    if (!data.create(txt.bytes, txt.bytes.Length))
    {
      return;
    }

    global_resources.weaponCategoryData = data;
    dst(1f);
  }

  /// <summary>
  /// モーションデータ読み込み
  /// </summary>
  public static IEnumerator LoadMotionResource(AssetBundleManager this_, MonoBehaviour parent,
      GlobalResources global_resources, System.Action<float> dst)
  {
    // This MotionMoveData instance is passed into MotionData.create below and is not referenced
    // anywhere else in this method.
    MotionMoveData move_data = new MotionMoveData();
    {
      // Each braced block scopes its own date and loadObj, so the motion, skill motion and system
      // motion blocks can reuse the names without clashing.
      var date = MotionData.CreateOnAsyncOption(yield_point: 5000);
      // The getBundle lambda points at the animations/common bundle, the same one used by all
      // three motion blocks.
      date.createOption.getBundle = () => this_.getBundle("animations/common");
      TextAsset loadObj = null;
      // The inner callback stores the asset as a TextAsset and drops the error text, so a failed
      // load shows up only as loadObj staying null.
      yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => loadObj = asset as TextAsset, file_path, parent: task), "animations/common/db/glo_MotionData.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
      // A missing motion table is skipped; the coroutine moves on to the next block instead of
      // ending.
      if (loadObj != null)
      {
        date.create(loadObj.bytes, loadObj.bytes.Length, move_data);
      }
    }

    {
      var date = SkillMotionData.CreateOnAsyncOption(yield_point: 5000);
      // The skill motion option takes global_resources.motionData as it stands when this block
      // runs; the MotionData built in the block above is scoped to those braces and is not passed
      // here.
      date.createOption.motionData = global_resources.motionData;
      date.createOption.getBundle = () => this_.getBundle("animations/common");
      TextAsset loadObj = null;
      yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => loadObj = asset as TextAsset, file_path, parent: task), "animations/common/db/glo_SkillMotionData.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
      if (loadObj != null)
      {
        // Create, with a capital C, takes the raw bytes and global_resources.motionData, with no
        // separate length argument.
        date.Create(loadObj.bytes, global_resources.motionData);
      }
    }

    {
      var date = SysmotionData.CreateOnAsyncOption(yield_point: 5000);
      date.createOption.getBundle = () => this_.getBundle("animations/common");
      TextAsset loadObj = null;
      yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => loadObj = asset as TextAsset, file_path, parent: task), "animations/common/db/glo_SysMotionData.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
      
      if (loadObj != null)
      {
        // BundleResourceLoadMotion is passed as the clip loader; its signature takes a motion file
        // path and a callback that receives an AnimationClip.
        date.create(loadObj.bytes, loadObj.bytes.Length, BundleResourceLoadMotion);
      }
      // A second file is parsed into the same SysmotionData object after the base file; each of
      // the two files is skipped on its own when it fails to load.
      TextAsset loadObjEdit = null;
      yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => loadObjEdit = asset as TextAsset, file_path, parent: task), "animations/common/db/glo_SysMotionData_fcedit.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
      
      if (loadObjEdit != null)
      {
        date.create(loadObjEdit.bytes, loadObjEdit.bytes.Length, BundleResourceLoadMotion);
      }
    }

    // This line is reached whatever happened to the three tables, because no block ends the
    // coroutine early.
    dst(1f);
  }

  /// <summary>
  /// フィールドポータルデータ読み込み
  /// </summary>
  public static void LoadFieldPortalData(GlobalResources global_resources, System.Action<float> dst)
  {
    // This table is created with new rather than CreateOnAsyncOption; a missing file still
    // publishes this unparsed object.
    FieldPortalData data = new FieldPortalData();
    TextAsset loadObj = Resources.Load("Data/glo_FieldPortalData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }

    // fieldPortalData is stored and dst(1f) fires before the replacement table is read, so code
    // reacting to dst cannot assume replaceFieldPortalData is set yet.
    global_resources.fieldPortalData = data;
    dst(1f);

    FieldPortalData replace_data = new FieldPortalData();
    TextAsset replace_loadObj = Resources.Load("Data/glo_FieldPortalData_replace") as TextAsset;
    if (null != replace_loadObj)
    {
      // If the replacement parse fails, the method returns with the main table already published
      // and replaceFieldPortalData left as it was.
      if (!replace_data.create(replace_loadObj.bytes, replace_loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.replaceFieldPortalData = replace_data;
  }

  /// <summary>
  /// NGチャットデータ読み込み
  /// </summary>
  public static void LoadWordNGChatData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = WordNGChatData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_WordingNGChat") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    // The checker is initialised with the table even when the file was missing, so it then works
    // from an unparsed table.
    AppMain.wordng_chat_checker.init(data);
    global_resources.wordNGChatData = data;
    dst(1f);
  }

  /// <summary>
  /// OKメッセージデータ読み込み
  /// </summary>
  public static void LoadWordOKData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = WordOKData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_WordingOK") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    // This loader stores nothing in global_resources; the table is reachable only through
    // AppMain.wordok_checker.
    AppMain.wordok_checker.init(data);
    dst(1f);
  }

  /// <summary>
  /// メインタワー転送データ読み込み
  /// </summary>
  static public void LoadMainTowerTransportData(GlobalResources global_resources, System.Action<float> dst)
  {
    // Precondition: fieldData must already be in global_resources, because the transport table is
    // parsed against it. With fieldData null, the method returns without calling dst.
    FieldData field_data = global_resources.fieldData;
    if (field_data == null)
    {
      return;
    }
    MainTowerTransportData data = new MainTowerTransportData();
    TextAsset loadObj = Resources.Load("Data/glo_MainTowerTransportData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length, field_data))
      {
        return;
      }
    }
    else
    {
      // Unlike most loaders here, a missing file leaves mainTowerTransportData unassigned and
      // skips dst.
      return;
    }
    global_resources.mainTowerTransportData = data;
    dst(1f);
  }

  /// <summary>
  /// ティップスデータ読み込み
  /// </summary>
  public static void LoadTipsData(GlobalResources global_resources, System.Action<float> dst)
  {
    TipsData data = new TipsData();
    // This path uses the gbl_ prefix, as the voice, item wear set, siege time and WvW time tables
    // do, rather than glo_.
    TextAsset loadObj = Resources.Load("Data/gbl_TipsData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }

    global_resources.tipsData = data;
    dst(1f);
  }

  /// <summary>
  /// ボイスデータ読み込み
  /// </summary>
  public static void LoadVoiceData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = VoiceData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/gbl_Voice") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }

    global_resources.voiceData = data;
    dst(1f);
  }

  /// <summary>
  /// ヘルプブックデータ読み込み
  /// </summary>
  public static void LoadHelpBookData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = HelpBookData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_HelpBook") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.helpBookData = data;
    dst(1f);
  }

  /// <summary>
  /// 敵キャラアチーブメントデータ読み込み
  /// </summary>
  public static void LoadAchievementData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = AchievementData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_Achievement") as TextAsset; ;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.achievementData = data;
    dst(1f);
  }

  /// <summary>
  /// スキルツリーデータ読み込み
  /// </summary>
  public static void LoadSkillTreeNodeList(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = SkillTreeNodeList.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_SkillTreeNode") as TextAsset;
    if (null != loadObj)
    {
      // The node list is parsed against global_resources.skillItemData as it stands at call time,
      // so this loader's order relative to that table matters.
      if (!data.create(loadObj.bytes, loadObj.bytes.Length, global_resources.skillItemData))
      {
        return;
      }
    }
    global_resources.skillTreeNodeList = data;
    dst(1f);
  }

  /// <summary>
  /// コンストデータ読み込み
  /// </summary>
  public static void LoadConstData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = ConstData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_ConstData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }

    global_resources.constData = data;
    dst(1f);
  }

  /// <summary>
  /// エモーション用データ読み込み
  /// </summary>
  public static void LoadEmotionData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = EmotionData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_Emotion") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.emotionData = data;
    dst(1f);
  }

  /// <summary>
  /// 派生武器用データ読み込み
  /// </summary>
  public static void LoadWeaponTypeData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = WeaponTypeData.CreateOnAsyncOption(yield_point: 5000);
    // This is the only create call in this file that takes no file bytes; nothing is read from
    // Resources for this table.
    if (!data.create()) {
      return;
    }

    global_resources.wepTypeData = data;
    dst(1f);
  }

  /// <summary>
  /// 視点固定設定データ読み込み
  /// </summary>
  public static void LoadFixedCameraSettingsData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = FixedCameraSettingsData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_FixedCameraSettings") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.fixedCameraSettingsData = data;
    dst(1f);
  }

  /// <summary>
  /// ボイス設定データ読み込み
  /// </summary>
  public static void LoadVoiceSettingsData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = VoiceSettingsData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_VoiceSettings") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.voiceSettingsData = data;
    dst(1f);
  }

  /// <summary>
  /// フィールド特殊情報読み込み
  /// </summary>
  public static void LoadFieldSpecialInfo(GlobalResources global_resources, System.Action<float> dst)
  {
    TextAsset loadObj = Resources.Load("Data/glo_FieldSpecial") as TextAsset;
    // FieldSpecials.Create turns the raw bytes straight into a list and returns no success flag,
    // so the list is always assigned below.
    List<FieldSpecialInfo> ret = FieldSpecials.Create(loadObj.bytes);
    global_resources.fieldSpecialInfoList = ret;
    dst(1f);
  }

  /// <summary>
  /// AIスキルセット読み込み
  /// </summary>
  public static void LoadAISkillSetData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = AISkillSetData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_AISkillSet") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.aiSkillSetData = data;
    dst(1f);
  }

  /// <summary>
  /// 敵情報テーブルデータ読み込み
  /// </summary>
  public static void LoadNpcTextData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = NpcTextData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_NpcText") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
      // The checker is initialised only when the file exists and parses, whereas npcTextData is
      // assigned both when the file is found and when it is missing.
      AppMain.npctext_checker.init(data);
    }

    global_resources.npcTextData = data;
    dst(1f);
  }

  /// <summary>
  /// バフ拡張データ読み込み
  /// </summary>
  public static void LoadBuffExData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = BuffExData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_BuffEx") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }

    global_resources.buffExData = data;
    dst(1f);
  }

  /// <summary>
  /// アイテムの統一装備データ読み込み
  /// </summary>
  public static void LoadItemAvatarSetsData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = ItemAvatarSetsData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/gbl_ItemWearSet") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }

    global_resources.itemAvatarSetsData = data;
    dst(1f);
  }

  /// <summary>
  /// ログインボーナスデータ読み込み
  /// </summary>
  public static void LoadLoginBonussData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = LoginBonussData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_LoginBonuss") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    
    global_resources.loginBonussData = data;
    dst(1f);
  }

  /// <summary>
  /// 地脈・地霊知識データ読み込み
  /// </summary>
  public static IEnumerator LoadRandomFieldMonsterData(AssetBundleManager this_, MonoBehaviour parent, System.Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    loadObj = null;
    // The .bcsv file is fetched through the asset bundle manager rather than Resources.Load; its
    // bytes are then read through a ByteArrayInputStream.
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, file_path, parent: task), "Data/glo_RandomFieldMonster.bcsv", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
    if (loadObj == null)
    {
      yield break;
    }
    ByteArrayInputStream stream = new ByteArrayInputStream((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length);

    // The list from RandomFieldMonster.CreateList goes to AppMain.random_field_monster, because
    // this coroutine takes no GlobalResources argument.
    AppMain.random_field_monster = RandomFieldMonster.CreateList(stream);
    dst(1f);
  }

  /// <summary>
  /// レイドシージ時間テーブル
  /// </summary>
  public static void LoadSiegeTimeTableData(GlobalResources global_resources, System.Action<float> dst)
  {
    var date = SiegeTimeTableData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/gbl_SiegeTime") as TextAsset;
    if (null != loadObj)
    {
      if (!date.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.siegeTimeTableData = date;
    dst(1f);
  }

  /// <summary>
  /// WebViewAPI用URLデータ読み込み
  /// </summary>
  public static IEnumerator LoadWebViewUrlData(AssetBundleManager this_, MonoBehaviour parent, System.Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    loadObj = null;
    // The JSON file's bytes are parsed twice below, once for each WebViewUrlData instance, so the
    // two AppMain fields hold separate objects built from the same bytes.
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, file_path, parent: task), "localization/WebViewUrlData.json", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));

    if (loadObj == null)
    {
      yield break;
    }

    AppMain.yj_webview_urls = new WebViewUrlData();
    // Both fields are assigned whatever create does with the bytes; its return value does not gate
    // the assignments.
    AppMain.yj_webview_urls.create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length);

    AppMain.trans_web_url = new WebViewUrlData();
    AppMain.trans_web_url.create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length);
    // trans_web_url_file_path is set after create has run, so the parse does not see it; only
    // trans_web_url carries this path.
    AppMain.trans_web_url.trans_web_url_file_path = "language/WebViewURL.txt";
    dst(1f);
  }

  /// <summary>
  /// 武器袋設定ロード
  /// </summary>
  public static void LoadSheatheSettingsData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = SheatheSettingsData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_SheatheSettings") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }

      // As with the NPC text table, the checker is initialised only on a successful parse, but the
      // table is stored even when the file is missing.
      AppMain.sheathe_settings_data_checker.init(data);
    }
    global_resources.sheatheSettingsData = data;
    dst(1f);
  }

  /// <summary>
  /// 技巧戦用報酬データ読み込み
  /// </summary>
  public static void LoadTechnicalBattleRewardData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = TechnicalBattleRewardData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_TechnicalBattleReward") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.technicalBattleRewardData = data;
    dst(1f);
  }

  /// <summary>
  ///  モンスター特殊文字付与データ読み込み
  /// </summary>
  public static void LoadAddSpecialTextToName(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = AddSpecialTextToName.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_AddSpecialTextToName") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }

      // AppMain.add_special_name is initialised only when the file is found and parses.
      AppMain.add_special_name.init(data);
    }

    global_resources.addSpecialTextToName = data;
    dst(1f);
  }

  /// <summary>
  /// モンスタードロップ用モンスターデータ付与処理
  /// このエントリが呼ばれる時には、モンスターデータの読み込みが済んでいること
  /// </summary>
  public static void LoadMonsterDropData(GlobalResources global_resources, System.Action<float> dst)
  {
    // First pass: each drop entry is linked to global_resources.monsters through its m_id, so the
    // monster collection must already be loaded when this runs.
    for (int i = 0; i < global_resources.monsterDropDatas.Count; ++i)
    {
      MonsterDropData data = global_resources.monsterDropDatas[i];
      data.monster_data = global_resources.monsters[data.m_id];
    }

    // Second pass: glo_Monster is parsed separately. For each record whose iD is also a key of
    // monsterDropDatas, the record replaces the link set above. For example, a record with iD 300
    // overwrites drop entry 300's monster_data, while a record whose iD has no drop entry is
    // skipped.
    var monsterTable = MonsterData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_Monster") as TextAsset;
    if (null != loadObj)
    {
      if (!monsterTable.create(loadObj.bytes, loadObj.bytes.Length))
      {
        // On a failed parse the method returns and the first-pass links remain.
        return;
      }
    }

    // monsterDropDatas is used both by index (Count and [i] above) and by key (Contains and GetObj
    // here), and the drop entries are keyed by monster iD.
    for (int i = 0; i < monsterTable.data.Count; ++i)
    {
      MonsterData com_mdata = monsterTable.data[i];
      if (global_resources.monsterDropDatas.Contains(com_mdata.iD))
      {
        MonsterDropData drop_data = global_resources.monsterDropDatas.GetObj(com_mdata.iD);
        drop_data.monster_data = com_mdata;
      }
    }
  }

  /// <summary>
  /// WvWタイムテーブル
  /// </summary>
  public static void LoadWvWTimeTableData(GlobalResources global_resources, System.Action<float> dst)
  {
    var date = WvWTimeTableData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/gbl_WvWTime") as TextAsset;
    if (null != loadObj)
    {
      if (!date.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.wvwTimeTableData = date;
    dst(1f);
  }

  /// <summary>
  /// PvルールUI参照用データ
  /// </summary>
  public static void LoadPvRuleData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = PvRuleData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_PvRule") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.pvRuleData = data;
    dst(1f);
  }

  /// <summary>
  /// レイドシージ拠点データ
  /// </summary>
  public static void LoadSiegeFortsData(GlobalResources global_resources, System.Action<float> dst)
  {
    var date = SiegeFortsData.CreateOnAsyncOption(yield_point: 5000);
    // The siege fort table reads glo_FoundationBase; the file name does not follow the type name.
    TextAsset loadObj = Resources.Load("Data/glo_FoundationBase") as TextAsset;
    if (null != loadObj)
    {
      if (!date.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.siegeFortsData = date;
    dst(1f);
  }

  /// <summary>
  /// ステータスUP説明データ
  /// </summary>
  public static void LoadStatusUpDefsData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = StatusUpDefsData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_StatusUpDefs") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }

    global_resources.statusUpDefsData = data;
    dst(1f);
  }

  /// <summary>
  /// 凶暴属性データロード
  /// </summary>
  public static void LoadMonsterRaceData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = MonsterRaceData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_MonsterRace") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.monsterRaceData = data;
    dst(1f);
  }

  /// <summary>
  /// 装備タイプ強化設定データ
  /// </summary>
  public static void LoadItemTypeEnhanceData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = ItemTypeEnhanceData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_ItemTypeEnhance") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.itemTypeEnhanceData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルーム家具カテゴリデータ読み込み
  /// </summary>
  public static void LoadGuildRoomFacilityData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomFacilityData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_Furniture_CategoryData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomFacilityData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルーム谷畑レベルアップデータ読み込み
  /// </summary>
  public static void LoadGuildRoomFarmLevelUpData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomFarmLevelUpData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_VallyCulture_LvUpData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomFarmLevelUpData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルームレンタセクションデータ読み込み
  /// </summary>
  public static void LoadGuildRoomRentalSectionData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomRentalSectionData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_RentalSectionData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomRentalSectionData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルーム家具レベルアップデータ読み込み
  /// </summary>
  public static void LoadGuildRoomFacilityLevelUpData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomFacilityLevelUpData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_Furniture_LvUpData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomFacilityLevelUpData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルームシードIDデータ読み込み
  /// </summary>
  public static void LoadGuildRoomSeedItemData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomSeedItemData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_SeedItem") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomSeedItemData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルームシードIDデータ読み込み
  /// </summary>
  public static void LoadGuildRoomSeedLotteryData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomSeedLotteryData.CreateOnAsyncOption(yield_point: 5000);
    // Reads glo_GuildRoom_SeedLottery, a different file from the seed item table above, into its
    // own field.
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_SeedLottery") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomSeedLotteryData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルーム家具設置可能数設定データ読み込み
  /// </summary>
  public static void LoadFurnitureData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = FurnitureData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_FurnitureData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.furnitureData = data;
    dst(1f);
  }

  /// <summary>
  /// 特殊文字付きクエスト用データ読み込み
  /// </summary>
  public static void LoadPickupEventData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = PickupEventData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_Quest_PickUpText") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.pickupEventData = data;
    dst(1f);
  }

  /// <summary>
  /// 戦力値プリセット用データ読み込み
  /// </summary>
  public static void LoadPresetPvPData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = PresetPvPData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_CombatPowerPresets") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.presetPvPData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルーム家具配置の当たり判定用データ読み込み
  /// </summary>
  public static void LoadFurniturePlacementData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = FurniturePlacementData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_FurniturePlacement") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.furniturePlacementData = data;
    dst(1f);
  }

  /// <summary>
  /// プレビュー設定データ読み込み
  /// </summary>
  public static void LoadPreviewSettingData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = PreviewSettingData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_PreviewSetting") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.previewSettingData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルームハウスカテゴリデータ読み込み
  /// </summary>
  public static void LoadGuildRoomHouseCategoryData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomHouseCategoryData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_House_CategoryData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomHouseCategoryData = data;
    dst(1f);
  }

  /// <summary>
  /// ハウスレベルアップデータ読み込み
  /// </summary>
  public static void LoadGuildRoomHouseLevelUpData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomHouseLevelUpData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_House_LvUpData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomHouseLevelUpData = data;
    dst(1f);
  }

  /// <summary>
  /// ハウスレシピデータ読み込み
  /// </summary>
  public static void LoadGuildRoomHouseRecipeData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomHouseRecipeData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_House_RecipeData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomHouseRecipeData = data;
    dst(1f);
  }

  /// <summary>
  /// ギルドルームハウス区画についてデータ読み込み
  /// </summary>
  public static void LoadGuildRoomHouseSlotData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = GuildRoomHouseSlotData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_GuildRoom_House_SlotData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.guildRoomHouseSlotData = data;
    dst(1f);
  }

  /// <summary>
  /// スイッチアクションデータ読み込み
  /// </summary>
  public static void LoadSwitchActionData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = SwitchActionData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_SwitchActionData") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.switchActionData = data;
    dst(1f);
  }

  /// <summary>
  /// エモーションエフェクトデータ読み込み
  /// </summary>
  public static void LoadEmotionEffectData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = EmotionEffectData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_EmotionEffect") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.emotionEffectData = data;
    dst(1f);
  }

  /// <summary>
  /// チュートリアルムービーデータ読み込み
  /// </summary>
  public static void LoadTutorialMovieData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = TutorialMovieData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_TutorialMovie") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.tutorialMovieData = data;
    dst(1f);
  }

  /// <summary>
  /// ショートカット初期キー設定用データ読み込み
  /// </summary>
  /// <param name="global_resources"></param>
  /// <param name="dst"></param>
  public static void LoadDefaultShortcutData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = DefaultShortcutData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_DefKey") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.defaultShortcutData = data;
    dst(1f);
  }

  /// <summary>
  /// アプリ用チュートリアルムービーデータ読み込み
  /// </summary>
  public static void LoadAppTutorialMovieData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = AppTutorialMovieData.CreateOnAsyncOption(yield_point: 5000);
    // Reads glo_AppTutorialShortcut, a separate file from the glo_TutorialMovie file that
    // LoadTutorialMovieData reads.
    TextAsset loadObj = Resources.Load("Data/glo_AppTutorialShortcut") as TextAsset;
    if(null != loadObj)
    {
      if(!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.appTutorialMovieData = data;
    dst(1f);
  }

  /// <summary>
  /// 固定ショートカット設定読み込み
  /// </summary>
  public static void LoadFixedShortcutSettingsData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = FixedShortcutSettingsData.CreateOnAsyncOption(yield_point: 5000);
    // The file name glo_SortCut is used as it stands; fixedShortcutSettingsData is stored even
    // when the file is missing.
    TextAsset loadObj = Resources.Load("Data/glo_SortCut") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.fixedShortcutSettingsData = data;
    dst(1f);
  }

  /// <summary>
  /// フィールドステータス用データ読み込み
  /// </summary>
  public static void LoadFieldStatusData(GlobalResources global_resources, System.Action<float> dst)
  {
    var data = FieldStatusData.CreateOnAsyncOption(yield_point: 5000);
    TextAsset loadObj = Resources.Load("Data/glo_FieldStatus") as TextAsset;
    if (null != loadObj)
    {
      if (!data.create(loadObj.bytes, loadObj.bytes.Length))
      {
        return;
      }
    }
    global_resources.fieldStatusData = data;
    dst(1f);
  }

  /// <summary>
  /// ロード中画像データ読み込み
  /// </summary>
  public static IEnumerator LoadLoadingImageData(AssetBundleManager this_, MonoBehaviour parent, System.Action<float> dst)
  {

    // adata carries the platform settings from the first block into the second, which is why it is
    // declared outside both braced blocks.
    AvabelSetting.Data adata = null;
    {
      // The settings path comes from AvabelSetting.GetDataPath for TABLE_LOADING_IMAGE_DATA rather
      // than from a literal.
      var file_path = AvabelSetting.GetDataPath(AvabelSetting.Type.TABLE_LOADING_IMAGE_DATA);
      UnityEngine.TextAsset loadObj = null;
      // Started on parent rather than on the asset bundle manager, so in Unity this load stops if
      // that MonoBehaviour is disabled or destroyed. The direct cast throws if the asset is some
      // other non-null type.
      yield return parent.StartCoroutine(this_.loadResourceTask((errorText, asset) => loadObj = (UnityEngine.TextAsset)asset, file_path, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));

      if (loadObj == null)
      {
        yield break;
      }

      var avabel = new AvabelSetting();
      // A failed AvabelSetting.load ends the coroutine before adata is set, so the second block
      // never runs.
      if (!avabel.load(loadObj.bytes, loadObj.bytes.Length))
      {
        yield break;
      }

      adata = avabel.GetDataOnPlatform();
    }

    {
      // The second file path comes from the platform data chosen above.
      var file_path = adata.list_file;
      UnityEngine.TextAsset loadObj = null;
      yield return parent.StartCoroutine(this_.loadResourceTask((errorText, asset) => loadObj = (UnityEngine.TextAsset)asset, file_path, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));

      // If the list file does not load, no loading image data is built or published, and dst is
      // not called.
      if (loadObj == null)
      {
        yield break;
      }

      var loading_image_data = LoadingImageData.CreateOnAsyncOption(yield_point: 5000);
      // Seven ImageUrlData entries are passed in this order. APP_ICON has a null URL, and the
      // other six take their URLs from adata. Create is itself a coroutine and is awaited before
      // the result is published.
      yield return parent.StartCoroutine(loading_image_data.Create(new ImageUrlData[]
      {
        new ImageUrlData { image_url = null,                  image_type = ImageType.APP_ICON},
        new ImageUrlData { image_url = adata.brand_setting,   image_type = ImageType.BRAND_SETTINGS},
        new ImageUrlData { image_url = adata.publisher_setting, image_type = ImageType.PUBLISHER_SETTINGS},
        new ImageUrlData { image_url = adata.store_button,    image_type = ImageType.STORE },
        new ImageUrlData { image_url = adata.setting_button,    image_type = ImageType.SETTINGS},
        new ImageUrlData { image_url = adata.policy_text,    image_type = ImageType.POLICY},
        new ImageUrlData { image_url = adata.background0,    image_type = ImageType.LAUCH_MOVIE}
      }));
      
      if(loading_image_data == null)
	  {
		Debug.LogWarning("adata.list_file = " + adata.list_file);
	  }

      // glo_resource always receives the new data; gbl_resource receives the same object only when
      // it exists.
      AppMain.glo_resource.loading_image_data = loading_image_data;

      if (AppMain.gbl_resource != null)
      {
        AppMain.gbl_resource.loading_image_data = loading_image_data;
      }
    }
    dst(1f);
  }

  /// <summary>
  /// フィールドオブジェクト用データ読み込み
  /// </summary>
  public static IEnumerator LoadFieldObjectData(AssetBundleManager this_, MonoBehaviour parent, System.Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    var date = FieldObjectData.CreateOnAsyncOption(yield_point: 5000);
    loadObj = null;
    // The path is a full Assets/CustomAssets project path, unlike the bundle-relative paths that
    // the other coroutines here pass.
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, file_path, parent: task), "Assets/CustomAssets/Data/FieldObjectData.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
    if (loadObj == null)
    {
      yield break;
    }

    // Writes to the static GlobalResources.GLOBAL_RESOURCES, because this coroutine takes no
    // GlobalResources argument; a failed Create leaves fieldObjectData as it was.
    if (date.Create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length)) GlobalResources.GLOBAL_RESOURCES.fieldObjectData = date;
  }

  /// <summary>
  /// カスタムNPC用データ読み込み
  /// </summary>
  public static IEnumerator LoadCustomNPCData(AssetBundleManager this_, MonoBehaviour parent, System.Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    // カスタムNPCデータ読み込み
    var date = CustomNPCData.CreateOnAsyncOption(yield_point: 5000);
    loadObj = null;
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, file_path, parent: task), "defs/glo/table/CustomNPCData.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
    if (loadObj == null)
    {
      yield break;
    }

    // A failed Create leaves MasterDataTable.custom_npc unchanged but does not stop the URL table
    // load below.
    if (date.Create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length)) MasterDataTable.custom_npc = date;

    // NPCパス参照用データ読み込み
    var urlData = NPCUrlData.CreateOnAsyncOption(yield_point: 5000);
    // loadObj is reset before the second load so that a failed URL load reads as null instead of
    // still holding the CustomNPCData asset.
    loadObj = null;
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, file_path, parent: task), "defs/glo/table/CustomNPCData_url.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
    if (loadObj == null)
    {
      // Returning here leaves custom_npc published without npc_url.
      yield break;
    }

    // dst is not called on any path in this coroutine.
    if (urlData.create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length)) MasterDataTable.npc_url = urlData;

    yield break;
  }

  /// <summary>
  /// スキルクールタイム軽減除外データ読み込み
  /// </summary>
  public static IEnumerator LoadSkillCoolTimeReduceExcludeData(AssetBundleManager this_, MonoBehaviour parent, System.Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    var date = SkillCoolTimeReduceExcludeData.CreateOnAsyncOption(yield_point: 5000);
    loadObj = null;
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, file_path, parent: task), "defs/glo/db/glo_SkillCoolTimeReduceExcludeData.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
    if (loadObj == null)
    {
      yield break;
    }

    // dst is not called.
    if (date.create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length)) GlobalResources.GLOBAL_RESOURCES.skillCoolTimeReduceExcludeData = date;
  }

  /// <summary>
  /// コンテンツ招待データ読み込み
  /// </summary>
  public static IEnumerator LoadContentInviteData(AssetBundleManager this_, MonoBehaviour parent, System.Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    var date = ContentInviteData.CreateOnAsyncOption(yield_point: 5000);
    loadObj = null;
    yield return this_.StartCoroutine(this_.loadResourceTask((file_path, task) => this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, file_path, parent: task), "defs/glo/db/contents_invite_config.dat", parent: parent, loadTiming: AssetBundleManager.LOAD_PRIORITY.LOW));
    if (loadObj == null)
    {
      yield break;
    }

    // dst is not called.
    if (date.create((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length)) GlobalResources.GLOBAL_RESOURCES.contentInviteData = date;
  }

  /// <summary>
  /// ジョブデータ読み込み
  /// </summary>
  public static void LoadJobData(GlobalResources global_resources, Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    var date = JobData.CreateOnAsyncOption(yield_point: 5000);
    loadObj = null;
    global_resources.this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, "Data/MasterJobAvatarData.bin");

    // The raw bytes go to SetJobAvatarDatBin instead of a create call, and the table is then
    // stored in jobData.
    date.SetJobAvatarDatBin((loadObj as TextAsset).bytes);
    global_resources.jobData = date;
  }

  /// <summary>
  /// キャラクター初期設定データ読み込み
  /// </summary>
  public static void LoadCharacterCreateSelectionData(GlobalResources global_resources, Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    var data = CharacterCreateSelectionData.CreateOnAsyncOption(yield_point: 5000);
    loadObj = null;
    global_resources.this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, "Data/CharacterCreateSelection.bin");
    // A null asset returns before the stream is built or any array is read.
    if (loadObj == null)
    {
      return;
    }

    // The file holds four length-prefixed int32 arrays, read in a fixed order: ids, lvIds,
    // additionalX, additionalOffsetX. For example, a leading count of 2 followed by 7 and 9 gives
    // ids = {7, 9}, and the next int32 is the count for lvIds. A count of 0 gives an empty array.
    ByteArrayInputStream stream = new ByteArrayInputStream((loadObj as TextAsset).bytes, (loadObj as TextAsset).bytes.Length);

    int n;
    n = stream.read32();
    int[] ids = new int[n];
    for (var i = 0; i < n; ++i)
    {
      ids[i] = stream.read32();
    }

    // Reading continues right after the last id, so reordering these blocks would pair each count
    // with the wrong values.
    n = stream.read32();
    int[] lvIds = new int[n];
    for (var i = 0; i < n; ++i)
    {
      lvIds[i] = stream.read32();
    }

    n = stream.read32();
    int[] additionalX = new int[n];
    for (var i = 0; i < n; ++i)
    {
      additionalX[i] = stream.read32();
    }

    n = stream.read32();
    int[] additionalOffsetX = new int[n];
    for (var i = 0; i < n; ++i)
    {
      additionalOffsetX[i] = stream.read32();
    }

    // SetDatas receives the four arrays in the same order they were read from the stream.
    data.SetDatas(ids, lvIds, additionalX, additionalOffsetX);
  }

  /// <summary>
  /// FLDリソースの読み込み
  /// </summary>
    public static IEnumerator LoadFLDResource(AssetBundleManager this_, GlobalResources global_resources, System.Action<float> dst)
    {
        // fldDat is replaced with a new FLDData before loading, so if the file fails to load,
        // global_resources holds an unparsed FLDData rather than the previous object.
        global_resources.fldDat = new FLDData();

        {
            TextAsset data = null;
            // The path comes from CommonUtilBase.GetFLDPath, and no parent or load priority is
            // passed; enableErrorCallWithoutRetry is true on the inner load.
            yield return this_.StartCoroutine(this_.loadResourceTask(
                (file_path, task) => this_.loadResourceTask((errorText, asset) => data = asset as TextAsset, file_path, parent: task, enableErrorCallWithoutRetry: true),
                CommonUtilBase.GetFLDPath()));
            if (null == data)
            {
                yield break;
            }

            global_resources.fldDat.create(data.bytes, data.bytes.Length);
        }
    }


#region bundle shortcut
  /// <summary>
  /// バンドルの中にあるモーションを読み込む
  /// </summary>
  public static IEnumerator BundleResourceLoadMotion(string file_path, Action<UnityEngine.AnimationClip> dst)
  {
    string err;
    UnityEngine.Object loadObj;

    err = null;
    loadObj = null;
    // The motion file path is mapped to a bundle asset path; that mapped path is both loaded and
    // removed later.
    string asset_path = CommonUtilBase.GetMotionAssetBundlePath(file_path);
    // Loaded through the shared AssetBundleManager.inst at NORMAL priority with
    // UnloadTiming.FewSecondsLater, unlike the table loads, which use LOW priority.
    yield return AssetBundleManager.inst.StartCoroutine(AssetBundleManager.inst.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, asset_path, AssetBundleManager.UnloadTiming.FewSecondsLater, false, AssetBundleManager.LOAD_PRIORITY.NORMAL));

    if (GameSystemBase.EnableDebugLog)
    {
      UnityEngine.Debug.Log("end load asset bundle");
    }

    UnityEngine.AnimationClip clip = null;
    // The asset may be a bare AnimationClip or a GameObject whose Animation component holds the
    // clip. In the GameObject case, the clip name comes from file_path through
    // GetAnimationClipNameByAssetPath. Unity's Animation.GetClip returns null when no clip has
    // that name, and that null is passed on to dst.
    if (loadObj is UnityEngine.AnimationClip)
    {
      clip = loadObj as UnityEngine.AnimationClip;
    }
    else if (loadObj is UnityEngine.GameObject)
    {
      clip = ((loadObj as UnityEngine.GameObject).GetComponent<UnityEngine.Animation>()).GetClip(CommonUtilBase.GetAnimationClipNameByAssetPath(file_path));
    }
    else
    {
      // Any other asset type, including null, ends the coroutine without removing the resource or
      // calling dst, so the caller's callback never fires.
      yield break;
    }

    // The resource entry is removed before dst runs; the clip reference is already held in the
    // local clip.
    AssetBundleManager.inst.removeResource(asset_path, false);
    dst(clip);
  }

  /// <summary>
  /// バンドルの中にある文字情報を読み込むためのもの
  /// </summary>
  static IEnumerator BundleResourceLoadWording(ZipFile zip, AssetBundle datBundle, MonoBehaviour parent, Action<float> dst)
  {
    // Both paths start empty. The Japanese case sets only wording_path, and a language with no
    // case leaves both paths empty.
    string table_path = string.Empty;
    string wording_path = string.Empty;

    // Each case picks a string table path and a wording path for the current language from Module
    // lookups.
    switch (StringTable.languageType)
    {
      case LanguageType.Japanese:
        wording_path = Module.gwn<string>(2028625798u);
        break;
      case LanguageType.English:
        table_path = Module.gwl<string>(1416147929u);
        wording_path = Module.gwl<string>(4011395700u);
        break;
      case LanguageType.Chinese:
        table_path = Module.gwl<string>(2640631246u);
        wording_path = Module.gwm<string>(878976734u);
        break;
      case LanguageType.French:
        table_path = Module.gwo<string>(2449943731u);
        wording_path = Module.gwo<string>(3096564557u);
        break;
      case LanguageType.Russia:
        table_path = Module.gwn<string>(3781550452u);
        wording_path = Module.gwn<string>(4137308802u);
        break;
      case LanguageType.Thai:
        table_path = Module.gwp<string>(3805658080u);
        wording_path = Module.gwm<string>(700238710u);
        break;
      case LanguageType.Turkish:
        table_path = Module.gwo<string>(3825211926u);
        wording_path = Module.gwm<string>(227767197u);
        break;
      case LanguageType.ChinaTC:
        table_path = Module.gwp<string>(3792715826u);
        wording_path = Module.gwm<string>(3784783304u);
        break;
      case LanguageType.KoreanHangul:
        table_path = Module.gwl<string>(1617373236u);
        wording_path = Module.gwp<string>(2869592351u);
        break;
      case LanguageType.German:
        table_path = Module.gwo<string>(230261723u);
        wording_path = Module.gwp<string>(1590161740u);
        break;
      case LanguageType.InternationalKey:
        table_path = Module.gwm<string>(2510618043u);
        wording_path = Module.gwo<string>(809248345u);
        break;

      default:
        break;
    }

    byte[] bytes;
    // Japanese needs no string table; every other language loads one from the zip or bundle
    // through LoadSystemBin.
    if (StringTable.languageType != LanguageType.Japanese)
    {
      bytes = LoadSystemBin(zip, datBundle, table_path);
      if (bytes != null)
      {
        StringTable.StringTableLoad(bytes, bytes.Length);
      }
      else
      {
        // When the table is missing, the language falls back to Japanese globally, but
        // wording_path was already chosen for the original language and is used below as it is.
        StringTable.languageType = LanguageType.Japanese;
      }
    }

    // The wording file is loaded for every language and parsed by StringTable.WordingDataLoad,
    // which receives dst and is awaited on parent.
    bytes = LoadSystemBin(zip, datBundle, wording_path);
    yield return parent.StartCoroutine(StringTable.WordingDataLoad(bytes, bytes.Length, dst));
  }

  /// <summary>
  /// バンドルの中にある各国言語の設定データを読み込むためのもの
  /// </summary>
  static IEnumerator BundleResourceLoadSetting(AssetBundleManager this_, MonoBehaviour parent, string file_path, Action<float> dst)
  {
    string err;
    UnityEngine.Object loadObj;
    LanguageType lt = StringTable.languageType;

    // The bundle path comes from the same Module lookup call that gives the InternationalKey table
    // path in BundleResourceLoadWording.
    string asset_path = Module.gwm<string>(2510618043u);
    this_.loadResourceTask((errorText, asset) => { err = errorText; loadObj = asset; }, asset_path);

    // Waits one frame at a time until IsContainsResourceCache reports asset_path; if it never
    // does, this coroutine never advances.
    while (AssetBundleManager.inst.IsContainsResourceCache(asset_path) == false)
    {
      yield return null;
    }

    // AssetBundleクラス
    var ForceLoadAssetBundle = (AssetBundleManager.inst.getBundle(asset_path) as AssetBundleManager.loadedBundle).bundle;

    byte[] bytes = null;
    // The default language settings are always loaded first and applied through
    // StringTable.SettingDataLoad; any language-specific file below is applied after them.
    TextAsset default_gbl_language_txt = (ForceLoadAssetBundle.LoadAsset("language/gbl_default_language.txt") as TextAsset);
    // A missing default file ends the coroutine before the removeResource call at the end, so the
    // bundle entry stays on this path.
    if (default_gbl_language_txt == null) { yield break; }
    bytes = default_gbl_language_txt.bytes;
    // Transforms the bytes in place: every byte other than 9 and 10 is XORed with 91, and those
    // two values pass through unchanged. Running the same loop again restores the input.
    for (int i = 0; i < bytes.Length; i++) { if ((int)bytes[i] != 9 && (int)bytes[i] != 10) { bytes[i] = (byte)((int)bytes[i] ^ 91); } };
    SettingData SettingDataEnglish = new SettingData();
    // LoadBinaryFile receives the TextAsset itself, not the bytes array transformed on the line
    // above.
    SettingDataEnglish.LoadBinaryFile((UnityEngine.TextAsset)default_gbl_language_txt);
    StringTable.SettingDataLoad(SettingDataEnglish);

    // ChinaTC, KoreanHangul, French and InternationalKey each load their own gbl_setting_general
    // file, transform it the same way and apply it after the default; other languages keep the
    // default settings only. A missing file ends the coroutine before the removal at the end.
    if (LanguageType.ChinaTC          == StringTable.languageType) { TextAsset gbl_setting_general_txt_china_tc     = (ForceLoadAssetBundle.LoadAsset("language/gbl_setting_general.txt.china_tc") as TextAsset); if (gbl_setting_general_txt_china_tc     == null) { yield break; } bytes = gbl_setting_general_txt_china_tc.bytes;       for (int i = 0; i < bytes.Length; i++) { if ((int)bytes[i] != 9 && (int)bytes[i] != 10) { bytes[i] = (byte)((int)bytes[i] ^ 91); } }; SettingData SettingDataChinaTC         = new SettingData(); SettingDataChinaTC.LoadBinaryFile(gbl_setting_general_txt_china_tc);        StringTable.SettingDataLoad(SettingDataChinaTC);         }
    if (LanguageType.KoreanHangul     == StringTable.languageType) { TextAsset gbl_setting_general_txt_korean_hangul = (ForceLoadAssetBundle.LoadAsset("language/gbl_setting_general.txt.korean_hangul") as TextAsset); if (gbl_setting_general_txt_korean_hangul == null) { yield break; } bytes = gbl_setting_general_txt_korean_hangul.bytes; for (int i = 0; i < bytes.Length; i++) { if ((int)bytes[i] != 9 && (int)bytes[i] != 10) { bytes[i] = (byte)((int)bytes[i] ^ 91); } }; SettingData SettingDataKoreanHangul    = new SettingData(); SettingDataKoreanHangul.LoadBinaryFile(gbl_setting_general_txt_korean_hangul);   StringTable.SettingDataLoad(SettingDataKoreanHangul);    }
    if (LanguageType.French           == StringTable.languageType) { TextAsset gbl_setting_general_txt_french        = (ForceLoadAssetBundle.LoadAsset("language/gbl_setting_general.txt.french") as TextAsset);        if (gbl_setting_general_txt_french        == null) { yield break; } bytes = gbl_setting_general_txt_french.bytes;        for (int i = 0; i < bytes.Length; i++) { if ((int)bytes[i] != 9 && (int)bytes[i] != 10) { bytes[i] = (byte)((int)bytes[i] ^ 91); } }; SettingData SettingDataFrench           = new SettingData(); SettingDataFrench.LoadBinaryFile(gbl_setting_general_txt_french);           StringTable.SettingDataLoad(SettingDataFrench);          }
    // InternationalKey loads the .english variant rather than a file named after its own key.
    if (LanguageType.InternationalKey == StringTable.languageType) { TextAsset gbl_setting_general_txt_english     = (ForceLoadAssetBundle.LoadAsset("language/gbl_setting_general.txt.english") as TextAsset);     if (gbl_setting_general_txt_english     == null) { yield break; } bytes = gbl_setting_general_txt_english.bytes;     for (int i = 0; i < bytes.Length; i++) { if ((int)bytes[i] != 9 && (int)bytes[i] != 10) { bytes[i] = (byte)((int)bytes[i] ^ 91); } }; SettingData SettingDataEnglish2          = new SettingData(); SettingDataEnglish2.LoadBinaryFile(gbl_setting_general_txt_english);          StringTable.SettingDataLoad(SettingDataEnglish2);        }

    // アンロード
    this_.removeResource(asset_path);
  }
#endregion
}

using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using Debug = UnityEngine.Debug;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AcShopManager : MonoBehaviour
{
    private static bool m_IsTaskingReceiptConsume = false;
    public static bool ignore_ac_shop = false;

    public enum ProductType
    {
        All = 0,
        Campaign,
        Recommend,
        Beginner,
        Voice = 5,
        Emotion,
        Furniture,

        Max,
    };

    private LoadingWindow m_LoadingBar;

    // ガシャWeb表示用の全ガシャリビジョン文字列
    private string m_WebGachaRevision;

    private bool m_IsGachaLoaded;

    private bool m_IsItemLoaded;

    // 遷移するタブ画面の初期選択するカテゴリ
    private AcShopTopWindow.AcShopCategory m_DefaultCategory;

    // 遷移ヘッドラインの指定商品ID
    private int? m_DefaultProductID;

    private MyRoomEnter.IRoomOpenStatusAcquisition m_myroom_open_status;

    public DateTime acShopStartTime;

    private Action<GameConstants.WindowResult> m_Result;

    public static GameObject Create(Action<GameConstants.WindowResult> result, AcShopTopWindow.AcShopCategory def_category = AcShopTopWindow.AcShopCategory.SALE_ID, int? def_pro_id = null)
    {
        if (AvabelSetting.Instance.StopNewAcShop)
        {
            GameObject cInst = new GameObject("ACShopManager");
            AcShopManager compAcShop = cInst.AddComponent<AcShopManager>();
            compAcShop.m_Result = result;
            compAcShop.m_DefaultCategory = def_category;
            compAcShop.m_DefaultProductID = def_pro_id;
            return cInst;
        }

        PaidShop.PaidShopCategory category;
        switch (def_category)
        {
            case AcShopTopWindow.AcShopCategory.AVA_GACHA_ID: category = PaidShop.PaidShopCategory.AvatarGacha; break;
            case AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID: category = PaidShop.PaidShopCategory.ItemGacha; break;
            case AcShopTopWindow.AcShopCategory.EQUIP_GACHA_ID: category = PaidShop.PaidShopCategory.EquipGacha; break;

            case AcShopTopWindow.AcShopCategory.SALE_ID:
            case AcShopTopWindow.AcShopCategory.RECOMMEND_ID:
            case AcShopTopWindow.AcShopCategory.FREE_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.TICKET_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.VOICE_GACHA_ID:
                category = PaidShop.PaidShopCategory.Pickup; break;

            case AcShopTopWindow.AcShopCategory.BEGINNER_ID: category = PaidShop.PaidShopCategory.Beginner; break;

            case AcShopTopWindow.AcShopCategory.PET_ID:
            case AcShopTopWindow.AcShopCategory.EVENT_ID:
            case AcShopTopWindow.AcShopCategory.EMOTION_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.FURNITURE_GACHA_ID:
                category = PaidShop.PaidShopCategory.Other; break;

            default: category = PaidShop.PaidShopCategory.Pickup; break;
        }

        return PaidShop.PaidShopManager.Create(result, category, def_pro_id).gameObject;
    }

    //=========================================================================

    private static AcShopManager m_Inst;
    private AcShopTopWindow m_AcShopTopWindow;
    private AcShopSetting m_AcShopSetting;
    private AcShopSetting m_CacheAcShopSetting;
    private GachaImage[] m_GachaImgs;
    private GachaImage[] m_CacheGachaImgs;

    //ガシャ関連
    private GachaInfoDatas m_GachaInfoDatas;
    private readonly string GachaInfoSaveDataVersion = "1.0.0";

    //商品関連
    private ACShopProductData[] m_ProductData;                              //ゲーム内商品情報
    private ACShopProductData[] m_CampaignProductData;                      //キャンペーンサーチ用データ
    private ACShopProductData[] m_RecommendProductData;                     //ピックアップ、オススメサーチ用データ
    private ACShopProductData[] m_BeginnerProductData;                      //初心者商品情報
    private ACShopProductData[] m_VoiceProductData;                         //ワールドボイス商品情報
    private ACShopProductData[] m_EmotionProductData;                       //エモーション商品情報
    private ACShopProductData[] m_FurnitureProductData;                     //家具アイテム商品情報
    private int m_NumGem;                                                   //AC-Fcash残高
    private int m_NumTicket;                                                //AVAベリー残高
    private PlayerInfo[] m_AccountPlayerInfos;                              //任意プレイヤー情報（タブ上部に出現するキャラアイコン）
    private bool m_IsClick;                                                 //デバイスの入力を許可していい状態ならTrue
    private bool m_IsBackKeyEnable;                                         //バックキーが使われていないならTrue
    private bool m_IsTarnedFreeGacha;                                       //無料回数を使ったならTrue

    //Path関連
    private readonly string AC_SETTIMG_ZIP_CHACHE_PATH =
#if UNITY_IOS
        "AcSettingCache_{0}.zip";
#else
        "AcSettingCache_{0}";
#endif

    private readonly string GACHA_INFO_DATA_PATH =
#if UNITY_IOS
        "GachaInfoCache_{0}.xml";
#else
        "GachaInfoCache_{0}";
#endif

    private readonly string AC_SETTIMG_CHACHE_PATH = "AcSettingCache_{0}.xml";
    private readonly string SETTING_ZIP_FILE_PATH = "ac_setting_{0}";
    private readonly string AC_SETTING_XML_FILE_PATH = "/ac_setting_{0}.xml";
    private readonly string GACHA_SETTING_XML_FILE_PATH = "/gacha_setting.xml";

    private readonly byte MAX_PROGRESS_CNT = 7;

    public static AcShopManager Inst
    {
        get { return m_Inst; }
        set { m_Inst = value; }
    }

    public AcShopTopWindow _AcShopTopWindow
    {
        get { return m_AcShopTopWindow; }
        set { m_AcShopTopWindow = value; }
    }
    public AcShopSetting _AcShopSetting { get { return m_AcShopSetting; } }
    public AcShopSetting CacheAcShopSetting { get { return m_CacheAcShopSetting; } }

    public GachaImage[] _GachaImgs { get { return m_GachaImgs; } }
    public GachaImage[] CacheGachaImgs { get { return m_CacheGachaImgs; } }
    //ガシャ情報
    public GachaInfoDatas _GachaInfoDatas{ get{ return m_GachaInfoDatas; } }

    //サーバーから取得した商品情報
    public ACShopProductData[] _ProductData { get { return m_ProductData; } }
    public ACShopProductData[] _CampaignProductData { get { return m_CampaignProductData; } }
    public ACShopProductData[] _RecommendProductData { get { return m_RecommendProductData; } }
    public ACShopProductData[] _BeginnerProductData { get { return m_BeginnerProductData; } }
    public ACShopProductData[] _VoiceProductData { get { return m_VoiceProductData; } }
    public ACShopProductData[] _EmotionProductData { get { return m_EmotionProductData; } }
    public ACShopProductData[] _FurnitureProductData { get { return m_FurnitureProductData; } }

    //残高
    public int NumGem { get { return m_NumGem; } set { m_NumGem = value; } }
    public int NumTicket { get { return m_NumTicket; } set { m_NumTicket = value; } }
    //キャラアイコンのプレイヤー情報
    public PlayerInfo[] AccountPlayerInfos { get { return m_AccountPlayerInfos; } }

    public bool IsClick { get { return m_IsClick; } set { m_IsClick = value; } }
    public bool IsBackKeyEnable { get { return m_IsBackKeyEnable; } set { m_IsBackKeyEnable = value; } }
    public void SetClickOnOff(bool OnOff)
    {
        if (OnOff)
        {
            m_IsClick = true;
            m_IsBackKeyEnable = true;
        }
        else
        {
            m_IsClick = false;
            m_IsBackKeyEnable = false;
        }
    }
    public bool IsTarnedFreeGacha { get { return m_IsTarnedFreeGacha; } set { m_IsTarnedFreeGacha = value; } }
    public string LanguageEndCode { get { return CommonUtilBase.GetSuffixOnLocale(StringTable.languageType); } }

    //=========================================================================

    // ゲーム内商品情報検索(m_ProductDataからgame_idを探す)
    public ACShopProductData GetProductDataByGameID(int game_id)
    {
        ACShopProductData productData = null;

        for (int i = 0; productData == null && i < m_ProductData.Length; i++)
        {
            ACShopProductData data = m_ProductData[i];

            if (data.game_id == game_id)
            {
                productData = data;
            }
        }

        return productData;
    }

    // ゲーム内商品情報検索(m_CampaignProductDataからgame_idを探す)
    public ACShopProductData GetCampaignProductDataByGameID(int game_id)
    {
        ACShopProductData productData = null;

        for (int i = 0; productData == null && i < m_CampaignProductData.Length; i++)
        {
            ACShopProductData data = m_CampaignProductData[i];

            if (data.game_id == game_id)
            {
                productData = data;
            }
        }

        return productData;
    }

    // サーバアイコン情報検索(m_GachaImgから引数で来たiconIDを持つGachaImageを探す)
    public GachaImage GetGachaImgByIconID(int icon_id)
    {
        GachaImage gachaImg = null;
        for (int i = 0; i < m_GachaImgs.Length; i++)
        {
            gachaImg = m_GachaImgs[i];
            if (gachaImg != null)
            {
                if (gachaImg.id == icon_id)
                {
                    return gachaImg;
                }
            }
        }

        return null;
    }

    // キャッシュのアイコン情報を返す
    public GachaImage GetCacheGachaImgByIconID(int icon_id)
    {
        if (m_CacheGachaImgs != null)
        {
            GachaImage gachaImg = null;
            GachaImage[] values = m_CacheGachaImgs;
            for (int i = 0; i < values.Length; i++)
            {
                gachaImg = values[i];
                if (gachaImg != null)
                {
                    if (gachaImg.id == icon_id)
                    {
                        return gachaImg;
                    }
                }
            }
        }

        return null;
    }

    // キャッシュのカテゴリ情報を返す
    public AcShopTopCategory GetCacheTopCategory(int id)
    {
        if (m_CacheAcShopSetting != null)
        {
            if (id > 0)
            {
                if (m_CacheAcShopSetting.categories != null)
                {
                    if (id <= m_CacheAcShopSetting.categories.Length)
                    {
                        AcShopTopCategory topCategory = null;
                        AcShopTopCategory[] categories = m_CacheAcShopSetting.categories;
                        for (int i = 0; i < categories.Length; i++)
                        {
                            topCategory = categories[i];
                            if (topCategory != null)
                            {
                                if (topCategory.id == id)
                                {
                                    return topCategory;
                                }
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    // キャッシュのバナー情報を返す
    public AcShopTopBanner GetCacheTopBanner(int idx)
    {
        if (m_CacheAcShopSetting != null)
        {
            if (m_CacheAcShopSetting.banner != null)
            {
                if (idx >= 0)
                {
                    if (idx < m_CacheAcShopSetting.banner.Length)
                    {
                        return m_CacheAcShopSetting.banner[idx];
                    }
                }
            }
        }

        return null;
    }

    private void Awake()
    {
        m_Inst = this;

        NetManager.inst.isAcShopReading = true;
        if (NetManager.inst.isLogin)
        {
            UIManager.MainUIVisible = false;
        }

        try
        {
            var folder_path = UnityEngine.Application.temporaryCachePath + StringTable.Table_Folder_Local_Language;
            if (Directory.Exists(folder_path)) Directory.Delete(folder_path, true);

            var folder_path_ex = UnityEngine.Application.temporaryCachePath + StringTable.Table_Folder_Local_Language_Ex;
            if (Directory.Exists(folder_path_ex)) Directory.Delete(folder_path_ex, true);

            if (File.Exists(UnityEngine.Application.temporaryCachePath + AC_SETTIMG_ZIP_CHACHE_PATH))
                File.Delete(UnityEngine.Application.temporaryCachePath + AC_SETTIMG_ZIP_CHACHE_PATH);
        }
        catch (Exception) { }

        m_myroom_open_status = new AcShopMyRoomOpenStatusAcquisition();
    }

    private IEnumerator Start()
    {
        yield return m_myroom_open_status.UpdateStart(() => { });
        yield return Init();
        if (m_AcShopTopWindow == null)
        {
            yield break;
        }
        yield return AccountingInitTask();
    }

    private IEnumerator Init()
    {
        byte prog_cnt = 0;
        float prev_time;
        bool result = true;
        string error = null;
        bool isMaintenance = false;

        m_LoadingBar = LoadingWindow.Create();
        m_LoadingBar.SetACShopLoadMode();
        prev_time = Time.time;

        // キャッシュ用フォルダを作成する
        try
        {
            string path = string.Format(UnityEngine.Application.temporaryCachePath + "/AcShopBanner_{0}", LanguageEndCode);
            if (!File.Exists(path)) Directory.CreateDirectory(path);

            path = string.Format(UnityEngine.Application.temporaryCachePath + "/AcShopIcon_{0}", LanguageEndCode);
            if (!File.Exists(path)) Directory.CreateDirectory(path);

            path = string.Format(UnityEngine.Application.temporaryCachePath + "/AcShopGacha_{0}", LanguageEndCode);
            if (!File.Exists(path)) Directory.CreateDirectory(path);
        }
        catch { }

        yield return ACShopWindowManager.GetIsACShopMaintenance((isMainte, err) =>
        {
            error = err;
            isMaintenance = isMainte;
        }, this);

        NextProgress(ref prog_cnt, ref prev_time);

        if (isMaintenance)
        {
            CloseTask(StringTable.GetStringTable(StringTable.Table_Maintenance_TitleUI1), StringTable.GetStringTable(StringTable.Table_Maintenance_TextUI1));
            yield break;
        }

        if (error != null)
        {
            CloseTask(StringTable.GetStringTable(StringTable.Table_Communicate_Error_TitleUI1), StringTable.GetStringTable(StringTable.Table_Communicate_Error_TextUI1));
            yield break;
        }

        // サーバー時刻の取得
        bool isNotAuthLogin = !NetManager.inst.isAuthLogin;
        if (isNotAuthLogin)
        {
            yield return NetManager.inst.StartAuth();
        }

        acShopStartTime = DateTime.Now;
        yield return CommonApi.GetServerTimeOnLocale((DateTime t) =>
        {
            acShopStartTime = t;
        });

        if (isNotAuthLogin)
        {
            NetManager.inst.EndAuth();
        }

        // 設定zipの読込
        result = true;
        yield return LoadSettingZip((res) =>
        {
            result = res;
        });

        if (!result)
        {
            CloseTask(StringTable.GetStringTable(StringTable.Table_Communicate_Error_TitleUI1), StringTable.GetStringTable(StringTable.Table_Communicate_Error_TextUI1));
            yield break;
        }

        NextProgress(ref prog_cnt, ref prev_time);

        // ガシャリビジョンの取得
        error = null;
        string revision_path = GachaWindowManager.GetGachaRevisionPath();
        yield return WWWUtil.LoadWWW(
            (string err, string text) =>
            {
                error = err;
                m_WebGachaRevision = text;
            },
            revision_path,
            new byte[1], new Dictionary<string, string> {
                { Net.PacketDefine.HeaderPropertyAAS, "YOUR_REQUEST_HEADER_VALUE" },
            }, 30f, 6);

        NextProgress(ref prog_cnt, ref prev_time);

        if (error != null || m_WebGachaRevision == null)
        {
            CloseTask(StringTable.GetStringTable(StringTable.Table_Communicate_Error_TitleUI1), StringTable.GetStringTable(StringTable.Table_Communicate_Error_TextUI1));
            yield break;
        }

        // ガシャ情報
        result = false;
        yield return InitGachaInfo((res) =>
        {
            result = res;
        });

        if (!result)
        {
            yield break;
        }

        NextProgress(ref prog_cnt, ref prev_time);

        // 商品情報
        result = false;
        yield return InitItemInfo((res) =>
        {
            result = res;
        });

        if (!result)
        {
            yield break;
        }

        NextProgress(ref prog_cnt, ref prev_time);

        if (NetManager.inst.isLogin)
        {
            yield return GetCharacterInfo();
        }

        yield return new WaitWhile(() => !SceneManager.dlAssetBundle.IsDoneLoadSysmotion);

        NextProgress(ref prog_cnt, ref prev_time);

        // 表示できないバナーを取り除く
        var banners = new List<AcShopTopBanner>(m_AcShopSetting.banner);
        for (int i = 0; i < banners.Count; i++)
        {
            if (banners[i].is_gacha)
            {
                if (m_GachaInfoDatas.GetInfoByIconID(banners[i].icon_id) == null)
                {
                    banners.RemoveAt(i);
                    i--;
                }
            }
            else if (banners[i].category_id == 3)
            {
                if (GetCampaignProductDataByGameID(banners[i].icon_id) == null)
                {
                    banners.RemoveAt(i);
                    i--;
                }
            }
            else
            {
                if (GetProductDataByGameID(banners[i].icon_id) == null)
                {
                    banners.RemoveAt(i);
                    i--;
                }
            }
        }
        m_AcShopSetting.banner = banners.ToArray();
        banners = null;

        // 指定商品がバナーに無い場合は指定を外す
        if (m_DefaultCategory == AcShopTopWindow.AcShopCategory.SALE_ID && m_DefaultProductID.HasValue)
        {
            bool is_found = false;
            AcShopTopBanner[] top_banners = m_AcShopSetting.banner;
            for (int i = 0; i < top_banners.Length; i++)
            {
                AcShopTopBanner banner = top_banners[i];
                if (!banner.is_gacha && banner.icon_id == m_DefaultProductID.Value)
                {
                    is_found = true;
                    break;
                }
            }

            if (!is_found)
            {
                m_DefaultProductID = null;
            }
        }

        // 初期カテゴリに表示できる商品が無い場合はセールを表示する
        bool is_gacha_category;
        switch (m_DefaultCategory)
        {
            case AcShopTopWindow.AcShopCategory.SALE_ID:
            case AcShopTopWindow.AcShopCategory.RECOMMEND_ID:
            case AcShopTopWindow.AcShopCategory.AVA_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.EQUIP_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.FREE_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.EVENT_ID:
            case AcShopTopWindow.AcShopCategory.TICKET_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.BEGINNER_ID:
            case AcShopTopWindow.AcShopCategory.PET_ID:
            case AcShopTopWindow.AcShopCategory.VOICE_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.EMOTION_GACHA_ID:
            case AcShopTopWindow.AcShopCategory.FURNITURE_GACHA_ID:
                is_gacha_category = true;
                break;
            default:
                is_gacha_category = false;
                break;
        }

        if (is_gacha_category && !ExistCategoryGacha(m_DefaultCategory))
        {
            m_DefaultCategory = AcShopTopWindow.AcShopCategory.SALE_ID;
            m_DefaultProductID = null;
        }

        m_AcShopTopWindow = AcShopTopWindow.Create(m_DefaultCategory, m_DefaultProductID);

        if (m_LoadingBar != null)
        {
            Destroy(m_LoadingBar.gameObject);
        }
    }

    private bool ExistCategoryGacha(AcShopTopWindow.AcShopCategory targetCategory)
    {
        bool ret = false;

        switch (targetCategory)
        {
            case AcShopTopWindow.AcShopCategory.AVA_GACHA_ID:
                ret = m_GachaInfoDatas.AvatarDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.FURNITURE_GACHA_ID:
                ret = m_GachaInfoDatas.FurnitureDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.VOICE_GACHA_ID:
                ret = m_GachaInfoDatas.VoiceDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.EMOTION_GACHA_ID:
                ret = m_GachaInfoDatas.EmotionDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID:
                ret = m_GachaInfoDatas.ItemDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.SALE_ID:
                ret = m_GachaInfoDatas.CampaignDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.RECOMMEND_ID:
                ret = m_RecommendProductData.Length > 0;
                break;
            case AcShopTopWindow.AcShopCategory.EQUIP_GACHA_ID:
                ret = m_GachaInfoDatas.EquipDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.PET_ID:
                ret = m_GachaInfoDatas.PetDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.FREE_GACHA_ID:
                ret = m_GachaInfoDatas.FreeDetailInfo != null;
                break;
            case AcShopTopWindow.AcShopCategory.EVENT_ID:
                ret = m_GachaInfoDatas.EventDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.TICKET_GACHA_ID:
                ret = m_GachaInfoDatas.TicketDetails.Count > 0;
                break;
            case AcShopTopWindow.AcShopCategory.BEGINNER_ID:
                ret = m_GachaInfoDatas.BeginnerDetails.Count > 0;
                break;
        }

        return ret;
    }

    // ガシャ情報初期化処理
    public IEnumerator InitGachaInfo(Action<bool> dst)
    {
        if (m_IsGachaLoaded)
        {
            dst(true);
            yield break;
        }

        // 保存済みのガシャ情報がリビジョンと一致していればそれを使う
        m_GachaInfoDatas = CommonUtilBase.LoadFromXml<GachaInfoDatas>(Application.temporaryCachePath + string.Format(GACHA_INFO_DATA_PATH, LanguageEndCode));
        bool is_cached = m_GachaInfoDatas != null
            && !string.IsNullOrEmpty(m_GachaInfoDatas.SaveDataVersion)
            && m_GachaInfoDatas.SaveDataVersion == GachaInfoSaveDataVersion
            && m_WebGachaRevision == m_GachaInfoDatas.Revision;

        if (!is_cached)
        {
            m_GachaInfoDatas = new GachaInfoDatas();

            if (m_LoadingBar == null)
            {
                CommonUtilBase.CreateConnectDialog();
            }

            GachaDetailInfo[] infos = null;
            bool get_res = false;
            yield return GachaWindowManager.GetGachaDetailList((arg1, arg2) =>
            {
                infos = arg1;
                get_res = arg2;
            }, "", string.Empty, string.Empty, 0, this);

            CommonUtilBase.DeleteConnectDialog();

            if (!get_res)
            {
                dst(false);
                CloseTask(StringTable.GetStringTable(StringTable.Table_Communicate_Error_TitleUI1), StringTable.GetStringTable(StringTable.Table_Communicate_Error_TextUI1));
                yield break;
            }

            var actList = new List<GachaDetailInfo>();     //キャンペーン商品
            var avaList = new List<GachaDetailInfo>();     //アバターガシャ
            var itmList = new List<GachaDetailInfo>();     //アイテムガシャ
            var equList = new List<GachaDetailInfo>();     //装備ガシャ
            var evnList = new List<GachaDetailInfo>();     //イベントガシャ
            var tktList = new List<GachaDetailInfo>();     //チケットガシャ
            var begList = new List<GachaDetailInfo>();     //初心者向けガシャ
            var petList = new List<GachaDetailInfo>();     //仲間ガシャ
            var vceList = new List<GachaDetailInfo>();     //ボイスガシャ
            var emoList = new List<GachaDetailInfo>();     //エモーションガシャ
            var fnmList = new List<GachaDetailInfo>();     //家具ガシャ

            GachaDetailInfo gacha_detail_info = null;     //無料チケットガシャ

            if (infos != null && infos.Length > 0)
            {
                for (int i = 0; i < infos.Length; i++)
                {
                    //チケットが使えるガシャ
                    GachaSet[] gacha_sets = infos[i].gacha_set;
                    foreach (GachaSet gacha_set in gacha_sets)
                    {
                        if (gacha_set.is_ticket_available)
                        {
                            tktList.Add(infos[i]);
                            break;
                        }
                    }

                    if (infos[i].recommend_flag)
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Recommend;
                    }
                    else if (infos[i].campaign_flag)
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Campaign;
                        actList.Add(infos[i]);
                    }
                    else if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Ava))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Avatar;
                        avaList.Add(infos[i]);
                    }
                    else if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Equip))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Equip;
                        equList.Add(infos[i]);
                    }
                    else if (infos[i].IsFurnitureCategory())
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Furniture;
                        fnmList.Add(infos[i]);
                    }
                    else
                    //仲間ガシャ
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Pet))
                    {
                        infos[i].category_no = (byte)GetGachaCategoryNo(infos[i].category);
                        petList.Add(infos[i]);
                    }
                    else
                    //ボイスガシャ
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Voice))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Voice;
                        vceList.Add(infos[i]);
                    }
                    else
                    //エモーションガシャ
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Emotion))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Emotion;
                        emoList.Add(infos[i]);
                    }
                    else
                    //家具ガシャ
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Furniture))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Furniture;
                        fnmList.Add(infos[i]);
                    }
                    else
                    //アイテムガシャ
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Item))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Item;
                        itmList.Add(infos[i]);
                    }
                    else
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_FreeTicket))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Free;
                        gacha_detail_info = infos[i];
                    }
                    else
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Event))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Event;
                        evnList.Add(infos[i]);
                    }
                    else
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Ticket))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.Ticket;
                        tktList.Add(infos[i]);
                    }
                    else
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Begginer))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.BeginnerAvatar;
                        begList.Add(infos[i]);
                    }
                    else
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Begginer_Pet))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.BeginnerPet;
                        begList.Add(infos[i]);
                    }
                    else
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_Begginer_Equip))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.BeginnerEquip;
                        begList.Add(infos[i]);
                    }
                    else
                    //WEBサイト
                    if (infos[i].category == StringTable.GetStringTable(StringTable.Table_Category_WebView))
                    {
                        infos[i].category_no = (byte)GachaWindowManager.GachaCategory.WebView;
                    }
                }
            }

            if (gacha_detail_info != null)
            {
                m_IsTarnedFreeGacha = gacha_detail_info.free_remaining <= 0;
            }

            // ガシャ情報をカテゴリ分けする
            m_GachaInfoDatas.SetData(
                m_WebGachaRevision,
                actList.ToArray(),
                avaList.ToArray(),
                itmList.ToArray(),
                equList.ToArray(),
                evnList.ToArray(),
                tktList.ToArray(),
                begList.ToArray(),
                petList.ToArray(),
                vceList.ToArray(),
                emoList.ToArray(),
                fnmList.ToArray(),
                gacha_detail_info,
                m_myroom_open_status.is_opened
                );
        }

        // myroom open情報更新
        m_GachaInfoDatas.UpdateByPurchaseEndDate();
        m_GachaInfoDatas.is_opened_myroom = m_myroom_open_status.is_opened;

        m_IsGachaLoaded = true;

        dst(true);
    }

    // ガシャカテゴリステータスを返す
    private GachaWindowManager.GachaCategory GetGachaCategoryNo(string category)
    {
        GachaWindowManager.GachaCategory categoryNum = GachaWindowManager.GachaCategory.Non;

        if (category == StringTable.GetStringTable(StringTable.Table_Category_Avatar_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Avatar;
        }
        else
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Item_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Item;
        }
        else
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Equip_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Equip;
        }
        else
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Free_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Free;
        }
        else
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Web_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.WebView;
        }
        else
        //仲間ガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Pet_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Pet;
        }
        else
        //ボイスガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Voice_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Voice;
        }
        else
        //エモーションガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Emotion_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Emotion;
        }
        else
        //家具ガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Furniture_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.Furniture;
        }
        else
        //初心者向けアバターガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Begginer_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.BeginnerAvatar;
        }
        else
        //初心者向け仲間ガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Begginer_Pet_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.BeginnerPet;
        }
        else
        //初心者向け装備ガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Begginer_Equip_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.BeginnerEquip;
        }
        else
        //初心者向けアイテムガシャ
        if (category == StringTable.GetStringTable(StringTable.Table_Category_Begginer_Item_Gacha))
        {
            categoryNum = GachaWindowManager.GachaCategory.BeginnerItem;
        }

        return categoryNum;
    }

    // 商品情報初期化処理
    public IEnumerator InitItemInfo(Action<bool> dst)
    {
        if (m_IsItemLoaded)
        {
            dst(true);
            yield break;
        }

        int page = 0;
        bool get_res = false;

        if (m_LoadingBar == null)
        {
            CommonUtilBase.CreateConnectDialog();
        }

        yield return ACShopWindowManager.GetProductNum((arg1, arg2) =>
        {
            page = arg1;
            get_res = arg2;
        }, this);

        if (!get_res)
        {
            dst(false);
            CloseTask(StringTable.GetStringTable(StringTable.Table_Communicate_Error_TitleUI1), StringTable.GetStringTable(StringTable.Table_Communicate_Error_TextUI1));
            yield break;
        }

        var items = new List<ACShopProductData>();
        var campaign = new List<ACShopProductData>();
        var recommend = new List<ACShopProductData>();
        var beginner = new List<ACShopProductData>();
        var voice = new List<ACShopProductData>();
        var emotion = new List<ACShopProductData>();
        var furniture = new List<ACShopProductData>();

        for (int i = 1; i <= page; i++)
        {
            get_res = false;
            yield return ACShopWindowManager.GetProduct((arg1, arg2) =>
            {
                get_res = arg2;

                if (get_res && arg1 != null)
                {
                    items.AddRange(arg1[0]);
                    campaign.AddRange(arg1[1]);
                    recommend.AddRange(arg1[2]);
                    beginner.AddRange(arg1[3]);
                    voice.AddRange(arg1[5]);
                    emotion.AddRange(arg1[6]);
                    furniture.AddRange(arg1[7]);
                }
            }, i, this);

            if (!get_res)
            {
                dst(false);
                CloseTask(StringTable.GetStringTable(StringTable.Table_Communicate_Error_TitleUI1), StringTable.GetStringTable(StringTable.Table_Communicate_Error_TextUI1));
                yield break;
            }
        }

        m_ProductData = items.ToArray();
        m_RecommendProductData = recommend.ToArray();
        m_CampaignProductData = campaign.ToArray();
        m_BeginnerProductData = beginner.ToArray();
        m_VoiceProductData = voice.ToArray();
        m_EmotionProductData = emotion.ToArray();
        m_FurnitureProductData = furniture.ToArray();

        m_IsItemLoaded = true;

        dst(true);

        // 接続終了
        CommonUtilBase.DeleteConnectDialog();
    }

    // キャラアイコン情報
    private IEnumerator GetCharacterInfo()
    {
        NetManager net = NetManager.inst;
        PacketRecieveHandler reciever = null;
        ChrListResponsePacket chrListPacket = null;

        yield return net.StartAuth();

        var chrAvatar2Packets = new List<ChrAvatar2ResponsePacket>();

        reciever = new PacketRecieveHandler((paketType, packet) =>
        {
            if (paketType == PacketType.CHR_AVATAR2_RESPONSE)
            {
                chrAvatar2Packets.Add((ChrAvatar2ResponsePacket)packet);
            }
        });

        net.packetRecieveEvent += reciever;

        yield return NetManager.inst.ExchangePacket<ChrListResponsePacket>((obj) =>
        {
            chrListPacket = obj;
        }, new ChrListRequestPacket());

        int recvNum = chrListPacket.inChrNum;

        // アバター情報が揃うまで待つ
        while (chrAvatar2Packets.Count < recvNum)
        {
            yield return null;
        }

        net.packetRecieveEvent -= reciever;

        m_AccountPlayerInfos = null;
        if (recvNum > 0)
        {
            m_AccountPlayerInfos = new PlayerInfo[recvNum];

            for (int i = 0; i < recvNum; i++)
            {
                m_AccountPlayerInfos[i].SetInfo(chrListPacket.inCharaInfo[i]);
            }

            for (int i = 0; i < recvNum; i++)
            {
                m_AccountPlayerInfos[i].SetInfo(chrAvatar2Packets[i]);
            }
        }

        net.EndAuth();
    }

    public static AvatarDisplay GetAvatarDisplayFromCharacterInfo(PlayerInfo info)
    {
        return new AvatarDisplay (info);
    }

    public static AvatarDisplay CreateDefaultAvatar(int sex_no)
    {
        return AvatarUtil.CreateDefaultAvatar(sex_no);
    }

    // 課金初期化
    private IEnumerator AccountingInitTask()
    {
        bool isSuccess = false;
        yield return BillingUtil.InitBilling((isSuc) =>
        {
            isSuccess = isSuc;
        }, this);

        if (!isSuccess)
        {
            yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
            Close();
            yield break;
        }

        //実行中だったら、処理を止める
        if (m_IsTaskingReceiptConsume)
        {
            yield break;
        }

        if (BillingUtil.ExistUnpaidReceipt())
        {
            yield return ACShopWindowManager.ConsumeReceiptTask();
            yield return m_AcShopTopWindow.UpdateCoinInfo();
        }
    }

    /// <summary>
    /// 未処理のレシートが残っていた場合は、処理を実行するタスクをスタートさせる。
    /// </summary>
    /// <returns>The process.</returns>
    public IEnumerator ConsumeReceiptCheckAndStart()
    {
        //実行中だったら、処理を止める
        if (m_IsTaskingReceiptConsume)
        {
            yield break;
        }

        if (BillingUtil.ExistUnpaidReceipt())
        {
            yield return GameSystem.inst.StartCoroutine(ACShopWindowManager.ConsumeReceiptTask());
            yield return m_AcShopTopWindow.UpdateCoinInfo();
        }
    }

    // 価格情報更新
    public IEnumerator UpdateCoinInfo(Action<int, int> dst)
    {
        bool get_res = false;
        yield return GachaWindowManager.GetCoinInfo((coin, point, res) =>
        {
            m_NumGem = coin;
            m_NumTicket = point;
            get_res = res;
        }, this);

        if (!get_res)
        {
            OkWindowExec.Create((arg) =>
            {
                Close();
            }, StringTable.SystemUI38, StringTable.SystemUI1, true, false);

            dst(0, 0);
            yield break;
        }

        dst(m_NumGem, m_NumTicket);
    }

    private void NextProgress(ref byte prog_cnt, ref float prev_time)
    {
        if (m_LoadingBar == null)
        {
            return;
        }

        prog_cnt++;

        float newprog = prog_cnt / (float)MAX_PROGRESS_CNT;

        m_LoadingBar.SetProgress(newprog);

        prev_time = Time.time;
    }

    public void Close()
    {
        if (m_GachaInfoDatas != null)
        {
            m_GachaInfoDatas.SaveDataVersion = GachaInfoSaveDataVersion;

            this.SaveXmlData(Application.temporaryCachePath + string.Format(GACHA_INFO_DATA_PATH, LanguageEndCode), m_GachaInfoDatas);
        }

        BillingUtil.CloseBilling();

        if (m_AcShopTopWindow != null)
        {
            m_AcShopTopWindow.Close();
        }

        if (NetManager.inst.isLogin)
        {
            UIManager.MainUIVisible = true;
            SceneManager.invalidGamePlay = false;
        }

        CommonUtilBase.DeleteConnectDialog();
        CommonUtil.RemoveUITouchMask();

        m_Result(GameConstants.WindowResult.Ok);
        GameObject.DestroyImmediate(gameObject);
    }

    private void CloseTask(string title, string text)
    {
        if (m_LoadingBar != null)
        {
            Destroy(m_LoadingBar.gameObject);
        }

        OkWindowExec.Create((arg) =>
        {
            Close();
        }, title, text);
    }

    private void OnDestroy()
    {
        NetManager.inst.isAcShopReading = false;

        if (m_LoadingBar != null)
        {
            Destroy(m_LoadingBar.gameObject);
        }

        m_Inst = null;
        GameSystem.inst.soundConfig.Load();
    }

    private byte[] XmlLoadBin(ZipFile zip, string path)
    {
        if (zip != null)
        {
            ZipEntry tzipEntry = zip.GetEntry(path);
            if (tzipEntry != null)
            {
                byte[] ret = new byte[tzipEntry.Size];
                using (System.IO.Stream inputStream = zip.GetInputStream(tzipEntry))
                {
                    ICSharpCode.SharpZipLib.Core.StreamUtils.ReadFully(inputStream, ret);
                }
                return ret;
            }
        }
        return null;
    }

    //XMLをロード
    private IEnumerator LoadSettingZip(Action<bool> result)
    {
        string wwwError = null;
        byte[] wwwZipBytes = null;
        ZipFile zip = null;

        string zip_name = string.Format(SETTING_ZIP_FILE_PATH + ".zip", LanguageEndCode);
        string zip_url = string.Format("{0}aszip/" + zip_name, GameConstants.WebResURL, LanguageEndCode);

        yield return WWWUtil.LoadWWW(
            (string error, byte[] zip_bytes) =>
            {
                wwwError = error;
                wwwZipBytes = zip_bytes;
            },
            zip_url,
            new byte[1], new Dictionary<string, string> {
                { Net.PacketDefine.HeaderPropertyAAS, "YOUR_REQUEST_HEADER_VALUE" },
            }, 30f, 6);

        if (wwwZipBytes == null)
        {
            result(false);
            yield break;
        }

        LoadChacheZip();
        SaveZip(wwwZipBytes, Application.temporaryCachePath + string.Format(AC_SETTIMG_ZIP_CHACHE_PATH, LanguageEndCode));

        try
        {
            zip = new ZipFile(new MemoryStream(wwwZipBytes));
        }
        catch (Exception) { }

        // gacha_setting.xml
        string path_gacha_setting_xml = string.Format(SETTING_ZIP_FILE_PATH, LanguageEndCode) + string.Format(GACHA_SETTING_XML_FILE_PATH, LanguageEndCode);
        byte[] bytes_gacha_setting = XmlLoadBin(zip, path_gacha_setting_xml);
        if (bytes_gacha_setting == null)
        {
            result(false);
            yield break;
        }

        GachaImagesClass gacha_images = CommonUtilBase.LoadFromXmlBin<GachaImagesClass>(bytes_gacha_setting);
        m_GachaImgs = gacha_images.images;

        // ac_setting_xx.xml
        string path_setting_xml = string.Format(SETTING_ZIP_FILE_PATH, LanguageEndCode) + string.Format(AC_SETTING_XML_FILE_PATH, LanguageEndCode);
        byte[] bytes_setting = XmlLoadBin(zip, path_setting_xml);
        if (bytes_setting == null)
        {
            result(false);
            yield break;
        }

        m_AcShopSetting = CommonUtilBase.LoadFromXmlBin<AcShopSetting>(bytes_setting);

        result(true);
    }

    public void SaveXmlData<T>(string path, T obj)
    {
        try
        {
        XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
        StreamWriter writer = new StreamWriter(path, false, System.Text.Encoding.UTF8);
        XmlSerializer serializer = new XmlSerializer(typeof(T));

        serializer.Serialize(writer, obj, xsn);
        writer.Close();
        }
        catch (Exception)
        {
            try
            {
                File.Delete(path);
            }
            catch { }
        }
    }

    private void SaveZip(byte[] bytes, string path)
    {
        try
        {
            if (bytes != null)
                File.WriteAllBytes(path, bytes);
        }
        catch (Exception)
        {
            File.Delete(path);
        }
    }

    private void LoadChacheZip()
    {
        string path_AcSetting_zip = UnityEngine.Application.temporaryCachePath + string.Format(AC_SETTIMG_ZIP_CHACHE_PATH, LanguageEndCode);
        if (!File.Exists(path_AcSetting_zip))
        {
            return;
        }

        var bytes = File.ReadAllBytes(path_AcSetting_zip);
        if (bytes == null || bytes.Length == 0)
        {
            return;
        }

        ZipFile zip = null;
        try
        {
            zip = new ZipFile(new MemoryStream(bytes));
        }
        catch (Exception)
        {
            File.Delete(path_AcSetting_zip);
        }

        // ac_setting_xx.xml
        string path_setting_xml = string.Format(SETTING_ZIP_FILE_PATH, LanguageEndCode) + string.Format(AC_SETTING_XML_FILE_PATH, LanguageEndCode);
        byte[] bytes_setting = XmlLoadBin(zip, path_setting_xml);
        if (bytes_setting == null)
        {
            return;
        }

        m_CacheAcShopSetting = CommonUtilBase.LoadFromXmlBin<AcShopSetting>(bytes_setting);

        // gacha_setting.xml
        string path_gacha_setting_xml = string.Format(SETTING_ZIP_FILE_PATH, LanguageEndCode) + string.Format(GACHA_SETTING_XML_FILE_PATH, LanguageEndCode);
        byte[] bytes_gacha_setting = XmlLoadBin(zip, path_gacha_setting_xml);
        if (bytes_gacha_setting == null)
        {
            return;
        }

        GachaImagesClass gacha_images = CommonUtilBase.LoadFromXmlBin<GachaImagesClass>(bytes_gacha_setting);
        m_CacheGachaImgs = gacha_images.images;
    }

    public static void SaveImage(Texture2D tex, string path)
    {
        try
        {
            if (tex != null)
            {
                byte[] bytes = tex.EncodeToPNG();
                File.WriteAllBytes(path, bytes);
            }
        }
        catch (Exception)
        {
            File.Delete(path);
        }
    }
}

/*
 * Loads, caches and serves the gacha listings, opens gacha windows by category, and wraps the
 * gacha web API calls as coroutines. GetGachaInfos downloads a revision text and compares it with
 * the revision stored in the XML cache under the temporary cache path. When they differ, it
 * downloads the detail list, sorts the entries into per-category arrays and saves them through
 * SaveGachaData; when they match, it only rebuilds the campaign list from the cache. The static
 * Create* methods read that data through the static inst, which Awake sets and OnDestroy clears,
 * so they act only after an instance exists and GetGachaInfos has filled the data. The static
 * request coroutines repeat a request until text arrives with no error, parse it as JSON and hand
 * the result to a callback. GetGachaImageTask reads the per-language image XML from the cache,
 * then downloads it from the server and writes it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class GachaWindowManager : MonoBehaviour
{
    /// <summary>
    /// Byte-backed with Non = 0, so each value equals its position. The category_no values assigned
    /// in GetGachaInfos (1, 2, 3, 4, 11, 12) line up with Avatar, Equip, Item, Free, Voice and
    /// Emotion here.
    /// </summary>
    public enum GachaCategory : byte
    {
        Non,
        Avatar,
        Equip,
        Item,
        Free,
        Pet,
        BeginnerAvatar,
        BeginnerEquip,
        BeginnerItem,
        BeginnerPet,
        WebView,
        Voice,
        Emotion,
        Furniture,
        Recommend,
        Campaign,
        Event,
        Ticket,
    }

    /// <summary>
    /// Set by Awake and cleared by OnDestroy. Every static Create* method returns without invoking
    /// its callback while this is null.
    /// </summary>
    public static GachaWindowManager inst;

    /// <summary>
    /// Built once at type initialization from the API host. createCoinBuyPage opens it in the web
    /// shop view.
    /// </summary>
    private static readonly string URL_BUYCOIN_PAGE = "https://" + GameConstants.WebAPIHost + "/?shop=1&pageeditname=shop.shop_outside";
    /// <summary>
    /// Used as a prefix and then directly concatenated with the language folder. For Japanese the
    /// cache file becomes temporaryCachePath + "/gachaImagesHistory.xmljp/ja-gacha.xml".
    /// </summary>
    private static readonly string IMG_CHACHE_PATH = "/gachaImagesHistory.xml";
    /// <summary>
    /// Holds the serialized GachaDatas. GetGachaInfos reads it at the start and SaveGachaData
    /// overwrites it.
    /// </summary>
    private static readonly string GACHA_DATA_PATH = "/gachadata.xml";

    /// <summary>
    /// GetGachaRevisionPath chooses one of these. The test path is used on the develop server when
    /// no URL is configured.
    /// </summary>
    private static readonly string GACHA_REVISION_TEXT_PATH_TEST = "/test_gacha_revision.txt";
    private static readonly string GACHA_REVISION_TEXT_PATH_JP = "/jp_gacha_revision.txt";
    private static readonly string GACHA_REVISION_TEXT_PATH_EN = "/en_gacha_revision.txt";
    private static readonly string GACHA_REVISION_TEXT_PATH_KR = "/kr_gacha_revision.txt";
    private static readonly string GACHA_REVISION_TEXT_PATH_TW = "/tw_gacha_revision.txt";

    /// <summary>
    /// Image entries parsed from the previously saved XML file. This is null when that file is
    /// absent or unparseable, and it is also cleared when saving new XML fails.
    /// </summary>
    private GachaImagesClass[] chacheImagesClass = null;
    /// <summary>
    /// Image entries parsed from the freshly downloaded XML. This is null when the download gave no
    /// text or the text did not deserialize.
    /// </summary>
    private GachaImagesClass[] gachaImagesClass = null;

    private string loadXmlText = null; // contains text of xml
    /// <summary>
    /// Starts true, so a read before any GetGachaImageTask run reports success. The task sets it
    /// false at entry and true only when the download parses.
    /// </summary>
    private bool isXmlLoadSuccess = true;
    public GachaImagesClass[] ChacheImagesClass { get { return chacheImagesClass; } }
    public GachaImagesClass[] GachaImagesClass { get { return gachaImagesClass; } }
    public bool IsXmlLoadSuccess { get { return isXmlLoadSuccess; } }

    /// <summary>
    /// Replaced by the cached XML or by freshly built data in GetGachaInfos. The static Create*
    /// methods read it, and OnDestroy sets it to null.
    /// </summary>
    GachaDatas m_GachaDatas = new GachaDatas();
    public GachaDatas _GachaDatas { get => m_GachaDatas; set => m_GachaDatas = value; }
    static bool isFreeGachaLoad = false;
    public static bool IsFreeGachaLoad { get => isFreeGachaLoad; set => isFreeGachaLoad = value; }

    /// <summary>
    /// Created fresh by each GetGachaInfos run, which must run before CampaignGachaInfos is read.
    /// The property copies the list into a new array on every access.
    /// </summary>
    List<GachaInfo> m_CampaignGachaList;
    public GachaInfo[] CampaignGachaInfos { get => m_CampaignGachaList.ToArray(); }

    /// <summary>
    /// Marker in server-supplied text that EnterReplace turns into a line break, e.g.
    /// "Line1(br)Line2" becomes "Line1\nLine2".
    /// </summary>
    const string replace_string = "(br)";

    public static string EnterReplace(string str)
    {
        return str.Replace(replace_string, "\n");
    }

    /// <summary>
    /// The callback receives false when the revision fetch fails or the detail list is empty. On a
    /// revision mismatch it receives the download result; when the cache is current it receives
    /// true.
    /// </summary>
    public IEnumerator GetGachaInfos(Action<bool> result)
    {
        List<GachaInfo> avatarGachaInfos = new List<GachaInfo>();
        List<GachaInfo> equipGachaInfos = new List<GachaInfo>();
        List<GachaInfo> itemGachaInfos = new List<GachaInfo>();

        List<GachaInfo> voiceGachaInfos = new List<GachaInfo>();
        List<GachaInfo> emotionGachaInfos = new List<GachaInfo>();

        GachaInfo freeGachaInfos = null;

        List<GachaDetailInfo> avatarDetailInfos = new List<GachaDetailInfo>();
        List<GachaDetailInfo> equipDetailInfos = new List<GachaDetailInfo>();
        List<GachaDetailInfo> itemDetailInfos = new List<GachaDetailInfo>();
        List<GachaDetailInfo> voiceDetailInfos = new List<GachaDetailInfo>();
        List<GachaDetailInfo> emotionDetailInfos = new List<GachaDetailInfo>();

        // Reset on every call so campaign entries from an earlier run are not added twice.
        m_CampaignGachaList = new List<GachaInfo>();

        string loadText = string.Empty;
        string url = GetGachaRevisionPath();

        {
            string error = null;
            string revisionText = null;

            // The lambda only copies error and text into captured locals. They are read after the
            // yield, once the load has finished.
            yield return WWWUtil.LoadWWW(new Action<string, string>((_error, _text) =>
            {
                error = _error;
                revisionText = _text;
            }), url, new byte[] { 0 }, new Dictionary<string, string>() { { "User-Agent", "pc6api-store-app/1.2.8/(iOS; OS Version 13.5.1)" } }, 30f, 6);

            // Progress advances here once, then once more before each result below except the two
            // early failures.
            if (ACShopWindowManager.Inst != null)
                ACShopWindowManager.Inst.NextProgress();

            // A failed revision fetch ends with false before the cache is read or replaced.
            if (error != null)
            {
                result.Invoke(false);
                yield break;
            }
            // If no error and no text arrive, loadText stays empty and is compared with the cached
            // revision as an empty string.
            if (revisionText != null)
                loadText = revisionText;
        }

        // A missing cache gives null, which forces the full download below.
        m_GachaDatas = CommonUtilBase.LoadFromXml<GachaDatas>(Application.temporaryCachePath + GACHA_DATA_PATH);

        // The data is refetched whenever the revision changed. For example, a cached revision "12"
        // against a downloaded "13" rebuilds everything, while equal strings skip straight to the
        // campaign rebuild.
        if (m_GachaDatas == null || m_GachaDatas.revision != loadText)
        {
            // 取得したデータ
            bool getResult = false;
            List<GachaDetailInfo> detailInfos = new List<GachaDetailInfo>();
            GachaDetailInfo freeDetailInfo = null;

            // Runs the detail request on this component with empty category and type codes and
            // page 0. The request URL therefore ends in
            // "&gacha_type_category=&gacha_type_code=&page=0".
            yield return GetGachaDetailList(new Action<GachaDetailInfo[], bool>((infos, res) =>
            {
                if (infos != null) detailInfos.AddRange(infos);
                getResult = res;
            }), AvabelSetting.Instance.GachaListUrl, string.Empty, string.Empty, 0, this);

            // Ends with false without advancing progress or saving. An empty server list therefore
            // leaves any old cache file in place.
            if (detailInfos.Count <= 0)
            {
                result.Invoke(false);
                yield break;
            }

            if (getResult)
            {
                for (var n = 0; n < detailInfos.Count; n++)
                {
                    GachaDetailInfo detail = detailInfos[n];

                    // Categories are matched against the current language's string table, so a
                    // server category name must equal the localized text exactly to land in a
                    // bucket. An entry matching no bucket is kept only if it is a campaign entry.
                    if (detail.category == StringTable.GetStringTable(StringTable.TableData.GachaAndShop_3))
                    {
                        detail.category_no = 1;
                        avatarDetailInfos.Add(detail);
                        avatarGachaInfos.Add(new GachaInfo(detail));
                    }
                    else if (detail.category == StringTable.GetStringTable(StringTable.TableData.GachaAndShop_4))
                    {
                        detail.category_no = 2;
                        equipDetailInfos.Add(detail);
                        equipGachaInfos.Add(new GachaInfo(detail));
                    }
                    else if (detail.category == StringTable.GetStringTable(StringTable.TableData.Common_41))
                    {
                        detail.category_no = 3;
                        itemDetailInfos.Add(detail);
                        itemGachaInfos.Add(new GachaInfo(detail));
                    }
                    else if (detail.category == StringTable.GetStringTable(StringTable.TableData.GachaAndShop_88))
                    {
                        detail.category_no = 11;
                        voiceDetailInfos.Add(detail);
                        voiceGachaInfos.Add(new GachaInfo(detail));
                    }
                    else if (detail.category == StringTable.GetStringTable(StringTable.TableData.GachaAndShop_88))
                    {
                        detail.category_no = 12;
                        emotionDetailInfos.Add(detail);
                        emotionGachaInfos.Add(new GachaInfo(detail));
                    }
                    else if (detail.category == StringTable.GetStringTable(StringTable.TableData.GachaAndShop_2))
                    {
                        // Only the first free entry is stored; later free entries are ignored
                        // apart from the campaign check below.
                        if (freeDetailInfo == null)
                        {
                            detail.category_no = 4;
                            freeGachaInfos = new GachaInfo(detail);
                            freeDetailInfo = detail;
                        }
                    }

                    // This check sits outside the category chain, so campaign entries are
                    // collected from every category, including unmatched ones.
                    if (detail.campaign_flag)
                        m_CampaignGachaList.Add(new GachaInfo(detail));
                }

                // Still null here when no cache file existed.
                if (m_GachaDatas == null)
                    m_GachaDatas = new GachaDatas();
                // The downloaded revision is stored with the arrays, so the next run compares
                // against it.
                m_GachaDatas.SetData(loadText, avatarGachaInfos.ToArray(), equipGachaInfos.ToArray(), itemGachaInfos.ToArray(), voiceGachaInfos.ToArray(), emotionGachaInfos.ToArray(), freeGachaInfos, avatarDetailInfos.ToArray(), equipDetailInfos.ToArray(), itemDetailInfos.ToArray(), voiceDetailInfos.ToArray(), emotionDetailInfos.ToArray());
                SaveGachaData();
            }

            if (ACShopWindowManager.Inst != null)
                ACShopWindowManager.Inst.NextProgress();

            result.Invoke(getResult);
            yield break;
        }

        // On the cached path the campaign list is rebuilt from the stored arrays in this order:
        // free first, then avatar, equip, item, voice and emotion. Null entries are skipped.
        if (m_GachaDatas.freeGachaInfos != null && m_GachaDatas.freeGachaInfos.campaign_flag)
        {
            m_CampaignGachaList.Add(m_GachaDatas.freeGachaInfos);
        }
        foreach (var item in m_GachaDatas.avatarGachaInfos)
        {
            if (item != null && item.campaign_flag)
                m_CampaignGachaList.Add(item);
        }
        foreach (var item in m_GachaDatas.equipGachaInfos)
        {
            if (item != null && item.campaign_flag)
                m_CampaignGachaList.Add(item);
        }
        foreach (var item in m_GachaDatas.itemGachaInfos)
        {
            if (item != null && item.campaign_flag)
                m_CampaignGachaList.Add(item);
        }
        foreach (var item in m_GachaDatas.voiceGachaInfos)
        {
            if (item != null && item.campaign_flag)
                m_CampaignGachaList.Add(item);
        }
        foreach (var item in m_GachaDatas.emotionGachaInfos)
        {
            if (item != null && item.campaign_flag)
                m_CampaignGachaList.Add(item);
        }

        // Reached only when the cache revision matched, so the result is always true.
        if (ACShopWindowManager.Inst != null)
            ACShopWindowManager.Inst.NextProgress();

        result.Invoke(true);
    }

    /// <summary>
    /// Overwrites the cache file with m_GachaDatas as UTF-8 XML. If serialization throws, the file
    /// is deleted so a half-written cache is never loaded by GetGachaInfos; a failing delete is
    /// ignored.
    /// </summary>
    public void SaveGachaData()
    {
        StreamWriter writer = null;

        string filePath = Application.temporaryCachePath + GACHA_DATA_PATH;

        try
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();

            writer = new StreamWriter(filePath, false, System.Text.Encoding.UTF8);
            XmlSerializer serializer = new XmlSerializer(typeof(GachaDatas));
            serializer.Serialize(writer, m_GachaDatas, namespaces);
            writer.Close();
        }
        catch (Exception)
        {
            try
            {
                File.Delete(filePath);
            }
            catch
            {

            }
        }
    }

    private void Awake()
    {
        // A later instance replaces an earlier one as the static target of the Create* methods.
        inst = this;
    }

    /// <summary>
    /// Gachaウインドウのインスタンスを作る
    /// </summary>
    /// <returns></returns>
    public static GachaWindowManager Create()
    {
        // AddComponent runs Awake immediately on the new active GameObject, so inst already points
        // at the result when this returns.
        GameObject go = new GameObject("GachaWindowManager");
        GachaWindowManager _inst = go.AddComponent<GachaWindowManager>();
        return _inst;
    }

    /// <summary>
    /// アバターガチャのウインドウ表示要求
    /// </summary>
    /// <param name="res"></param>
    /// <param name="gacha_icon_id"></param> nullの場合は最初にある物から表示する
    public static void CreateAvatarGacha(Action<GameConstants.WindowResult> res, int? gacha_icon_id2 = null)
    {
        // No window opens and res is never invoked when no manager exists, so callers must not
        // wait on the callback in that case.
        if (GachaWindowManager.inst == null) return;

        // 表示するガチャを探す
        GachaDetailInfo detail = gacha_icon_id2.HasValue
            ? GachaWindowManager.inst.m_GachaDatas.GetAvatarGachaDetailToIconID(gacha_icon_id2.Value) :
            null;

        // The icon id is first resolved to a detail entry, then its gacha_id is confirmed in
        // avatarGachaInfos. If either lookup fails, gacha_id stays null and the window starts
        // without a preselected gacha.
        int? gacha_id = null;
        if (detail != null)
        {
            GachaInfo info = Array.Find(GachaWindowManager.inst.m_GachaDatas.avatarGachaInfos, (item) => item.gacha_id == detail.gacha_id);
            gacha_id = info != null ? info.gacha_id : (int?)null;
        }

        // The window result is forwarded to res unchanged, and the title comes from the string
        // table.
        GachaWindow.Create((windowResult) =>
            {
                res(windowResult);
            }, GachaWindowManager.inst.m_GachaDatas.avatarGachaInfos, gacha_id, StringTable.GetStringTable(StringTable.TableData.GachaAndShop_27)/*"アバターガチャ"*/);
    }

    /// <summary>
    /// 装備ガチャのウインドウ表示要求
    /// </summary>
    /// <param name="res"></param>
    /// <param name="gacha_icon_id"></param> nullの場合は最初にある物から表示する
    public static void CreateEquipGacha(Action<GameConstants.WindowResult> res, int? gacha_icon_id2 = null)
    {
        if (GachaWindowManager.inst == null) return;

        //
        // イベントガチャが0が1番目に来るので固定値が渡されたときは、引き当て情報から探すように
        //
        GachaDetailInfo detail = Array.Find(GachaWindowManager.inst.m_GachaDatas.equipGachaDetailInfos, (item) =>
            {
                // HasValue must also hold, so a null argument matches nothing even though
                // GetValueOrDefault yields 0 and entries may carry icon id 0.
                return item.gacha_icon_id2 == gacha_icon_id2.GetValueOrDefault() && gacha_icon_id2.HasValue;
            });

        // Holds the matched entry's gacha_id, not an icon id. Unlike the avatar path, it is not
        // checked against equipGachaInfos before being passed on.
        int? gacha_icon_id = detail != null ? detail.gacha_id : (int?)null;

        GachaWindow.Create((windowResult) =>
            {
                res(windowResult);
            }, GachaWindowManager.inst.m_GachaDatas.equipGachaInfos, gacha_icon_id, StringTable.GetStringTable(StringTable.TableData.GachaAndShop_34)/*"装備ガチャ"*/);
    }

    /// <summary>
    /// アイテムガチャのウインドウ表示要求
    /// </summary>
    /// <param name="res"></param>
    /// <param name="gacha_icon_id"></param> nullの場合は最初にある物から表示する
    public static void CreateItemGacha(Action<GameConstants.WindowResult> res, int? gacha_icon_id2 = null)
    {
        if (GachaWindowManager.inst == null) return;

        // Same lookup as the equip version, against the item detail array. A null argument or no
        // match opens the window without preselection.
        GachaDetailInfo detail = Array.Find(GachaWindowManager.inst.m_GachaDatas.itemGachaDetailInfos, (item) =>
            {
                return item.gacha_icon_id2 == gacha_icon_id2.GetValueOrDefault() && gacha_icon_id2.HasValue;
            });

        int? gacha_icon_id = detail != null ? detail.gacha_id : (int?)null;

        GachaWindow.Create((windowResult) =>
            {
                res(windowResult);
            }, GachaWindowManager.inst.m_GachaDatas.itemGachaInfos, gacha_icon_id, StringTable.GetStringTable(StringTable.TableData.GachaAndShop_49)/*"アイテムガチャ"*/);
    }


    /// <summary>
    /// フリーガチャのウインドウ表示要求
    /// </summary>
    /// <param name="res"></param>
    public static void CreateFreeGacha(Action<GameConstants.WindowResult> res)
    {
        if (GachaWindowManager.inst == null) return;

        // Passes the single stored free entry, which is null when GetGachaInfos found no free
        // gacha.
        FreeGachaWindow.Create((w_res) =>
        {
            res(w_res);
        }, GachaWindowManager.inst.m_GachaDatas.freeGachaInfos);
    }

    /// <summary>
    /// キャンペーンガチャのウインドウ表示要求
    /// </summary>
    /// <param name="res"></param>
    public static void CreateCampaignGacha(Action<GameConstants.WindowResult> res)
    {
        if (GachaWindowManager.inst == null) return;

        // No preselection is given. CampaignGachaInfos hands over a fresh copy of the list built
        // by GetGachaInfos.
        GachaWindow.Create((windowResult) =>
        {
            res(windowResult);
        }, GachaWindowManager.inst.CampaignGachaInfos, null, StringTable.GetStringTable(StringTable.TableData.GachaAndShop_54)/*"キャンペーンガチャ"*/);
    }

    /// <summary>
    /// Tel、Mailからのガチャ要求
    /// </summary>
    /// <param name="res"></param>
    /// <param name="gacha_id"></param>
    public static void CreateGachaFromGachaID(Action<GameConstants.WindowResult> res, int gacha_id)
    {
        if (GachaWindowManager.inst == null) return;

        // Once a window is opened, later searches are skipped, so at most one window opens. An id
        // present in several arrays opens as avatar first, then equip, then item.
        bool isCreated = false;

        GachaInfo avatarInfo = Array.Find(GachaWindowManager.inst._GachaDatas.avatarGachaInfos, (item) => item.gacha_id == gacha_id);
        if (avatarInfo != null)
        {
            GachaWindow.Create((w_res) =>
            {
                res(w_res);
            }, GachaWindowManager.inst._GachaDatas.avatarGachaInfos, gacha_id, StringTable.GetStringTable(StringTable.TableData.GachaAndShop_27)/*"アバターガチャ"*/);
            isCreated = true;
        }

        if (!isCreated)
        {
            GachaInfo equipInfo = Array.Find(GachaWindowManager.inst._GachaDatas.equipGachaInfos, (item) => item.gacha_id == gacha_id);
            if (equipInfo != null)
            {
                GachaWindow.Create((w_res) =>
                {
                    res(w_res);
                }, GachaWindowManager.inst._GachaDatas.equipGachaInfos, gacha_id, StringTable.GetStringTable(StringTable.TableData.GachaAndShop_34)/*"装備ガチャ"*/);
                isCreated = true;
            }
        }

        if (!isCreated)
        {
            GachaInfo itemInfo = Array.Find(GachaWindowManager.inst._GachaDatas.itemGachaInfos, (item) => item.gacha_id == gacha_id);
            if (itemInfo != null)
            {
                GachaWindow.Create((w_res) =>
                {
                    res(w_res);
                }, GachaWindowManager.inst._GachaDatas.itemGachaInfos, gacha_id, StringTable.GetStringTable(StringTable.TableData.GachaAndShop_49)/*"アイテムガチャ"*/);
                isCreated = true;
            }
        }

        if (!isCreated)
        {
            // If the id is in none of the three arrays, the caller still gets a result, as Cancel.
            res.Invoke(GameConstants.WindowResult.Cancel);
        }
    }

    /// <summary>
    /// ガチャで買える回数を取得
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="category_code"></param>
    /// <param name="type_code"></param>
    /// <param name="monoBehaviour"></param>
    public static IEnumerator GetGachaCount(Action<GachaAllCount, bool> dst, string category_code, string type_code, MonoBehaviour monoBehaviour)
    {
        string wwwText = null;
        string wwwError = null;

        // Category and type codes are appended as given, with no escaping.
        string reqUrl = WWWUtil.GetWebAPIRequestParamBase() + "&category_code=" + category_code + "&type_code=" + type_code;

        // The loop ends only when a pass returns text with no error; a failed pass simply issues
        // the request again. Each pass runs on the given MonoBehaviour, so destroying it stops the
        // whole sequence.
        while (wwwText == null || wwwError != null)
        {
            yield return monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(new Action<string, string, string>((text, error, status) =>
            {
                wwwText = text;
                wwwError = error;
            }), GameConstants.WebAPIHttpHost, GameConstants.WebAPI_5_7_SERVER_URL, reqUrl, monoBehaviour));
        }

        // The connecting dialog is removed only after a successful response.
        CommonUtilBase.DeleteConnectDialog(); // ConnectingDialogを消す

        JSONObject data = new JSONObject(wwwText);

        GachaAllCount allCount = new GachaAllCount();
        allCount.SetData(data);

        // Always reports true, since reaching this point requires a successful response.
        dst.Invoke(allCount, true);
    }

    public static IEnumerator GetGachaList(Action<GachaInfo[], bool> dst, string category_code, string type_code, int page, MonoBehaviour monoBehaviour)
    {
        string wwwText = null;
        string wwwError = null;

        // Same as the count request, with the page number added.
        string reqUrl = WWWUtil.GetWebAPIRequestParamBase() + "&category_code=" + category_code + "&type_code=" + type_code + "&page=" + page;

        while (wwwText == null || wwwError != null)
        {
            yield return monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(new Action<string, string, string>((text, error, status) =>
            {
                wwwText = text;
                wwwError = error;
            }), GameConstants.WebAPIHttpHost, GameConstants.WebAPI_5_7_SERVER_URL, reqUrl, monoBehaviour));
        }

        CommonUtilBase.DeleteConnectDialog(); // ConnectingDialogを消す

        JSONObject data = new JSONObject(wwwText);

        // An empty top-level list reports null and false. Otherwise each element becomes one
        // GachaInfo, in server order.
        int dataCount = data.list.Count;
        if (dataCount > 0)
        {
            GachaInfo[] gachaInfos = new GachaInfo[dataCount];
            for (var n = 0; n < dataCount; n++)
            {
                JSONObject info = data.list[n] as JSONObject;
                gachaInfos[n] = new GachaInfo();
                gachaInfos[n].SetData(info);
            }
            dst.Invoke(gachaInfos, true);
        }
        else
        {
            dst.Invoke(null, false);
        }
    }

    public static IEnumerator GetGachaDetailList(Action<GachaDetailInfo[], bool> dst, string uri, string category_code, string type_code, int page, MonoBehaviour monoBehaviour)
    {
        string wwwText = null;
        string wwwError = null;

        // Uses the gacha_type_category and gacha_type_code parameter names and a caller-chosen
        // endpoint, unlike GetGachaList.
        string reqUrl = WWWUtil.GetWebAPIRequestParamBase() + "&gacha_type_category=" + category_code + "&gacha_type_code=" + type_code + "&page=" + page;

        while (wwwText == null || wwwError != null)
        {
            yield return monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(new Action<string, string, string>((text, error, status) =>
            {
                wwwText = text;
                wwwError = error;
            }), GameConstants.WebAPIHttpHost, uri, reqUrl, monoBehaviour));
        }

        CommonUtilBase.DeleteConnectDialog(); // ConnectingDialogを消す

        JSONObject data = new JSONObject(wwwText);

        // An empty reply reports null and false, which makes GetGachaInfos end with false.
        int dataCount = data.list.Count;
        if (dataCount > 0)
        {
            GachaDetailInfo[] infos = new GachaDetailInfo[dataCount];
            for (var n = 0; n < dataCount; n++)
            {
                JSONObject info = data.list[n] as JSONObject;
                infos[n] = new GachaDetailInfo();
                infos[n].SetData(info);
            }
            dst.Invoke(infos, true);
        }
        else
        {
            dst.Invoke(null, false);
        }
    }

    public static IEnumerator GetGachaSaleStatus(Action<GachaSaleStatus, bool> dst, string uri, int gacha_id, MonoBehaviour monoBehaviour)
    {
        string wwwText = null;
        string wwwError = null;
        string reqUrl = WWWUtil.GetWebAPIRequestParamBase() + "&gacha_id=" + gacha_id;

        while (wwwText == null || wwwError != null)
        {
            yield return monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(new Action<string, string, string>((text, error, status) =>
            {
                wwwText = text;
                wwwError = error;
            }), GameConstants.WebAPIHttpHost, uri, reqUrl, monoBehaviour));
        }

        CommonUtilBase.DeleteConnectDialog(); // ConnectingDialogを消す

        JSONObject data = new JSONObject(wwwText);

        // Only the element count of the reply is checked; the whole object, not one element, goes
        // to SetData.
        int dataCount = data.list.Count;
        if (dataCount > 0)
        {
            GachaSaleStatus status = new GachaSaleStatus();
            status.SetData(data);
            dst.Invoke(status, true);
        }
        else
        {
            dst.Invoke(null, false);
        }
    }

    /// <summary>
    /// フリーガチャ情報を取得
    /// </summary>
    /// <param name="dst"></param>
    public static UnityEngine.Coroutine GetFreeGachaInfo(Action<GachaInfo, bool> dst)
    {
        // Runs on NetManager.inst with the free gacha kind and page 1. Only the first returned
        // entry is passed on, or null when the list is empty, together with the list request's own
        // flag.
        return NetManager.inst.StartCoroutine(GetGachaList(
            new Action<GachaInfo[], bool>((infos, res) =>
        {
            GachaInfo _info = infos != null && infos.Length > 0 ? infos[0] : null;
            dst.Invoke(_info, res);
        }), GameConstants.GACHA_KIND_FREE.ToString(), string.Empty, 1, NetManager.inst));
    }

    public static IEnumerator PurchaseExec(Action<GachaPurchaseInfo> dst, int gacha_id, GachaSet gacha_set, string codeType, MonoBehaviour monoBehaviour)
    {
        string wwwText = null;
        string wwwError = null;

        GachaPurchaseInfo purchase_infos = new GachaPurchaseInfo();

        while (wwwText == null || wwwError != null)
        {
            // Rebuilt on each pass from the same gacha id, set id and code type.
            string reqUrl = WWWUtil.GetWebAPIRequestParamBase() + "&gacha_id=" + gacha_id + "&set_id=" + gacha_set.set_id + "&code_type=" + codeType;

            yield return monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(new Action<string, string, string>((text, error, status) =>
            {
                wwwText = text;
                wwwError = error;
            }), GameConstants.WebAPIHttpHost, GameConstants.WebAPI_5_8_4_SERVER_URL, reqUrl, monoBehaviour, 0, 3600f));
        }

        // Assigned before parsing, so it keeps this value unless SetData replaces it. The callback
        // has no success flag because it runs only after a successful response.
        purchase_infos.purchase_code = "result";

        JSONObject data = new JSONObject(wwwText);

        purchase_infos.SetData(data);

        dst.Invoke(purchase_infos);
    }

    public static IEnumerator GetGachaDetailInfo(Action<GachaDetailInfo, bool> dst, int gacha_id, MonoBehaviour monoBehaviour)
    {
        string wwwText = null;
        string wwwError = null;
        string reqUrl = WWWUtil.GetWebAPIRequestParamBase() + "&gacha_id=" + gacha_id;

        while (wwwText == null || wwwError != null)
        {
            yield return monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(new Action<string, string, string>((text, error, status) =>
            {
                wwwText = text;
                wwwError = error;
            }), GameConstants.WebAPIHttpHost, GameConstants.WebAPI_5_9_SERVER_URL, reqUrl, monoBehaviour));
        }

        // This path neither checks the element count nor removes the connecting dialog, and it
        // always reports true.
        JSONObject data = new JSONObject(wwwText);
        GachaDetailInfo info = new GachaDetailInfo();

        info.SetData(data);
        dst.Invoke(info, true);
    }

    public static IEnumerator GetGachaPrizeList(Action<GachaPrize[], bool> dst, int gacha_id, int page, bool isAll, MonoBehaviour monoBehaviour)
    {
        string wwwText = null;
        string wwwError = null;

        // The is_all flag is sent as 1 or 0.
        string reqUrl = WWWUtil.GetWebAPIRequestParamBase() + "&gacha_id=" + gacha_id + "&page=" + page + "&is_all=" + (isAll ? 1 : 0);

        while (wwwText == null || wwwError != null)
        {
            yield return monoBehaviour.StartCoroutine(WWWUtil.WebAPIRequestTask(new Action<string, string, string>((text, error, status) =>
            {
                wwwText = text;
                wwwError = error;
            }), GameConstants.WebAPIHttpHost, GameConstants.WebAPI_6_0_SERVER_URL, reqUrl, monoBehaviour));
        }

        JSONObject data = new JSONObject(wwwText);

        // An empty prize list reports null and false; otherwise each element becomes one
        // GachaPrize.
        int dataCount = data.list.Count;
        if (dataCount > 0)
        {
            GachaPrize[] infos = new GachaPrize[dataCount];
            for (var n = 0; n < dataCount; n++)
            {
                JSONObject info = data.list[n] as JSONObject;
                infos[n] = new GachaPrize();
                infos[n].SetData(info);
            }
            dst.Invoke(infos, true);
        }
        else
        {
            dst.Invoke(null, false);
        }
    }

    ///////////////////////////////////////////////////////////
    //
    // POST／コイン情報取得 MyPageCoinInfo
    //
    ///////////////////////////////////////////////////////////
    public static IEnumerator GetCoinInfo(Action<int, bool> dst, MonoBehaviour monoBehaviour)
    {
        MyPageCoinInfo info = new MyPageCoinInfo();
        // Request fills info in place, and the result is read after the yield. On error the
        // callback gets 0 and false.
        yield return monoBehaviour.StartCoroutine(MyPageCoinInfo.Request(info, monoBehaviour));
        if (info.IsRequestError == false)
        {
            dst.Invoke(info.Coin, true);
        }
        else
        {
            dst.Invoke(0, false);
        }
    }

    /// <summary>
    /// Same request as the other overload, also passing on the gacha point, with 0, 0 and false on
    /// error.
    /// </summary>
    public static IEnumerator GetCoinInfo(Action<int, int, bool> dst, MonoBehaviour monoBehaviour)
    {
        MyPageCoinInfo info = new MyPageCoinInfo();
        yield return monoBehaviour.StartCoroutine(MyPageCoinInfo.Request(info, monoBehaviour));
        if (info.IsRequestError == false)
        {
            dst.Invoke(info.Coin, info.GachaPoint, true);
        }
        else
        {
            dst.Invoke(0, 0, false);
        }
    }

    public Coroutine CreateCoinBuyPage(GameObject off_obj, string call_name)
    {
        // Runs on this component, so destroying the manager ends the wait and off_obj is never
        // reactivated.
        return StartCoroutine(createCoinBuyPage(off_obj, call_name));
    }

    public IEnumerator createCoinBuyPage(GameObject off_obj, string call_name)
    {
        off_obj.SetActive(false);    // WebPageを表示する前に非活性化する
        WebViewShopWindow webView = WebViewShopWindow.LoginWebShop(URL_BUYCOIN_PAGE, -50);

        // A destroyed Unity object compares as false, so this waits one frame at a time until the
        // web shop window is destroyed.
        while (webView)
            yield return null;

        off_obj.SetActive(true);
        // SendMessage calls call_name on the components of off_obj after it is active again.
        off_obj.SendMessage(call_name);	// CoinBuyPageから抜けてきたら活性化する
    }

    public static IEnumerator GachaProductAddStatusGetTask(Action<bool, InventoryListResponsePacket.AdditionalStatus_New[]> dst, GachaProductObtain gProduct)
    {
        bool isReceivedAddStatus = false;
        // Stays null, and the flag stays false, unless the server answers OK.
        var addStatusInfos = default(InventoryListResponsePacket.AdditionalStatus_New[]);

        var itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(gProduct.game_id);
        // The in-game call, which also sends the character number, is used only for random-status
        // items while logged in and not disabled on this platform. Every other case uses the
        // title-screen call.
        if (itemElement != null && itemElement.isRandomStatusItem && NetManager.inst.isLogin && !AvabelSetting.Instance.GetDataOnPlatform().IgnoreGachaAddStatus) {
            yield return CommonApi.ShopRandomStatusProductGain(new Action<ServerApiResult, InventoryListResponsePacket.AdditionalStatus_New[]>((result, statuses) => {
                if (result == ServerApiResult.OK) {
                    addStatusInfos = statuses;
                    isReceivedAddStatus = true;
                }
            }), AccountInfo.inst, gProduct.product_id, PlayerController.inst.playerStatus.charaNo);
        } else {
            yield return CommonApi.ShopRandomStatusProductGainAtTitle(new Action<ServerApiResult, InventoryListResponsePacket.AdditionalStatus_New[]>((result, statuses) => {
                if (result == ServerApiResult.OK) {
                    addStatusInfos = statuses;
                    isReceivedAddStatus = true;
                }
            }), AccountInfo.inst, gProduct.product_id);
        }
        dst.Invoke(isReceivedAddStatus, addStatusInfos);
    }

    ////////////////////////////
    //
    // XML読み込み
    //
    ////////////////////////////
    public IEnumerator GetGachaImageTask()
    {
        string error = null;
        string langDir = string.Empty;
        // Cleared at the start, so a read while the download is in progress reports failure.
        this.isXmlLoadSuccess = false;

        string fileName = string.Empty;
        LanguageType langType = StringTable.languageType;

        // Only the folder differs between languages; every branch uses the same file name. A
        // language with no branch leaves langDir empty, giving a server path of
        // "img/gacha//ja-gacha.xml".
        if (langType == LanguageType.Japanese)
        {
            langDir = "jp";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.English)
        {
            langDir = "en_us";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.English_UK)
        {
            langDir = "en_uk";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.Korean)
        {
            langDir = "ko_kr";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.Danish)
        {
            langDir = "da_dk";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.French)
        {
            langDir = "fr_fr";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.German)
        {
            langDir = "de_dk";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.Italian)
        {
            langDir = "it_it";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.Spanish)
        {
            langDir = "es_sp";
            fileName = "ja-gacha";
        }
        else if (langType == LanguageType.Taiwanese)
        {
            langDir = "zh_tw";
            fileName = "ja-gacha";
        }

        // For Korean this is temporaryCachePath + "/gachaImagesHistory.xmlko_kr/ja-gacha.xml".
        string dataPath = Application.temporaryCachePath + IMG_CHACHE_PATH + langDir + "/" + fileName + ".xml";

        // The cached copy is loaded before the download, so it remains available when the download
        // fails.
        this.chacheImagesClass = LoadChacheXML(dataPath);

        // サーバーからデータを引っ張って保存する
        string url = String.Format("{0}img/gacha/{1}/" + fileName + ".xml", GameConstants.WebResURL, langDir);

        yield return WWWUtil.LoadWWW(new Action<string, string>((err, text) =>
        {
            error = err;
            this.loadXmlText = text;

        }), url, new byte[] { 0 }, new Dictionary<string, string>() { { "User-Agent", "pc6api-store-app/1.2.8/(iOS; OS Version 13.5.1)" } }, 30f, 6);

        // Cleared first, so a failed download cannot leave entries from an earlier run.
        this.gachaImagesClass = null;

        // With no text, the task ends with isXmlLoadSuccess false and gachaImagesClass null, while
        // the cached entries stay loaded.
        if (this.loadXmlText == null) yield break;

        // The text is saved before it is parsed, so text that fails to deserialize still replaces
        // the cache file.
        SaveXmlSetting(dataPath, this.loadXmlText, langDir);

        this.gachaImagesClass = DeserializeAdsPathClass(this.loadXmlText);
        this.isXmlLoadSuccess = this.gachaImagesClass != null;
    }

    private void SaveXmlSetting(string path, string text, string end)
    {
        // Empty or null text is never written, which keeps the previous cache file.
        if (text == null || text == string.Empty) return;

        try
        {
            // The file and its folder already exist, so the text replaces the old contents.
            if (File.Exists(path))
            {
                File.WriteAllText(path, text);
            }
            else
            {
                // gachaデータの保存ファイルを作る
                Directory.CreateDirectory(Application.temporaryCachePath + IMG_CHACHE_PATH + end);

                FileStream fileS = File.Create(path);
                fileS.Close();

                File.WriteAllText(path, text);
            }
        }
        catch (Exception)
        {
            // On a failed write, the cached entries are dropped along with the file.
            this.chacheImagesClass = null;
            File.Delete(path);
        }
    }

    private GachaImagesClass[] LoadChacheXML(string path)
    {
        string contents = null;
        GachaImagesClass[] gachaImageClass = null;

        // Returns null when the file is absent or its contents do not deserialize.
        if (File.Exists(path))
        {
            contents = File.ReadAllText(path); // テキストを全て取得
            gachaImageClass = DeserializeAdsPathClass(contents);
        }

        return gachaImageClass;
    }
    // Function to Deserialize Adspath Class
    private GachaImagesClass[] DeserializeAdsPathClass(string xml_text)
    {
        GachaImagesClass[] gachaImageClass = null;

        // Empty or null text returns null without creating a serializer.
        if (xml_text == string.Empty || xml_text == null) return null;

        try
        {
            // The XML root must be an array of GachaImagesClass.
            XmlSerializer serializer = new XmlSerializer(typeof(GachaImagesClass[]));
            XmlTextReader reader = new XmlTextReader(new StringReader(xml_text));
            // With no resolver, external resources such as DTDs are not fetched while reading.
            reader.XmlResolver = null;
            gachaImageClass = (GachaImagesClass[])serializer.Deserialize(reader);

        }
        catch (XmlException)
        {
            return null;
        }
        catch (Exception)
        {
            return null;
        }

        return gachaImageClass;
    }

    public static string GetGachaRevisionPath()
    {
        // On the develop server this returns the configured URL, or the test path when none is
        // set. Elsewhere the configured URL wins unless it is null or equals the test path; then
        // Japanese, English, Korean and Taiwanese get their own paths, and any other language,
        // e.g. English_UK, falls back to the English path.
        string revisionUrl = AvabelSetting.Instance.GachaRevisionTextUrl;

        return GameSystemBase.isDevelopServer ? (revisionUrl != null ? revisionUrl : GACHA_REVISION_TEXT_PATH_TEST)
                    : revisionUrl != null && revisionUrl != GACHA_REVISION_TEXT_PATH_TEST ? revisionUrl
                        : StringTable.languageType == LanguageType.Japanese ? GACHA_REVISION_TEXT_PATH_JP
                            : StringTable.languageType == LanguageType.English ? GACHA_REVISION_TEXT_PATH_EN
                                : StringTable.languageType == LanguageType.Korean ? GACHA_REVISION_TEXT_PATH_KR
                                    : StringTable.languageType == LanguageType.Taiwanese ? GACHA_REVISION_TEXT_PATH_TW
                                        : GACHA_REVISION_TEXT_PATH_EN;
    }

    private void OnDestroy()
    {
        // Clears the data and the static reference, so Create* calls made after destruction return
        // without opening a window.
        inst.m_GachaDatas = null;
        inst = null;
    }
}

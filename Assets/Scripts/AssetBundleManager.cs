/*
 * Loads asset bundles by version from data shipped in the app, a local storage cache, Unity's
 * cache or a server, and keeps loaded bundles in an in-memory cache. initTask must finish first,
 * because it fills the server and internal version tables that every later version, CRC and
 * base-URL lookup reads. Each loader coroutine waits on a per-path lock in curWWWS and, in most
 * loaders, on a foreground or background slot. It then checks Resources or the memory cache, loads
 * through loadAssetBundleFromPath or a cache-or-download request, and hands the bundle to
 * MemoryCacheAdd. LateUpdate trims the short-lived cache back to assetCacheCount entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using Avabel;
using System.Text;
using System.Text.RegularExpressions;

public partial class AssetBundleManager : MonoBehaviour
{
    private string editorBasePath = "data/editor";
    private const string ready_asset_path = "data/ready";
    /// <summary>
    /// Singleton reference, filled lazily by the inst property and reused while the object is
    /// alive.
    /// </summary>
    static private AssetBundleManager m_inst;

    /// <summary>
    /// Server revision list as version and CRC keyed by bundle path plus ASSETBUNDLE_SUFFIX;
    /// cleared and refilled by initTask.
    /// </summary>
    private Dictionary<string, AssetBundleInfo> versionTable = new Dictionary<string, AssetBundleInfo>();
    /// <summary>
    /// Bundles shipped inside the player; getVersion, getCRC and GetAssetBaseURL check this table
    /// first, and initTask only adds a name whose shipped version is not older than the server's.
    /// </summary>
    private Dictionary<string, AssetBundleInfo> internalVersionTable = new Dictionary<string, AssetBundleInfo>();
    private string revisionListPath;
    private string baseUrl;
    private string commonBundleResouceUrl;
    /// <summary>
    /// Bundles loaded from commonBundleResouceUrl during initTask, held here so they stay
    /// referenced after initialization.
    /// </summary>
    private List<AssetBundle> commonBundleS = new List<AssetBundle>();
    /// <summary>
    /// Paths with a load in progress. Loaders wait while their path is listed, so this acts as a
    /// per-path lock, and ResetFewSecondsBundle stops trimming at a listed path so it does not
    /// unload a bundle that is still loading.
    /// </summary>
    private List<string> curWWWS = new List<string>();

    /// <summary>
    /// Slot caps: at most two foreground loads unless the priority is HIGH, and one background
    /// download or loadResourceCR load at a time.
    /// </summary>
    private static readonly int fgCurWWWSMax = 2;
    private static readonly int bgCurWWWSMax = 1;

    private List<string> fgCurWWWS = new List<string>();
    private List<string> bgCurWWWS = new List<string>();

    /// <summary>
    /// Short-lived bundles in least-recently-used order: MemoryCacheFind moves a hit to the end,
    /// and ResetFewSecondsBundle unloads from the front once the count exceeds assetCacheCount.
    /// </summary>
    private List<KeyValuePair<string, AssetBundle>> bundleTableFewSeconds = new List<KeyValuePair<string, AssetBundle>>();
    /// <summary>
    /// Bundles cached with UnloadTiming.AppQuit; nothing in the shown code trims them, only
    /// removeResource unloads one.
    /// </summary>
    private Dictionary<string, AssetBundle> bundleTableAppQuit = new Dictionary<string, AssetBundle>();

    private const int assetCacheCount = 30;

    public static bool loadFromServerInEditor = false;

    private struct AssetBundleInfo
    {
        public int ver;
        public uint crc;
        public AssetBundleInfo(int ver, uint crc)
        {
            this.ver = ver;
            this.crc = crc;
        }
    }

    /// <summary>
    /// In the shown loaders only HIGH changes behaviour, by skipping the wait for a foreground
    /// slot; LOW is handled the same as NORMAL.
    /// </summary>
    public enum LOAD_PRIORITY
    {
        NORMAL = 0,
        LOW = 1,
        HIGH = 2,
    }

    /// <summary>
    /// MemoryCacheAdd sends AppQuit bundles to bundleTableAppQuit and both other values to the
    /// trimmed bundleTableFewSeconds list.
    /// </summary>
    public enum UnloadTiming
    {
        FewSecondsLater = 0,
        SceneLoad = 1,
        AppQuit = 2,
    }

    /// <summary>
    /// Requests started with do_progress set; loadAssetBundleFromPath adds and removes them around
    /// its wait, and getSumProgress reads them.
    /// </summary>
    private List<WWW> progress_wwwS = new List<WWW>();

    /// <summary>
    /// Set to true only while initTask waits for one of its two downloads.
    /// </summary>
    public bool duringLoad = false;


    public List<string> __curWWWS { get { return curWWWS; } }

    private bool isLoadingMapResource = false;
    /// <summary>
    /// When true, loadResourceTask still caches the bundle but skips extracting its main asset, and
    /// loadMapResourceTask skips scene or prefab detection.
    /// </summary>
    public bool IsLoadingMapResource { set { isLoadingMapResource = value; } }
    /// <summary>
    /// Bundle and path of a map load in progress; loadMapResourceTask sets them around
    /// MemoryCacheAdd and clears them again once it is done.
    /// </summary>
    private AssetBundle cacheSceneMap = null;
    private string cacheSceneMapPath = string.Empty;

    /// <summary>
    /// -1 until isVersion420 first runs, then 0 for versions before 4.2, 1 for 4.2, and 2 for 4.3
    /// or later.
    /// </summary>
    static int state_version420 = -1;

    void Awake()
    {
        // Low background loading priority makes Unity spend less time per frame on async loads
        // such as LoadFromMemoryAsync, at the cost of slower completion.
        Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.Low;
        // Keeps the manager, and with it both memory caches, alive across scene loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Public entry for initialization; the returned Coroutine lets callers yield until dst has
    /// been called.
    /// </summary>
    public Coroutine initStart(Action<string> dst, string commonBundleResouceUrl, string baseUrl, string revisionListPath)
    {
        return StartCoroutine(initTask(dst, commonBundleResouceUrl, baseUrl, revisionListPath));
    }

    /// <summary>
    /// dst receives null on success, or a message when an archive lacks the revision list entry.
    /// Download and parse failures are not reported through dst: they show the official-site dialog
    /// and retry or carry on.
    /// </summary>
    IEnumerator initTask(Action<string> dst, string commonBundleResouceUrl, string baseUrl, string revisionListPath)
    {
        this.commonBundleResouceUrl = commonBundleResouceUrl;
        this.baseUrl = baseUrl;
        this.revisionListPath = revisionListPath;

        string errorText = null;
        string revisionListText = null;
        string archivePath = revisionListPath.Substring(0, revisionListPath.LastIndexOf("")) + "";

        versionTable.Clear();
        internalVersionTable.Clear();

        // Repeats until the archive downloads and its revision list entry decompresses without an
        // exception.
        while (true)
        {
            string wwwError = null;
            byte[] wwwBytes = null;
            duringLoad = true;
            // The cache-control: no-cache header asks caches to revalidate, so a stale revision
            // archive is not served.
            yield return WWWUtil.LoadWWW((string error, byte[] bytes) =>
            {
                wwwError = error;
                wwwBytes = bytes;
            }, baseUrl + archivePath, new byte[1], new Dictionary<string, string>() { { "cache-control", "no-cache" } }, 30f, 6);
            duringLoad = false;

            // A transport error shows the dialog and then loops back to download the archive
            // again.
            if (wwwError != null)
            {
                //エラーです
                yield return InitGameSystem.OfficialSiteDialogTask(StringTable.SystemUI12, "41", wwwError, true);
                continue;
            }

            if (wwwBytes != null)
            {
                try
                {
                    using (var www_stream = new MemoryStream(wwwBytes))
                    using (var zipFile = new ZipFile(www_stream))
                    {
                        var zipEntry = zipFile.GetEntry(revisionListPath);
                        if (zipEntry == null)
                        {
                            dst(NfString.Format("{0} is not contained in archive.", revisionListPath));
                            yield break;
                        }

                        // Reads the whole entry into a buffer sized from the zip header, then
                        // decodes it as UTF-8 text.
                        byte[] bytes = new byte[zipEntry.Size];
                        using (var zipStream = zipFile.GetInputStream(zipEntry))
                        {
                            StreamUtils.ReadFully(zipStream, bytes);
                        }
                        revisionListText = Encoding.UTF8.GetString(bytes);
                    }
                }
                catch (Exception e)
                {
                    errorText = NfString.Format("local revision list load failed. {0}", e);
                }
            }

            // Null bytes with no error leave revisionListText null and still break out. The
            // StringReader below then throws, and that is reported as the error "44" case.
            if (string.IsNullOrEmpty(errorText))
            {
                break;
            }

            // A decompression failure also shows a dialog, then errorText is cleared so the next
            // pass starts clean, and the archive is downloaded again.
            yield return InitGameSystem.OfficialSiteDialogTask(StringTable.SystemUI12, "43", errorText, true);
            errorText = null;
        }

        try
        {
            using (StringReader stringReader = new StringReader(revisionListText))
            {
                // The first line is a header and is discarded.
                stringReader.ReadLine();
                while (true)
                {
                    var info = stringReader.ReadLine();
                    if (info == null)
                    {
                        break;
                    }

                    // Example row "a.unity3d,12,x,345,678": name a.unity3d and version 12. The CRC
                    // is 345 from column 3, or 678 from column 4 when MyCacheSystem is on. Rows
                    // with fewer than two columns or a non-numeric version are skipped.
                    string[] columns = info.Split(',');
                    if (columns.Length < 2)
                    {
                        continue;
                    }

                    var name = columns[0];

                    int ver = 0;
                    if (!int.TryParse(columns[1], out ver))
                    {
                        continue;
                    }

                    uint crc = 0;
                    if (columns.Length >= 4)
                    {
                        uint.TryParse(columns[3], out crc);
                    }
                    // With MyCacheSystem the CRC comes from column 4 instead, and is 0 when the
                    // row has no such column; a CRC of 0 disables the check in the coroutine form
                    // of loadCacheOrDownload.
                    if (AvabelSetting.Instance.MyCacheSystem)
                    {
                        if (columns.Length < 5)
                        {
                            crc = 0;
                        }
                        else
                        {
                            uint.TryParse(columns[4], out crc);
                        }
                    }

                    // A duplicate name makes Add throw. The catch below then stops parsing, and
                    // only the rows before it stay in the table.
                    versionTable.Add(name, new AssetBundleInfo(ver, crc));
                }
            }
        }
        catch (Exception e)
        {
            errorText = "" + e.ToString();
        }

        if (!string.IsNullOrEmpty(errorText))
        {
            // This dialog passes false and the code does not loop, so initialization carries on
            // with whatever versionTable holds.
            yield return InitGameSystem.OfficialSiteDialogTask(StringTable.SystemUI12, "44", errorText, false);
            errorText = null;
        }

        // Shipped bundles are only registered in a player build, and only when the platform
        // setting does not ignore them.
        if (!Application.isEditor && !AvabelSetting.Instance.GetDataOnPlatform().IgnoreInternalResources)
        {
            // 内部リソース登録
            byte[] readyBytes = null;
            TextAsset readyAsset = Resources.Load(ready_asset_path) as TextAsset;
            if (readyAsset != null)
            {
                readyBytes = readyAsset.bytes;
            }

            if (readyBytes != null)
            {
                try
                {
                    using (var www_stream = new MemoryStream(readyBytes))
                    using (var zipFile = new ZipFile(www_stream))
                    {
                        // Reads the entry named by CommonApi.revisionListPath, not the
                        // revisionListPath argument.
                        var zipEntry = zipFile.GetEntry(CommonApi.revisionListPath);
                        if (zipEntry == null)
                        {
                            dst(NfString.Format("{0} is not contained in archive.", CommonApi.revisionListPath));
                            yield break;
                        }
                        byte[] entryBytes = new byte[zipEntry.Size];
                        using (var zipStream = zipFile.GetInputStream(zipEntry))
                        {
                            StreamUtils.ReadFully(zipStream, entryBytes);
                        }

                        string readyText = Encoding.UTF8.GetString(entryBytes);

                        using (StringReader stringReader = new StringReader(readyText))
                        {
                            stringReader.ReadLine();
                            while (stringReader.Peek() >= 0)
                            {
                                string readyInfo = stringReader.ReadLine();
                                if (readyInfo == null)
                                {
                                    break;
                                }

                                string[] columns = readyInfo.Split(',');
                                if (columns.Length < 2)
                                {
                                    continue;
                                }

                                var name = columns[0];

                                // int.Parse throws on a bad version. The empty catch below then
                                // ends registration silently, and only the rows read so far stay
                                // registered.
                                int ver = int.Parse(columns[1]);

                                uint crc = 0;
                                if (columns.Length >= 4)
                                {
                                    uint.TryParse(columns[3], out crc);
                                }
                                if (AvabelSetting.Instance.MyCacheSystem)
                                {
                                    if (columns.Length < 5)
                                    {
                                        crc = 0;
                                    }
                                    else
                                    {
                                        uint.TryParse(columns[4], out crc);
                                    }
                                }

                                // The first row for a name wins; later duplicates are skipped.
                                if (internalVersionTable.ContainsKey(name))
                                {
                                    continue;
                                }

                                // サーバ側の方が新しい場合は内部リソースを使わない
                                if (versionTable.ContainsKey(name) && ver < versionTable[name].ver)
                                {
                                    continue;
                                }

                                internalVersionTable.Add(name, new AssetBundleInfo(ver, crc));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // The optional common bundle is retried until the download gives no error, then loaded and
        // kept in commonBundleS.
        if (commonBundleResouceUrl != null)
        {
            while (true)
            {
                string commonError = null;
                byte[] commonBytes = null;
                duringLoad = true;
                yield return WWWUtil.LoadWWW((string error, byte[] bytes) =>
                {
                    commonError = error;
                    commonBytes = bytes;
                }, commonBundleResouceUrl, new byte[1], new Dictionary<string, string>() { { "cache-control", "no-cache" } }, 30f, 6);
                duringLoad = false;

                if (commonError != null)
                {
                    yield return InitGameSystem.OfficialSiteDialogTask(StringTable.SystemUI12, "42", commonError, true);
                    continue;
                }

                if (commonBytes != null)
                {
                    // Encrypted builds must decrypt the raw bytes before Unity can read them as a
                    // bundle.
                    if (AvabelSetting.Instance.isEncryption)
                    {
                        commonBytes = CommonUtilBase.DecryptAssetBundle(commonBytes);
                    }
                    AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(commonBytes);
                    yield return request;
                    commonBundleS.Add(request.assetBundle);
                }
                break;
            }
        }

        // Reached only after the revision list, the internal table and the common bundle have all
        // been handled.
        dst(null);  // success!
    }



    /// <summary>
    /// A path registered in internalVersionTable is served from a base built on
    /// streamingAssetsPath, and every other path uses the server baseUrl. The argument must already
    /// include ASSETBUNDLE_SUFFIX, because both tables are keyed that way.
    /// </summary>
    private string GetAssetBaseURL(string assetPath)
    {
        if (internalVersionTable.ContainsKey(assetPath))
        {
            string assetBasePath;
            if (Application.isEditor)
            {
                assetBasePath = "" + Application.streamingAssetsPath;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                assetBasePath = "" + Application.streamingAssetsPath;
            }
            else
            {
                assetBasePath = Application.streamingAssetsPath;
            }
            return assetBasePath + "";
        }
        return baseUrl;
    }

    static public Coroutine LoadResourceStart(Action<string, UnityEngine.Object> dst, string assetPath)
    {
        // Defaults to caching until scene load and NORMAL priority.
        return LoadResourceStart(dst, assetPath, UnloadTiming.SceneLoad, LOAD_PRIORITY.NORMAL);
    }

    static public Coroutine LoadResourceStart(Action<string, UnityEngine.Object> dst, string assetPath, UnloadTiming unloadTiming, LOAD_PRIORITY loadPriority = LOAD_PRIORITY.NORMAL)
    {
        return inst.StartCoroutine(inst.loadResourceTask(dst, assetPath, unloadTiming, false, loadPriority));
    }

    /// <summary>
    /// Resolves an asset by trying Resources, then the memory cache, then loading the bundle. dst
    /// gets (null, asset) on success, or an error text with a possibly null asset.
    /// </summary>
    public IEnumerator loadResourceTask(Action<string, UnityEngine.Object> dst, string path, UnloadTiming unloadTiming, bool do_progress, LOAD_PRIORITY loadPriority = LOAD_PRIORITY.NORMAL)
    {
        string commonBundleUrl = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string bundleUrl = GetAssetBaseURL(commonBundleUrl) + commonBundleUrl;

        // Waits until no other loader holds this path, so two coroutines never load the same
        // bundle in parallel.
        while (curWWWS.FindIndex((string url) => { return (url == path); }) >= 0)
        {
            yield return null;
        }
        curWWWS.Add(path);

        // HIGH skips the wait but still adds to fgCurWWWS, so high-priority loads can push the
        // count above fgCurWWWSMax.
        if (loadPriority != LOAD_PRIORITY.HIGH)
        {
            while (fgCurWWWS.Count >= fgCurWWWSMax)
            {
                yield return null;
            }
        }
        fgCurWWWS.Add(path);

        string error_text = null;
        // A copy in Resources takes precedence over any bundle, and in that case nothing is added
        // to the memory cache.
        UnityEngine.Object foundAsset = Resources.Load(path);
        if (foundAsset == null)
        {
            yield return findInMemoryCacheAsync(path, (UnityEngine.Object res) => { foundAsset = res; });
        }

        if (foundAsset == null)
        {
            AssetBundle bundle = null;
            yield return loadAssetBundleFromPath((string arg1, AssetBundle arg2) =>
            {
                error_text = arg1;
                bundle = arg2;
            }, path, do_progress);

            if (error_text == null)
            {
                if (bundle == null)
                {
                    error_text = "Failed to load.";
                }
                else
                {
                    if (!isLoadingMapResource)
                    {
                        // While a map resource is loading, the bundle is cached but foundAsset
                        // stays null, so dst then receives no error and no asset.
                        yield return AssetBundleExtension.GetMainAssetAsync(bundle, path, (UnityEngine.Object res) => { foundAsset = res; });
                    }
                    // The bundle is cached even when its main asset was not extracted, so a later
                    // request finds it in memory.
                    MemoryCacheAdd(path, unloadTiming, bundle);
                }
            }
        }

        //全てのロードが完了したらリストから外す
        fgCurWWWS.Remove(path);
        curWWWS.Remove(path);

        dst(error_text, foundAsset);
    }




    /// <summary>
    /// Map bundles always use SceneLoad timing and NORMAL priority through this entry.
    /// </summary>
    static public Coroutine loadMapResourceStart(Action<string, UnityEngine.Object, string> dst, string path)
    {
        return inst.StartCoroutine(inst.loadMapResourceTask(dst, path, UnloadTiming.SceneLoad, false, LOAD_PRIORITY.NORMAL));
    }

    /// <summary>
    /// dst receives (error, null, null) on failure. On success it receives either a prefab with an
    /// empty scene name, or a null prefab with the scene name of a streamed scene bundle.
    /// </summary>
    public IEnumerator loadMapResourceTask(Action<string, UnityEngine.Object, string> dst, string path, UnloadTiming unloadTiming, bool do_progress, LOAD_PRIORITY loadPriority = LOAD_PRIORITY.NORMAL)
    {
        string commonBundleUrl = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string bundleUrl = GetAssetBaseURL(commonBundleUrl) + commonBundleUrl;

        while (curWWWS.FindIndex((string url) => { return (url == path); }) >= 0)
        {
            yield return null;
        }
        // Unlike loadResourceTask, this waits for a foreground slot before taking the per-path
        // lock.
        if (loadPriority != LOAD_PRIORITY.HIGH)
        {
            while (fgCurWWWS.Count >= fgCurWWWSMax)
            {
                yield return null;
            }
        }
        curWWWS.Add(path);
        fgCurWWWS.Add(path);

        string error_text = null;
        UnityEngine.Object foundAsset = null;
        string sceneName = string.Empty;

        // A memory-cache hit skips loading, and MemoryCacheFind also moves the entry to the
        // most-recently-used end.
        AssetBundle bundle = MemoryCacheFind(path);
        if (bundle == null)
        {
            this.cacheSceneMapPath = path;
            yield return loadAssetBundleFromPath((string arg1, AssetBundle arg2) =>
            {
                error_text = arg1;
                bundle = arg2;
            }, path, do_progress);
            if (bundle != null)
            {
                this.cacheSceneMap = bundle;
                MemoryCacheAdd(this.cacheSceneMapPath, unloadTiming, this.cacheSceneMap);
                cacheSceneMap = null;
            }
            this.cacheSceneMapPath = string.Empty;
        }

        // No error text but no bundle still counts as a failure.
        if (error_text == null && bundle == null)
        {
            error_text = "Failed to load.";
        }

        //シーンの切り替わり直前はリストから外すだけ
        if (error_text == null && !isLoadingMapResource)
        {
            yield return JudgeMapAssetExec((UnityEngine.Object prefab, string assetSceneName) =>
            {
                foundAsset = prefab;
                sceneName = assetSceneName;
            }, bundle, path);
        }

        //全てのロードが完了したらリストから外す
        fgCurWWWS.Remove(path);
        curWWWS.Remove(path);

        if (error_text != null)
        {
            dst(error_text, null, null);
            yield break;
        }
        dst(null, foundAsset, sceneName);
    }

    private void LoadLocalAsset(Action<UnityEngine.Object> dst, string path, string extension, Type findType)
    {
        dst(null);
    }

    /// <summary>
    /// A streamed-scene bundle has no main asset to load, so only its scene name is returned; any
    /// other bundle yields its main asset and a null name.
    /// </summary>
    IEnumerator JudgeMapAssetExec(Action<UnityEngine.Object, string> dst,AssetBundle checkAssetBundle, string path)
    {
        if (checkAssetBundle.isStreamedSceneAssetBundle)
        {
            string sceneName = GetStreamedSceneName(checkAssetBundle);
            dst(null, sceneName);
            yield break;
        }
        UnityEngine.Object foundAsset = null;
        yield return AssetBundleExtension.GetMainAssetAsync(checkAssetBundle, path, (UnityEngine.Object res) => { foundAsset = res; });
        dst(foundAsset, null);
        yield break;
    }
    private string GetStreamedSceneName(AssetBundle asset)
    {
        // Uses the first scene path only; for example "Assets/Maps/Town.unity" gives "Town".
        return Path.GetFileNameWithoutExtension(asset.GetAllScenePaths()[0]);
    }

    /// <summary>
    /// Defaults to FewSecondsLater, so the bundle is soon eligible for trimming.
    /// </summary>
    static public Coroutine LoadResourceCacheOrDownload(Action<string, UnityEngine.Object> dst, string path, float timeout, UnloadTiming unloadTiming = UnloadTiming.FewSecondsLater)
    {
        return inst.StartCoroutine(inst.loadResourceCacheOrDownload(dst, path, timeout, unloadTiming));
    }

    /// <summary>
    /// Loads with a hard timeout of timeout seconds from the start, unlike the 30-second idle
    /// timeout in loadAssetBundleFromPath. It uses no foreground or background slot, only the
    /// per-path lock.
    /// </summary>
    public IEnumerator loadResourceCacheOrDownload(Action<string, UnityEngine.Object> dst, string path, float timeout, UnloadTiming unloadTiming)
    {
        string commonBundleUrl = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string bundleUrl = GetAssetBaseURL(commonBundleUrl) + commonBundleUrl;

        while (curWWWS.FindIndex((string url) => { return (url == path); }) >= 0)
        {
            yield return null;
        }
        curWWWS.Add(path);

        // メモリキャッシュから読んでみる
        UnityEngine.Object obj = null;
        // A memory-cache hit releases the lock and returns at once, without any download.
        yield return findInMemoryCacheAsync(path, (UnityEngine.Object res) => { obj = res; });
        if (obj != null)
        {
            curWWWS.Remove(path);
            dst(null, obj);
            yield break;
        }

        // Version and CRC are looked up with the suffixed key, and the CRC is passed whether or
        // not the CRCCheck setting is on.
        int version = getVersion(commonBundleUrl);
        uint crc = getCRC(commonBundleUrl);

        string error_text = null;
        AssetBundle bundle = null;
        // With Caching ready, Unity's versioned cache is used; otherwise a plain request downloads
        // the bundle every time.
        using (WWW www = Caching.ready ? WWW.LoadFromCacheOrDownload(bundleUrl, version, crc) : new WWW(bundleUrl))
        {
            // The deadline is fixed when the request starts, so a slow but progressing download
            // still times out.
            DateTime timeout_time = DateTime.Now.AddSeconds(timeout);
            while (!www.isDone)
            {
                if (timeout_time < DateTime.Now)
                {
                    error_text = "Timeout";
                    break;
                }
                yield return null;
            }
            if (error_text == null)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    bundle = AvabelSetting.Instance.isEncryption ? AssetBundle.LoadFromMemory(CommonUtilBase.DecryptAssetBundle(www.bytes)) : www.assetBundle;
                }
                else
                {
                    error_text = www.error;
                }
            }
        }

        // The error text falls back to a generic message when the request succeeded but no bundle
        // was produced.
        if (bundle == null)
        {
            curWWWS.Remove(path);
            dst(error_text ?? "Failed to load.", null);
            yield break;
        }

        UnityEngine.Object asset = null;
        yield return AssetBundleExtension.GetMainAssetAsync(bundle, path, (UnityEngine.Object res) => { asset = res; });
        // The main asset is extracted before caching, and the lock is released only after both
        // steps.
        MemoryCacheAdd(path, unloadTiming, bundle);
        curWWWS.Remove(path);
        dst(null, asset);
    }






    /// <summary>
    /// セーブデータ用にサーバからリソースをロードし終わるまで待つ
    /// </summary>
    public IEnumerator downloadResourceTask(Action<string> dst, string path)
    {
        // Convenience overload without progress tracking.
        return downloadResourceTask(dst, path, false);
    }


    /// <summary>
    /// True on Unity 4.2 and later, as computed by isVersion420; IsFileCached then strips the
    /// prefab prefix from paths.
    /// </summary>
    static public bool isEnablePrefabTrap
    {
        get
        {
            return isVersion420;
        }
    }

    static bool isVersion420
    {
        get
        {
            // The version is parsed on every call, but it is only used the first time, to set
            // state_version420. For "4.3.2f2" the value is 4.3, which gives state 2 and returns
            // true; for 4.1 it gives state 0 and false.
            float unityVersion = GetUnityVersion();
            if (state_version420 < 0)
            {
                if (unityVersion == 4.2f)
                {
                    state_version420 = 1;
                }
                else if (unityVersion >= 4.3f)
                {
                    state_version420 = 2;
                }
                else
                {
                    state_version420 = 0;
                }
            }
            return 0 < state_version420;
        }
    }

    // Unityのバージョンを取得する。
    // 例:
    //     4.2f1-HTP(i) のとき 4.2
    //     4.3.2f2 のとき 4.3
    public static Single GetUnityVersion()
    {
        // Takes the first "digits.digits" match; parsing uses the invariant culture so the dot is
        // read the same under every device locale.
        string pattern = @"([0-9]+\.[0-9]+)";
        Regex regexAssetsVersion = new Regex(pattern);
        Match matchAssetsVersion;

        matchAssetsVersion = regexAssetsVersion.Match(Application.unityVersion);

        return Single.Parse(matchAssetsVersion.Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prefetch: loads a bundle only to fill the disk cache, then unloads it. dst receives null or
    /// an error text.
    /// </summary>
    public IEnumerator downloadResourceTask(Action<string> dst, string path, bool do_progress)
    {
        string commonBundleUrl = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string bundleUrl = GetAssetBaseURL(commonBundleUrl) + commonBundleUrl;

        // Nothing is fetched when the bundle is already in memory or in the Unity or storage
        // cache.
        if (isCachedFromPath(path))
        {
            dst(null);
            yield break;
        }

        // The probe load is released again, because only the existence check was needed.
        UnityEngine.Object resource = Resources.Load(path);
        if (resource != null)
        {
            Resources.UnloadAsset(resource);
            dst(null);
            yield break;
        }

        // Waits both for the per-path lock and for the single background slot.
        while (curWWWS.FindIndex((string url) => { return (url == path); }) >= 0
            || bgCurWWWS.Count >= bgCurWWWSMax)
        {
            yield return null;
        }
        curWWWS.Add(path);
        bgCurWWWS.Add(path);

        string error_text = null;
        AssetBundle bundle = null;
        yield return loadAssetBundleFromPath((string arg1, AssetBundle arg2) =>
        {
            error_text = arg1;
            bundle = arg2;
        }, path, do_progress);

        curWWWS.Remove(path);
        bgCurWWWS.Remove(path);
        if (!string.IsNullOrEmpty(error_text))
        {
            dst(error_text);
            yield break;
        }
        if (bundle != null)
        {
            // Unload(true) also destroys any objects loaded from the bundle; only the cached copy
            // on disk is kept.
            bundle.Unload(true);
        }
        dst(null);
    }

    /// <summary>
    /// Removes every occurrence of ASSET_PREFAB_PREFIX_AND; only when that changed nothing does it
    /// remove ASSET_PREFAB_PREFIX_IOS, so at most one prefix kind is stripped.
    /// </summary>
    static private string RemovePathPrefab(string path)
    {
        int before = path.Length;

        path = path.Replace(AvabelSetting.ASSET_PREFAB_PREFIX_AND, "");

        if (path.Length < before)
        {
            return path;
        }

        path = path.Replace(AvabelSetting.ASSET_PREFAB_PREFIX_IOS, "");

        return path;
    }

    /// <summary>
    /// Core bundle fetch used by most loaders. It calls dst(null, bundle) on success, or (error,
    /// null) on a timeout or request error. When loadWWWFromURLAndPath returns null, both arguments
    /// are null.
    /// </summary>
    private IEnumerator loadAssetBundleFromPath(Action<string, AssetBundle> dst, string path, bool do_progress)
    {
        string error_text = null;
        AssetBundle bundle = null;

        // ネット上のバンドルファイル
        string commonBundleUrl = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string assetBaseUrl = GetAssetBaseURL(commonBundleUrl);
        string bundleUrl = assetBaseUrl + commonBundleUrl;

        using (WWW www = loadWWWFromURLAndPath(assetBaseUrl, commonBundleUrl))
        {
            if (www != null)
            {
                if (do_progress)
                {
                    progress_wwwS.Add(www);
                }

                // Idle timeout: each rise in progress pushes the deadline 30 seconds ahead. If
                // progress stalls at 0.4 from t=10 s, the load fails with "Timeout" at t=40 s.
                float progress = 0f;
                DateTime timeout_time = DateTime.Now;
                timeout_time = timeout_time.AddSeconds(30);

                while (!www.isDone)
                {
                    if (progress < www.progress)
                    {
                        progress = www.progress;
                        timeout_time = DateTime.Now.AddSeconds(30);
                    }
                    if (timeout_time < DateTime.Now)
                    {
                        error_text = "Timeout";
                        break;
                    }
                    yield return null;
                }

                if (do_progress)
                {
                    progress_wwwS.Remove(www);
                }

                if (error_text == null)
                {
                    error_text = www.error;
                    if (string.IsNullOrEmpty(error_text))
                    {
                        error_text = null;
                        if (AvabelSetting.Instance.isEncryption)
                        {
                            bundle = AssetBundle.LoadFromMemory(CommonUtilBase.DecryptAssetBundle(www.bytes));
                        }
                        else
                        {
                            bundle = www.assetBundle;
                        }

                        if (AvabelSetting.Instance.MyCacheSystem)
                        {
                            // Under MyCacheSystem the downloaded bytes are written to storage with
                            // the current version, which lets loadCacheOrDownload and
                            // isCachedFromPath find them later.
                            CommonApi.WriteCacheInStorage(www, commonBundleUrl, getVersion(commonBundleUrl));
                        }
                    }
                }
            }
        }

        dst(error_text, bundle);
    }


    public IEnumerator ReadyAssetBundle()
    {
        // The callback discards both error and bundle, so this runs only for the load's side
        // effects, such as the storage-cache write.
        yield return loadAssetBundleFromPath((string arg1, AssetBundle arg2) =>
        {
        }, "data/ready", false);
    }



    /// <summary>
    /// メモリキャッシュを強制的に開放する
    /// </summary>
    public void Reset()
    {
        // Only trims bundleTableFewSeconds down to assetCacheCount, the same as every LateUpdate;
        // bundles in bundleTableAppQuit and commonBundleS stay loaded.
        ResetFewSecondsBundle();

        Resources.UnloadUnusedAssets();
    }

    void ResetFewSecondsBundle()
    {
        // Example: with 32 entries and none of them loading, the two oldest are unloaded. The loop
        // stops early at the first entry whose path is still in curWWWS, which keeps every newer
        // entry too.
        while (bundleTableFewSeconds.Count > AssetBundleManager.assetCacheCount)
        {
            KeyValuePair<string, AssetBundle> pair = bundleTableFewSeconds[0];
            // Entries with an empty key are dropped without the in-use check.
            if (string.IsNullOrEmpty(pair.Key))
            {
                if (pair.Value)
                {
                    // Unload(false) frees the bundle but keeps objects already loaded from it
                    // alive.
                    pair.Value.Unload(false);
                }
                bundleTableFewSeconds.RemoveAt(0);
                continue;
            }
            if (curWWWS.Contains(pair.Key))
            {
                break;
            }
            if (pair.Value)
            {
                pair.Value.Unload(false);
            }
            bundleTableFewSeconds.RemoveAt(0);
        }
    }

    void SetNoBackupAttribute()
    {
    }

    void OnApplicationPause()
    {
        SetNoBackupAttribute();
    }

    void OnApplicationQuit()
    {
        ResetFewSecondsBundle();

        // Drops the references to the common bundles without calling Unload on them.
        commonBundleS.Clear();

        SetNoBackupAttribute();
    }

    static public AssetBundleManager inst
    {
        get
        {
            // Unity's bool conversion treats a destroyed instance as false, so the object is
            // looked up again after destruction.
            if (m_inst)
            {
                return m_inst;
            }
            m_inst = FindObjectOfType(typeof(AssetBundleManager)) as AssetBundleManager;
            return m_inst;
        }
    }

    /// <summary>
    /// Synchronous lookup. It can return null while a background download it starts is still
    /// running.
    /// </summary>
    static public UnityEngine.Object LoadResource(string assetPath, UnloadTiming unloadTiming)
    {
        return inst.loadResource(assetPath, unloadTiming);
    }

    /// <summary>
    /// Tries the memory cache, then a synchronous load from the storage cache or Unity's cache,
    /// then starts an async download and returns the Resources copy, if any. It never waits.
    /// </summary>
    private UnityEngine.Object loadResource(string path, UnloadTiming unloadTiming)
    {
        string commonBundleUrl = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string assetBaseUrl = GetAssetBaseURL(commonBundleUrl);
        string bundleUrl = assetBaseUrl + commonBundleUrl;

        UnityEngine.Object foundAsset = findInMemoryCache(path);
        if (foundAsset != null)
        {
            return foundAsset;
        }

        // When another loader holds this path, it returns null rather than blocking.
        if (curWWWS.FindIndex((string url) => { return (url == path); }) >= 0)
        {
            return null;
        }

        foundAsset = null;
        AssetBundle bundle = null;

        if (Caching.ready)
        {
            if (AvabelSetting.Instance.MyCacheSystem)
            {
                int version = getVersion(commonBundleUrl);
                // The stored PlayerPrefs value under the suffixed path is the version last written
                // to storage; 0 means never written and is never treated as cached.
                int current = PlayerPrefs.GetInt(commonBundleUrl);
                if (current != 0 && current == version)
                {
                    string localPath = Application.persistentDataPath + CommonApi.ASSET_SAVE_PATH + CommonApi.ConversionFileName(commonBundleUrl);
                    if (File.Exists(localPath))
                    {
                        if (AvabelSetting.Instance.isEncryption)
                        {
                            bundle = AssetBundle.LoadFromMemory(CommonUtilBase.DecryptAssetBundle(File.ReadAllBytes(localPath)));
                        }
                        else
                        {
                            bundle = AssetBundle.LoadFromFile(localPath);
                        }
                    }
                }
            }
            else if (Caching.IsVersionCached(bundleUrl, getVersion(commonBundleUrl)))
            {
                // Reached only when Unity reports this exact version as cached.
                using (WWW www = loadWWWFromURLAndPath(assetBaseUrl, commonBundleUrl))
                {
                    if (www != null)
                    {
                        if (AvabelSetting.Instance.isEncryption)
                        {
                            bundle = AssetBundle.LoadFromMemory(CommonUtilBase.DecryptAssetBundle(www.bytes));
                        }
                        else
                        {
                            bundle = www.assetBundle;
                        }
                    }
                }
            }
        }

        if (bundle != null)
        {
            // Extracts the main asset synchronously, which blocks the frame, and caches the bundle
            // with the caller's timing.
            foundAsset = AssetBundleExtension.GetMainAsset(bundle);
            MemoryCacheAdd(path, unloadTiming, bundle);
            return foundAsset;
        }

        //非同期でダウンロードする処理
        StartCoroutine(loadResourceCacheOrDownload((string str, UnityEngine.Object obj) =>
        {
            return;
        }, path, 3f, UnloadTiming.FewSecondsLater));

        // The download started above uses a 3-second timeout and discards its result apart from
        // caching the bundle, so a later call may find it in memory. Meanwhile the Resources copy
        // is returned, which may be null.
        foundAsset = Resources.Load(path);

        return foundAsset;
    }

    /// <summary>
    /// リソースを非同期でロードし、Actionで返す（コルーチンを直接CommonApiで回す場合の記述を省略）
    /// </summary>
    /// <param name="assetPath"></param>
    /// <param name="unloadTiming"></param>
    /// <param name="obj"></param>
    public static UnityEngine.Object LoadResourceCR(string assetPath, UnloadTiming unloadTiming, System.Action<UnityEngine.Object> obj)
    {
        // _asset is only set if the callback runs before StartCoroutine returns, so callers should
        // rely on the callback rather than the return value.
        UnityEngine.Object _asset = null;
        inst.StartCoroutine(inst.loadResourceCR(assetPath, unloadTiming, (UnityEngine.Object _a1) =>
        {
            _asset = _a1;
            obj(_a1);
        }));

        return _asset;
    }

    /// <summary>
    /// Waits for the path to be free of both locks, then loads with the per-path lock and a
    /// background entry, but without waiting for a free background slot. It falls back to Resources
    /// when no bundle results.
    /// </summary>
    IEnumerator loadResourceCR(string path, UnloadTiming unloadTiming, Action<UnityEngine.Object> _asset)
    {
        string commonBundleUrl = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string assetBaseUrl = GetAssetBaseURL(commonBundleUrl);
        string bundleUrl = assetBaseUrl + commonBundleUrl;

        while (curWWWS.Contains(path) | bgCurWWWS.Contains(path))
        {
            yield return null;
        }

        UnityEngine.Object cachedAsset = null;
        yield return findInMemoryCacheAsync(path, (UnityEngine.Object res) => { cachedAsset = res; });
        if (cachedAsset != null)
        {
            _asset(cachedAsset);
            yield break;
        }

        curWWWS.Add(path);
        bgCurWWWS.Add(path);

        UnityEngine.Object foundAsset = null;
        AssetBundle bundle = null;
        // Without MyCacheSystem and with Caching not ready, no request is made and the Resources
        // fallback is used.
        if (AvabelSetting.Instance.MyCacheSystem || Caching.ready)
        {
            using (WWW www = loadWWWFromURLAndPath(assetBaseUrl, commonBundleUrl))
            {
                if (www != null)
                {
                    float progress = 0f;
                    // A fixed 30-second deadline: progress is tracked but, unlike
                    // loadAssetBundleFromPath, does not extend the timeout.
                    DateTime timeout_time = DateTime.Now.AddSeconds(30);
                    while (!www.isDone)
                    {
                        if (progress < www.progress)
                        {
                            progress = www.progress;
                        }
                        if (timeout_time < DateTime.Now)
                        {
                            break;
                        }
                        yield return null;
                    }

                    string error_text = www.error;
                    // Checking isDone separates a timed-out request from a finished one, since a
                    // request still running after the deadline may report no error yet.
                    if (www.isDone && string.IsNullOrEmpty(error_text))
                    {
                        if (AvabelSetting.Instance.isEncryption)
                        {
                            bundle = AssetBundle.LoadFromMemory(CommonUtilBase.DecryptAssetBundle(www.bytes));
                        }
                        else
                        {
                            bundle = www.assetBundle;
                        }

                        if (AvabelSetting.Instance.MyCacheSystem)
                        {
                            CommonApi.WriteCacheInStorage(www, commonBundleUrl, getVersion(commonBundleUrl));
                        }
                    }
                }
            }
        }

        if (bundle != null)
        {
            UnityEngine.Object asset = null;
            yield return AssetBundleExtension.GetMainAssetAsync(bundle, path, (UnityEngine.Object res) => { asset = res; });
            MemoryCacheAdd(path, unloadTiming, bundle);
            foundAsset = asset;
        }
        else
        {
            foundAsset = Resources.Load(path);
        }

        curWWWS.Remove(path);
        bgCurWWWS.Remove(path);
        _asset(foundAsset);
    }

    /// <summary>
    /// Picks one source: the MyCacheSystem storage cache or download, else Unity's versioned cache,
    /// else an uncached request. The CRC passed to Unity is 0 unless CRCCheck is on.
    /// </summary>
    private WWW loadWWWFromURLAndPath(string url, string assetPath)
    {
        string bundleUrl = url + assetPath;

        int version = getVersion(assetPath);
        uint crc = 0;
        if (AvabelSetting.Instance.CRCCheck)
        {
            crc = getCRC(assetPath);
        }

        if (AvabelSetting.Instance.MyCacheSystem)
        {
            return loadCacheOrDownload(assetPath, version);
        }
        if (Caching.ready)
        {
            return WWW.LoadFromCacheOrDownload(bundleUrl, version, crc);
        }
        return new WWW(bundleUrl);
    }
    
    private WWW loadCacheOrDownload(string assetPath, int version)
    {
        // The cached copy is used only when the stored version is non-zero, equals the wanted
        // version, and the file still exists.
        int current = PlayerPrefs.GetInt(assetPath);
        string localFileName = CommonApi.ConversionFileName(assetPath);

        if (current != 0
            && current == version
            && File.Exists(Application.persistentDataPath + CommonApi.ASSET_SAVE_PATH + localFileName))
        {
            return CommonApi.ReadCacheInStorage(localFileName);
        }
        return CommonApi.LoadWWWResource(assetPath);
    }

    private IEnumerator loadCacheOrDownload(Action<WWW> act, string assetPath, int ver, uint crc = 0, int retryCnt = 3)
    {
        // Waits on the request, then reports it through act, or null after all retries fail.
        WWW www = loadCacheOrDownload(assetPath, ver);
        while (!www.isDone)
        {
            yield return null;
        }

        // A CRC of 0 skips the checksum and only the request error counts.
        bool failed = !string.IsNullOrEmpty(www.error);
        if (!failed && crc != 0)
        {
            failed = CRC32.Calc(www.bytes) != crc;
        }

        // Example with retryCnt 3: the calls with 3, 2, 1 and 0 each make one attempt, so there
        // are up to four attempts before act(null).
        if (failed)
        {
            www.Dispose();
            if (retryCnt <= 0)
            {
                act(null);
                yield break;
            }
            yield return loadCacheOrDownload((WWW lambdaArg) => { www = lambdaArg; }, assetPath, ver, crc, --retryCnt);
        }
        act(www);
    }

    /// <summary>
    /// True when either the server or the internal table lists the suffixed path.
    /// </summary>
    public bool ContainsKeyVersionTable(string assetPath)
    {
        return (versionTable.ContainsKey(assetPath) || internalVersionTable.ContainsKey(assetPath));
    }
    /// <summary>
    /// Internal entries take precedence. An unlisted path gives version 0, which the storage-cache
    /// checks never accept as cached.
    /// </summary>
    public int getVersion(string assetPath)
    {
        int ver = 0;
        if (internalVersionTable.ContainsKey(assetPath))
        {
            AssetBundleInfo obj = internalVersionTable[assetPath];
            ver = obj.ver;
        }
        else if (versionTable.ContainsKey(assetPath))
        {
            AssetBundleInfo obj = versionTable[assetPath];
            ver = obj.ver;
        }
        return ver;
    }

    /// <summary>
    /// Same precedence as getVersion; 0 when unlisted.
    /// </summary>
    public UInt32 getCRC(string assetPath)
    {
        uint crc = 0;
        if (internalVersionTable.ContainsKey(assetPath))
        {
            AssetBundleInfo obj = internalVersionTable[assetPath];
            crc = obj.crc;
        }
        else if (versionTable.ContainsKey(assetPath))
        {
            AssetBundleInfo obj = versionTable[assetPath];
            crc = obj.crc;
        }
        return crc;
    }

    /// <summary>
    /// Checks memory first, then disk, which requires the suffixed path to be in a version table
    /// and its exact version to be stored.
    /// </summary>
    public bool isCachedFromPath(string path)
    {
        bool ret = false;

        ret = MemoryCacheIsCachedFromPath(path);
        if (ret)
        {
            return ret;
        }

        string web_path = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string baseUrl = GetAssetBaseURL(web_path);
        string bundleUrl = baseUrl + web_path;

        if (AvabelSetting.Instance.MyCacheSystem)
        {
            // The storage cache counts only when the stored version matches and the file is
            // present.
            if (ContainsKeyVersionTable(web_path)
                && PlayerPrefs.GetInt(web_path) == getVersion(web_path)
                && File.Exists(Application.persistentDataPath + CommonApi.ASSET_SAVE_PATH + CommonApi.ConversionFileName(web_path)))
            {
                ret = true;
            }
        }
        else
        {
            if (ContainsKeyVersionTable(web_path)
                && Caching.ready
                && Caching.IsVersionCached(bundleUrl, getVersion(web_path)))
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Synchronous main-asset extraction, which blocks the frame; a hit also refreshes the entry's
    /// recency.
    /// </summary>
    private UnityEngine.Object findInMemoryCache(string path)
    {
        UnityEngine.Object foundAsset = null;
        AssetBundle bundle = MemoryCacheFind(path);
        if (bundle != null)
        {
            foundAsset = AssetBundleExtension.GetMainAsset(bundle);
        }
        return foundAsset;
    }

    /// <summary>
    /// Async counterpart that reports through dest, null on a miss.
    /// </summary>
    private IEnumerator findInMemoryCacheAsync(string path, Action<UnityEngine.Object> dest)
    {
        UnityEngine.Object foundAsset = null;
        AssetBundle bundle = MemoryCacheFind(path);
        if (bundle != null)
        {
            yield return AssetBundleExtension.GetMainAssetAsync(bundle, path, (UnityEngine.Object res) => { foundAsset = res; });
        }
        dest(foundAsset);
    }
    /// <summary>
    /// The short-lived list is searched first and a hit is moved to the end, which marks it most
    /// recently used. bundleTableAppQuit is consulted only when the list has no entry.
    /// </summary>
    private AssetBundle MemoryCacheFind(string path)
    {
        AssetBundle ret = null;
        int index = bundleTableFewSeconds.FindIndex((KeyValuePair<string, AssetBundle> pair) => { return (pair.Key == path); });
        if (ret == null && index >= 0)
        {
            KeyValuePair<string, AssetBundle> pair = bundleTableFewSeconds[index];
            ret = pair.Value;
            bundleTableFewSeconds.RemoveAt(index);
            bundleTableFewSeconds.Add(pair);
        }
        if (ret == null)
        {
            AssetBundle foundAsset;
            if (bundleTableAppQuit.TryGetValue(path, out foundAsset))
            {
                ret = foundAsset;
            }
        }
        return ret;
    }
    /// <summary>
    /// Pure check with no recency update, unlike MemoryCacheFind.
    /// </summary>
    private bool MemoryCacheIsCachedFromPath(string path)
    {
        bool ret = false;
        if (!ret)
        {
            if (bundleTableFewSeconds.Exists((KeyValuePair<string, AssetBundle> pair) => { return (pair.Key == path); }))
            {
                ret = true;
            }
        }
        if (!ret)
        {
            if (bundleTableAppQuit.ContainsKey(path))
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// AppQuit overwrites any existing entry for the path, while other timings append to the list,
    /// where LateUpdate may unload them.
    /// </summary>
    private void MemoryCacheAdd(string path, UnloadTiming unloadTiming, AssetBundle bundle)
    {
        if (unloadTiming == UnloadTiming.AppQuit)
        {
            bundleTableAppQuit[path] = bundle;
            return;
        }
        bundleTableFewSeconds.Add(new KeyValuePair<string, AssetBundle>(path, bundle));
    }

    /// <summary>
    /// Sums raw progress values: two requests at 0.5 and 1.0 give 1.5, so callers must divide by
    /// the count if they want a fraction.
    /// </summary>
    public float getSumProgress()
    {
        float ret = 0.0f;
        foreach (WWW www in progress_wwwS)
        {
            ret += www.progress;
        }
        return ret;
    }

    /// <summary>
    /// Counts every path holding the per-path lock, including loads still waiting for a slot.
    /// </summary>
    public int countOfLoading()
    {
        return curWWWS.Count;
    }

    void LateUpdate()
    {
        // Trims the short-lived cache every frame, after Update has run.
        ResetFewSecondsBundle();
    }

    /// <summary>
    /// Unloads and forgets the path in both caches; unloadAllLoadedObjects true also destroys
    /// objects already loaded from the bundle.
    /// </summary>
    public void removeResource(string path, bool unloadAllLoadedObjects = false)
    {
        int index = bundleTableFewSeconds.FindIndex((KeyValuePair<string, AssetBundle> pair) => { return (pair.Key == path); });
        if (index >= 0)
        {
            KeyValuePair<string, AssetBundle> pair = bundleTableFewSeconds[index];
            pair.Value.Unload(unloadAllLoadedObjects);
            bundleTableFewSeconds.RemoveAt(index);
        }
        if (bundleTableAppQuit.ContainsKey(path))
        {
            bundleTableAppQuit[path].Unload(unloadAllLoadedObjects);
            bundleTableAppQuit.Remove(path);
        }
    }

    public string getBaseUrl()
    {
        return baseUrl;
    }

    /// <summary>
    /// パスを指定して指定したファイルがキャッシュされているかを返す
    /// </summary>
    public static bool IsFileCached(string path)
    {
        // On Unity 4.2 and later, the prefab prefix is stripped before the key is built.
        if (isEnablePrefabTrap)
        {
            path = RemovePathPrefab(path);
        }

        string web_path = path + AvabelFlagIdDefine.ASSETBUNDLE_SUFFIX;
        string bundleUrl = inst.baseUrl + web_path;
        // Unlike isCachedFromPath, there is no version-table check and no memory check, and
        // baseUrl is used even for internal bundles.
        int version = inst.getVersion(web_path);

        bool ret = false;
        if (AvabelSetting.Instance.MyCacheSystem)
        {
            // For an unlisted path the version is 0 and an unset PlayerPrefs value is also 0, so
            // the result rests on whether the file exists.
            ret = (PlayerPrefs.GetInt(web_path) == version
                && File.Exists(Application.persistentDataPath + CommonApi.ASSET_SAVE_PATH + CommonApi.ConversionFileName(web_path))
                );
        }
        else
        {
            ret = Caching.IsVersionCached(bundleUrl, version);
        }

        return ret;
    }

    public bool IsFileLoaded(string path)
    {
        return MemoryCacheIsCachedFromPath(path);
    }

    public static void CleanCache()
    {
        // Clears Unity's cache, then deletes the storage-cache folder. Stored PlayerPrefs versions
        // remain, but the missing files make every storage check fail. Exceptions during deletion
        // are ignored.
        Caching.ClearCache();

        try
        {
            string dir = Application.persistentDataPath + CommonApi.ASSET_SAVE_PATH;

            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
        catch
        {
        }
    }

    protected void ClearCommonTexture()
    {
        // Destroys every texture in CommonTextureData, then clears the dictionary so no entry
        // refers to a destroyed texture.
        foreach (var t in CommonTextureData)
        {
            Destroy(t.Value);
        }
        CommonTextureData.Clear();
    }

    public Dictionary<string, Texture> CommonTextureData = new Dictionary<string, Texture>();

}

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Events;
using ItemList = NetProtocol.ItemList;

namespace PaidShop
{
    public partial class PaidShopManager : MonoBehaviour
    {
        #region Properties
        /// <summary>
        /// ウィンドウ
        /// </summary>
        private PaidShopWindow window { get ; set; }
        /// <summary>
        /// ウィンドウ
        /// </summary>
        private PaidShopDetailWindow detailWindow { get; set; }

        /// <summary>
        /// ガチャ演出
        /// </summary>
        private GachaDirection.GachaDirection direction { get; set; }
        /// <summary>
        /// 画像マネージャ
        /// </summary>
        private PaidShopImageManager imageManager { get; set; }
        /// <summary>
        /// ロード画面
        /// </summary>
        private LoadingWindow loadingGauge { get; set; }

        /// <summary>
        /// ビジーフラグ
        /// </summary>
        private bool isBusy { get; set; }
        /// <summary>
        /// ショップ表示開始時間
        /// </summary>
        private DateTime shopStartTime { get; set; }
        /// <summary>
        /// WebリビジョンID
        /// </summary>
        private string webGachaRevision { get; set; }
        /// <summary>
        /// 画像リビジョンID
        /// </summary>
        private string imageRevision { get; set; }

        /// <summary>
        /// 画像リフレッシュ
        /// </summary>
        private bool imageRefresh { get; set; }

        /// <summary>
        /// ショップデータ
        /// </summary>
        private ShopData shopData { get; set; }
        /// <summary>
        /// 商品データリスト
        /// </summary>
        private List<ProductData> productDatas { get; set; }

        /// <summary>
        /// ゲーム内ガチャ情報
        /// </summary>
        private List<GachaDetailInfo> inGameGachaList { get; set; }

        /// <summary>
        /// 期間限定リソース情報
        /// </summary>
        private List<TimeLimitResourcePack> timeLimitResourceList { get; set; }
        /// <summary>
        /// ジェムデータ
        /// </summary>
        private GemData gemData { get; set; }

        /// <summary>
        /// プレビューパック
        /// </summary>
        private AvatarPreviewPack previewPack { get; set; }

        /// <summary>
        /// ガチャカテゴリ
        /// </summary>
        private CompactDictionary<string, GachaCategory> categoryDict { get; set; }

        /// <summary>
        /// 終了時のリザルト通知処理
        /// </summary>
        private Action<GameConstants.WindowResult> resultAction { get; set; }

        /// <summary>
        /// 初期カテゴリ
        /// </summary>
        private PaidShopCategory defaultCategory { get; set; }

        /// <summary>
        /// 初期商品ID
        /// </summary>
        private int? defaultProductId { get; set; }

        /// <summary>
        /// 無料ガチャの残り日数
        /// </summary>
        private FreeGachaRemainData freeGachaRemainData { get; set; }
        /// <summary>
        /// 最後に引いたガチャ
        /// </summary>
        private GachaSpinData lastSpinGacha { get; set; }
        /// <summary>
        /// 課金初期化済み
        /// </summary>
        private bool isBuillingInitialized { get; set; }
        #endregion

        #region Object Life Cycle
        public static PaidShopManager Create(Action<GameConstants.WindowResult> result = null, PaidShopCategory defaultCategory = PaidShopCategory.Pickup, int? defaultProductId = null)
        {
            var obj = new GameObject(Module.gwm<string>(3879290720u));
            var manager = obj.AddComponent<PaidShopManager>();
            manager.defaultCategory = defaultCategory;
            manager.defaultProductId = defaultProductId;
            manager.resultAction = result;
            return manager;
        }

        private void Awake()
        {
            // ガチャは、この画面を表示した時点から使用可能とみなす
            NetManager.inst.isAcShopReading = true;

            // 下部UIは非表示にする
            if (NetManager.inst.isLogin)
                UIManager.MainUIVisible = false;

            // 画像マネージャを生成する
            imageManager = gameObject.AddComponent<PaidShopImageManager>();
            imageManager.onLoadStateChanged.AddListener(OnLoadStateChanged);

            // プレビュパックを生成する
            previewPack = new AvatarPreviewPack();
        }

        private void OnDestroy()
        {
            // 期間限定リソース状態を終了
            NetManager.inst.isAcShopReading = false;

            UnregistEvent();
            if (window)
            {
                Destroy(window.gameObject);
                window = null;
            }

            if (direction)
            {
                Destroy(direction.gameObject);
                direction = null;
            }

            if (loadingGauge)
            {
                Destroy(loadingGauge.gameObject);
                loadingGauge = null;
            }

            UIManager.MainUIVisible = true;

            if (isBuillingInitialized) BillingUtil.CloseBilling();
        }
        #endregion

        #region Task

        /// <summary>
        /// Web状態を取得する
        /// </summary>
        /// <param name="resultAction"></param>
        /// <returns></returns>
        private IEnumerator StartTask_GetWebState(Action<InitResult> resultAction)
        {
            while (true)
            {
                var result = InitResult.NONE;
                    var scriptPath = ServerManager.inst.Web_urlGC + nw.UrlManager.WEBURL.GET_GACHA_WEB_STATUS_DATA;
                using (UnityWebRequest request = UnityWebRequestUtil.BuildUnityWebRequest(scriptPath, "GET"))
                {
                    // サーバ通信
                    StartCoroutine(NativeUtils.WebConnectionCoroutine(request, 10.0f));
                    var wait = new WaitWWW(request, CommonConst.API_TIMEOUT_TIME, Localization.Get("60100007"));
                    yield return wait;

                    // 中断回避
                    LoadingLayerManager.inst.avoidLoading(true);

                    // エラー処理
                    if (wait.result == WaitWWW.Result.Success)
                    {
                        var responseText = Encoding.UTF8.GetString(request.downloadHandler.data);
                        var data = WEBAPI.ParseData<GachaState>(responseText, enableAuthError: true);

                        // バージョン不一致でリロード
                        if (data.result_code == WEBAPI.ResultCode.CLIENT_VERSION_CHECK_ERROR)
                        {
                            // エラーメッセージを表示して強制的にリロードさせる
                            var errorMessage = SystemMessage.Inst.BOOT_ERROR_APP_UPGRADE;
                            yield return ErrorCloseAfterEndedMessagePausing(errorMessage);
                            NativeUtils.reloadWindow();
                        }
                        else if (data.result_code != WEBAPI.ResultCode.SUCCESS)
                        {
                            Debug.LogErrorFormat("アクセス前確認API実行時にエラー:" + data.result_code.ToString());
                            result = InitResult.BACK_TO_PUBLIC;
                        }
                        else
                        {
                            // 結果を保持
                            webGachaRevision = data.rfc_revision;

                            // 最後に強固に残しておいたガチャのrevisionを取得しておく
                            try
                            {
                                // 古い場合はここで画像を削除して、下のディレクトリ生成処理まで処理を飛ばす
                                var iubostr = PlayerPrefUtility.GetString(PlayerPrefUtility.Key.IMAGE_UPDATE_BEFORE_OPEN_STR, string.Empty);
                                if (iubostr != PlayerData.currentDataHashPath)
                                {
                                    Debug.LogWarning("前回起動時のデータからガチャのrevisionを取得をしようとしたがデータが古い為処理を飛ばす");
                                    PlayerInformationBackup.Inst.StartRestore();
                                }
                                else
                                {
                                    Debug.Log("前回起動時点のガチャのrevision=>"+ PlayerPrefUtility.GetString(PlayerPrefUtility.Key.LAST_GACHA_REVISION, ""));
                                    imageRevision = PlayerPrefUtility.GetString(PlayerPrefUtility.Key.LAST_GACHA_REVISION, "");
                                }
                            }
                            catch (Exception e)
                            {
                                Debug.LogErrorFormat("前回起動時のガチャのrevision取得時にエラー.Exception={0}", e.Message);
                                Debug.LogError("前回起動時のガチャのrevision取得時にエラー.Exception=" + e);
                            }

                            Debug.Log("具体的には?=>" + data.rfc_revision);
                        }
                    }
                    else
                    {
                        Debug.LogErrorFormat("アクセス前確認処理に失敗");
                        result = InitResult.BACK_TO_PUBLIC;
                    }

                    // 通信終了
                    ApplicationCoroutineRunner.Inst.OnEndCoroutineWaitAll();

                    // タイムアウトは再試行する
                    if (result == InitResult.NONE || wait.result == WaitWWW.Result.Timeout)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }

                    // リトライの確認
                    yield return WaitRetryCheck(result);
                    if (result == InitResult.CLOSE_APP || result == InitResult.BACK_TO_TITLE)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }
                }
            }

            // 初期化の完了通知
            resultAction?.Invoke(InitResult.NONE);
            yield break;
        }

        /// <summary>
        /// 認証情報の取得
        /// </summary>
        /// <param name="resultAction"></param>
        /// <returns></returns>
        private IEnumerator StartTask_GetAuthedInfo(Action<InitResult> resultAction)
        {
            while (true)
            {
                var result = InitResult.NONE;

                using (UnityWebRequest request = UnityWebRequestUtil.BuildUnityWebRequest(ServerManager.inst.Web_urlGC + nw.UrlManager.WEBURL.GET_GACHA_AUTH_DATA, "GET"))
                {
                    // サーバ通信
                    StartCoroutine(NativeUtils.WebConnectionCoroutine(request, 10.0f));
                    var wait = new WaitWWW(request, CommonConst.API_TIMEOUT_TIME, Localization.Get("60100007"));
                    yield return wait;

                    // 中断回避
                    LoadingLayerManager.inst.avoidLoading(true);
                    // エラー処理
                    if (wait.result == WaitWWW.Result.Success)
                    {
                        var responseText = Encoding.UTF8.GetString(request.downloadHandler.data);
                        var data = WEBAPI.ParseData<GachaAuth>(responseText, enableAuthError: true);

                        // バージョン不一致でリロード
                        if (data.result_code == WEBAPI.ResultCode.CLIENT_VERSION_CHECK_ERROR)
                        {
                            // エラーメッセージを表示して強制的にリロードさせる
                            var errorMessage = SystemMessage.Inst.BOOT_ERROR_APP_UPGRADE;
                            yield return ErrorCloseAfterEndedMessagePausing(errorMessage);
                            NativeUtils.reloadWindow();
                        }
                        else
                        {
                            // 失敗なら再認証
                            if (data.result_code != WEBAPI.ResultCode.SUCCESS || data.authed != PlayerData.Inst.accountInfo.accountId)
                            {
                                Debug.LogErrorFormat("認証エラー:" + data.authed + "=>" + PlayerData.Inst.accountInfo.accountId);
                                result = InitResult.CONTINUE;
                            }
                            else
                            {
                                // 賞与取得を行う
                                yield return GetWebXave();
                            }
                        }
                    }
                    else
                    {
                        Debug.LogErrorFormat("認証情報取得処理に失敗");
                        result = InitResult.BACK_TO_PUBLIC;
                    }

                    // 通信終了
                    ApplicationCoroutineRunner.Inst.OnEndCoroutineWaitAll();

                    // タイムアウトは再試行する
                    if (result == InitResult.NONE || wait.result == WaitWWW.Result.Timeout)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }

                    // リトライの確認
                    yield return WaitRetryCheck(result);
                    if (result == InitResult.CLOSE_APP || result == InitResult.BACK_TO_TITLE)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }
                }
            }

            // 初期化の完了通知
            resultAction?.Invoke(InitResult.NONE);
            yield break;
        }

        /// <summary>
        /// ジェム情報を取得する
        /// </summary>
        /// <returns></returns>
        private IEnumerator StartTask_GetGemInfo(Action<InitResult> resultAction)
        {
            while (true)
            {
                var result = InitResult.NONE;
                yield return PaidShopUtil.CallGetGemData(
                    data => gemData = data,
                    true,
                    error => result = InitResult.BACK_TO_PUBLIC);

                // 中断回避
                LoadingLayerManager.inst.avoidLoading(true);

                // 通信終了
                ApplicationCoroutineRunner.Inst.OnEndCoroutineWaitAll();

                // リトライの確認
                yield return WaitRetryCheck(result);
                if (result == InitResult.CLOSE_APP || result == InitResult.BACK_TO_TITLE || result == InitResult.BACK_TO_PUBLIC)
                { 
                    resultAction?.Invoke(result);
                    yield break; 
                }

                // リトライなら再度処理
                if (result == InitResult.CONTINUE)
                    continue;

                break;
            }

            // 初期化の完了通知
            resultAction?.Invoke(InitResult.NONE);
            yield break;
        }

        /// <summary>
        /// ガチャ用のリビジョンを取得する
        /// </summary>
        /// <param name="resultAction"></param>
        /// <returns></returns>
        private IEnumerator StartTask_GetGachaRevision(Action<InitResult> resultAction)
        {
            while (true)
            {
                var result = InitResult.NONE;

                var scriptPath = CommonConst.URL_GET_GACHA_IMAGE_REVISION;
                using (UnityWebRequest request = UnityWebRequestUtil.BuildUnityGetRequestAuth(scriptPath, CommonConst.TOKEN_TYPE_GACHA))
                {
                    // サーバ通信
                    StartCoroutine(NativeUtils.WebConnectionCoroutine(request, 10.0f));
                    var wait = new WaitWWW(request, CommonConst.API_TIMEOUT_TIME, Localization.Get("60100007"));
                    yield return wait;

                    // 中断回避
                    LoadingLayerManager.inst.avoidLoading(true);
                    // エラー処理
                    if (wait.result == WaitWWW.Result.Success)
                    {
                        var responseText = Encoding.UTF8.GetString(request.downloadHandler.data);
                        var data = WEBAPI.ParseData<GachaImageRevisionData>(responseText, enableAuthError: true);

                        // バージョン不一致でリロード
                        if (data.result_code == WEBAPI.ResultCode.CLIENT_VERSION_CHECK_ERROR)
                        {
                            // エラーメッセージを表示して強制的にリロードさせる
                            var errorMessage = SystemMessage.Inst.BOOT_ERROR_APP_UPGRADE;
                            yield return ErrorCloseAfterEndedMessagePausing(errorMessage);
                            NativeUtils.reloadWindow();
                        }
                        else if (data.result_code != WEBAPI.ResultCode.SUCCESS)
                        {
                            Debug.LogErrorFormat("画像リビジョンID取得失敗={0}", wait.www.downloadHandler.text);
                            result = InitResult.BACK_TO_PUBLIC;
                        }
                        else
                        {
                            // リビジョンを保持
                            imageRevision = data.image_revision;

                            // Webとイメージのリビジョンが異なった場合
                            // WEBAPIを用いてガチャ用の画像を再取得する
                            // ※テキストは後でも大丈夫なのでここでは取ってこない
                            if (webGachaRevision != imageRevision)
                            {
                                Debug.LogErrorFormat("WebとイメージのリビジョンIDが異なる:{0}=>{1}", data.image_revision, webGachaRevision);
#if !RELEASE
                                // 直リンに反して古い画像読み込むのはここなので
                                NetManager.inst.ServerLog("ガチャ画像古いリビジョン:" + imageRevision + "," + data.image_revision);
#endif
                                imageRefresh = true;

                                // 最後に強固に残しておいたガチャのrevisionを取得しておく
                                try
                                {
                                    if (PlayerData.latestDataJSON == null)
                                    {
                                        Debug.LogErrorFormat("PlayerData.latestDataJSONがnull -> WebとイメージのリビジョンIDが異なる:{0}=>{1}", data.image_revision, webGachaRevision);
                                    }
                                    else
                                    {
                                        var obj = JSON.Parse(PlayerData.latestDataJSON);
                                        if (obj["data"] == null)
                                        {
                                            Debug.LogError("PlayerData.latestDataJSONある かつ obj[\"data\"]がnull");
                                        }
                                        else
                                        {
                                            Debug.LogErrorFormat("強固に残しておいたガチャのrevision取得できる場所まで到達");
                                            if (obj["gacha_data"] == null)
                                            {
                                                Debug.LogError("lobied残ガチャJSONあり & obj[\"gacha_data\"] == null");
                                                if (obj["gacha_data"]["image_revision"] == null)
                                                {
                                                    Debug.LogError("lobied残ガチャJSONあり & obj[\"gacha_data\"] != null & obj[\"gacha_data\"][\"image_revision\"] == null");
                                                    if (obj["gacha_data"]["result"] == null)
                                                    {
                                                        Debug.LogError("lobied残ガチャJSONあり & obj[\"gacha_data\"] != null & obj[\"gacha_data\"][\"image_revision\"] == null & obj[\"gacha_data\"][\"result\"] == null");
                                                    }
                                                    else
                                                    {
                                                        Debug.LogError("obj[\"gacha_data\"] == nullで result row=" + obj["gacha_data"]["result"]);
                                                    }
                                                }
                                                else
                                                {
                                                    Debug.LogError("obj[\"gacha_data\"] == nullで obj[\"gacha_data\"][\"image_revision\"]="+ obj["gacha_data"]["image_revision"]);
                                                }
                                            }


                                            if (obj["gacha_data"]["image_revision"] != null)
                                            {
                                                Debug.LogErrorFormat("残ガチャ1=>" + obj["gacha_data"]["image_revision"]);
                                            }

                                            if (obj["gacha_data"]["image_revision"] != null)
                                            {
                                                Debug.LogErrorFormat("残慈愛光華2=>" + obj["gacha_data"]["image_revision"].Value);
                                            }


                                            PlayerPrefUtility.SetString(PlayerPrefUtility.Key.LAST_GACHA_REVISION, obj["gacha_data"]["image_revision"].Value);
                                        }
                                    }

                                }
                                catch (Exception e)
                                {
                                    Debug.LogErrorFormat("強固に残しておいたガチャのrevisionの取得に失敗. Exception={0}", e.Message);
                                    Debug.LogError("強固に残しておいたガチャのrevisionの取得に失敗. Exception" + e);
                                }
                            }
                            else
                            {
                                Debug.LogWarning("リビジョンを1せんいき=>" + data.image_revision);
                                PlayerPrefUtility.SetString(PlayerPrefUtility.Key.LAST_GACHA_REVISION, data.image_revision);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogErrorFormat("画像リビジョンID取得失敗");
                        result = InitResult.BACK_TO_PUBLIC;
                    }

                    // 通信終了
                    ApplicationCoroutineRunner.Inst.OnEndCoroutineWaitAll();

                    // タイムアウトは再試行する
                    if (result == InitResult.NONE || wait.result == WaitWWW.Result.Timeout)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }

                    // リトライの確認
                    yield return WaitRetryCheck(result);
                    if (result == InitResult.CLOSE_APP || result == InitResult.BACK_TO_TITLE)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }

                    // リトライなら再度処理
                    if (result == InitResult.CONTINUE)
                        continue;
                }
                break;
            }

            // 初期化の完了通知
            resultAction?.Invoke(InitResult.NONE);
            yield break;
        }

        /// <summary>
        /// ゲーム内ガチャ用情報を取得する
        /// </summary>
        /// <param name="resultAction"></param>
        /// <returns></returns>
        private IEnumerator StartTask_GetGachaInfo(Action<InitResult> resultAction)
        {
            while (true)
            {
                var result = InitResult.NONE;

                // トークン取り付けたapi
                using (var request = UnityWebRequestUtil.BuildUnityGetRequestAuth(ServerManager.inst.Web_urlGC + nw.UrlManager.WEBURL.GET_GACHA_INFO_DATA, CommonConst.TOKEN_TYPE_ID))
                {
                    WaitWWW wait = null;
                    if (request == null)
                    {
                        Debug.LogError("ゲーム内ON/OFF切り替えAPI=>リクエストの生成に失敗");
                    }
                    else
                    {
                        // ゲーム内セール情報
                        StartCoroutine(NativeUtils.WebConnectionCoroutine(request, 10.0f));
                        wait = new WaitWWW(request, CommonConst.API_TIMEOUT_TIME, Localization.Get("60100007"));
                        yield return wait;

                        // 中断回避
                        LoadingLayerManager.inst.avoidLoading(true);

                        // エラー時
                        if (wait.result == WaitWWW.Result.Success)
                        {
                            var responseText = Encoding.UTF8.GetString(request.downloadHandler.data);
                            var data = WEBAPI.ParseData<UserUsableGachaDetail>(responseText, enableAuthError: true);

                            // ※引継ぎJSONにbase64データが不適切な文字列で入っていた事があったのでtry-catch
                            try
                            {
                                var json = JSON.Parse(responseText);
                                if (PlayerData.jsGame == null)
                                {
                                    PlayerData.latestDataJSON = json.ToString();
                                }
                                else
                                {
                                    PlayerData.jsGame["data"]["gacha_data"] = json["data"]["gacha_data"];
                                }
                            }
                            catch(Exception e)
                            {
                                Debug.LogError("PlayerData.jsGameのセットしようとしたがエラー: "+e);
                            }

                            // 残存するセール時間を取得しておく（ここはAPIを叩かない版で取得した場合は適用する処理挟まないようにする）
                            GachaCommonData.gameGachaExpired = Uni.UnixTime.Parse(data.getGameGachaExpired());

                            // バージョン不一致でリロード
                            if (data.result_code == WEBAPI.ResultCode.CLIENT_VERSION_CHECK_ERROR)
                            {
                                // エラーメッセージを表示して強制的にリロードさせる
                                var errorMessage = SystemMessage.Inst.BOOT_ERROR_APP_UPGRADE;
                                yield return ErrorCloseAfterEndedMessagePausing(errorMessage);
                                NativeUtils.reloadWindow();
                            }
                            else if (data.result_code == WEBAPI.ResultCode.INVALID_TOKEN)
                            {
                                Debug.LogErrorFormat("ゲーム内ガチャ切り替えAPI=>Token認証エラー");
                                result = InitResult.CONTINUE;
                            }
                            else if (data.result_code != WEBAPI.ResultCode.SUCCESS)
                            {
                                Debug.LogErrorFormat("ゲーム内ガチャ切り替えAPI失敗={0}", wait.www.downloadHandler.text);
                                result = InitResult.BACK_TO_PUBLIC;
                            }
                            else
                            {
                                // 商品情報を更新しておく
                                UpdateProductsFromGachaDetailInfo(data);

                                // 切り替えフラグが各商品の中に含まれているかどうかをチェックする
                                if (data.detail
                                        .SelectMany(g => g.products)
                                        .Any(p => p.isGameGachaVersion())
                                   )
                                {
                                    Debug.LogError("ゲーム内ガチャ切り替えAPI=>ゲーム内ガチャ");
                                    // ゲーム内ガチャ情報を取得する
                                    yield return StartTask_GetGachaListFromGameGacha(resultAction);
                                    yield break;
                                }
                                else
                                {
                                    Debug.LogError("ゲーム内ガチャ切り替えAPI=>通常ガチャ");
                                    // 一般ガチャ情報を取得する
                                    yield return StartTask_GetGachaListFromGachaRoot(resultAction);
                                    yield break;
                                }
                            }
                        }
                        else
                        {
                            Debug.LogErrorFormat("ゲーム内ガチャ切り替えAPIに失敗");
                            result = InitResult.BACK_TO_PUBLIC;
                        }
                    }


                    // 通信終了
                    ApplicationCoroutineRunner.Inst.OnEndCoroutineWaitAll();

                    // タイムアウトは再試行する
                    if (result == InitResult.NONE || wait.result == WaitWWW.Result.Timeout)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }

                    // リトライの確認
                    yield return WaitRetryCheck(result);
                    if (result == InitResult.CLOSE_APP || result == InitResult.BACK_TO_TITLE)
                    {
                        resultAction?.Invoke(result);
                        yield break;
                    }

                    // リトライなら再度処理
                    if (result == InitResult.CONTINUE)
                        continue;
                }
                break;
            }

            // 初期化の完了通知
            resultAction?.Invoke(InitResult.NONE);

            yield break;
        }

        /// <summary>
        /// 不正な画像を削除する
        /// </summary>
        /// <param name="resultAction"></param>
        /// <returns></returns>
        private IEnumerator StartTask_DeleteImage(Action<InitResult> resultAction)
        {
            var result = InitResult.NONE;

            // ローカルファイルを探索する
            try
            {
                var path = ResourceManager.CacheDir;
                var list = new List<string>();
                if (Directory.Exists(path)) list.AddRange(Directory.GetFiles(path, "gacha_*"));

                // 不要な画像を削除する
                foreach (string files in list)
                {
                    if (files.Contains(imageRevision == null ? "" : imageRevision)) continue;
                    Debug.Log("削除用のpathは" + files);
                    File.Delete(files);
                }
            }
            catch (Exception ex)
            {
                // モバイルVer.若しくはHTMLVer.だとアクセスできない、
                // もしくは削除に失敗した場合の対応
                Debug.LogError(ex);
                CommonFunctions.addErrorWord(false, ex.ToString());
                result = InitResult.INTERNAL_ERROR;
            }

            // 初期化の完了通知
            resultAction?.Invoke(result);
            yield break;
        }

        /// <summary>
        /// 会計情報
        /// </summary>
        /// <param name="resultAction"></param>
        /// <returns></returns>
        private IEnumerator StartTask_Accounting(Action<InitResult> resultAction)
        {
            while (true)
            {
                var result = InitResult.NONE;

                ItemList list = new ItemList(window.GetProveProductIdList());
                using (UnityWebRequest request = UnityWebRequestUtil.BuildUnityPostRequestAuth(CommonConst.URL_PURCHASE_PRODUCT, list.ToJSONString(), CommonConst.TOKEN_TYPE_SHOP_LOCK))
                {
                    if (request == null)
                    {
                        Debug.LogError("会計情報=>リクエストの生成に失敗");
                    }
                    else
                    {
                        // サーバ通信
                        StartCoroutine(NativeUtils.WebConnectionCoroutine(request, 10.0f));
                        var wait = new WaitWWW(request, CommonConst.API_TIMEOUT_TIME, Localization.Get("60100007"));
                        yield return wait;

                        // 中断回避
                        LoadingLayerManager.inst.avoidLoading(true);

                        // エラー時
                        if (wait.result == WaitWWW.Result.Success)
                        {
                            var responseText = Encoding.UTF8.GetString(request.downloadHandler.data);
                            var data = WEBAPI.ParseData<SpecialItemAccountingData>(responseText, enableAuthError: true);

                            // バージョン不一致でリロード
                            if (data.result_code == WEBAPI.ResultCode.CLIENT_VERSION_CHECK_ERROR)
                            {
                                // エラーメッセージを表示して強制的にリロードさせる
                                var errorMessage = SystemMessage.Inst.BOOT_ERROR_APP_UPGRADE;
                                yield return ErrorCloseAfterEndedMessagePausing(errorMessage);
                                NativeUtils.reloadWindow();
                            }
                            else if (data.result_code == WEBAPI.ResultCode.ILLEGAL_STATUS)
                            {
                                // 再試行が求められているので再度処理する
                                result = InitResult.CONTINUE;
                            }
                            else if (data.result_code != WEBAPI.ResultCode.SUCCESS)
                            {
                                Debug.LogErrorFormat("会計API実行時にエラー:" + data.result_code.ToString());
                                result = InitResult.BACK_TO_PUBLIC;
                            }
                            else
                            {
                                // 結果を反映する
                                DataCacherManager.Instance.setGemAmountToCurrentData(data.getTotalOfKindJems());

                                yield return new WaitForEndOfFrame();
                                UIHUD.Inst.refresh();
                            }
                        }
                        else if (wait.result == WaitWWW.Result.Timeout)
                        {
                            // 再試行が求められているので再度処理する
                            result = InitResult.CONTINUE;
                        }
                        else if (wait.result == WaitWWW.Result.ErrorHttp)
                        {
                            // HTTPステータスErrorなら404Errorとみなして再度処理する
                            result = InitResult.CONTINUE;
                        }
                        else
                        {
                            Debug.LogErrorFormat("会計処理に失敗");
                            result = InitResult.CONTINUE;
                        }

                        // 通信終了
                        ApplicationCoroutineRunner.Inst.OnEndCoroutineWaitAll();

                        // リトライの確認
                        yield return WaitRetryCheck(result);
                        if (result == InitResult.CLOSE_APP || result == InitResult.BACK_TO_TITLE)
                        {
                            resultAction?.Invoke(result);
                            yield break;
                        }

                        // リトライなら再度処理
                        if (result == InitResult.CONTINUE)
                            continue;
                    }
                }
                break;
            }

            // 初期化の完了通知
            resultAction?.Invoke(InitResult.NONE);
            yield break;
        }

        /// <summary>
        /// 必要なリソースの読み込み待ち
        /// </summary>
        /// <param name="resultAction"></param>
        /// <returns></returns>
        private IEnumerator StartTask_WaitResourceLoad(Action<InitResult> resultAction)
        {
            // 初期化の完了通知
            resultAction?.Invoke(InitResult.NONE);
            yield break;
        }
        #endregion
        #region Event
        /// <summary>
        /// イベントの登録
        /// </summary>
        private void RegistEvent()
        {
            if (window)
            {
                window.frameArea.onClickKill.AddListener(OnClickKill);
                window.frameArea.onClickClose.AddListener(OnClickClose);
                window.frameArea.onClickAddGem.AddListener(OnClickAddGem);
                window.categoryArea.onClickHelp.AddListener(OnClickHelp);
                window.onSelect.AddListener(OnClickIconSelect);
            }

            if (detailWindow)
            {
                detailWindow.onClickProduct.AddListener(OnClickPurchseProduct);
                detailWindow.onClickGacha.AddListener(OnClickSpinGacha);
                detailWindow.onClickNext.AddListener(OnClickNext);
                detailWindow.onClickPrev.AddListener(OnClickPrev);
                detailWindow.onClickKill.AddListener(OnClickKill);
            }

            if (direction)
            {
                direction.onClickClose.AddListener(OnClickDirectionClose);
                direction.onClickOneMore.AddListener(OnClickDirectionOneMore);
                direction.onClickAddGem.AddListener(OnClickAddGem);
                direction.onClickKill.AddListener(OnClickKill);
            }
        }

        /// <summary>
        /// イベントの解除
        /// </summary>
        private void UnregistEvent()
        {
            if (window)
            {
                window.frameArea.onClickKill.RemoveListener(OnClickKill);
                window.frameArea.onClickClose.RemoveListener(OnClickClose);
                window.frameArea.onClickAddGem.RemoveListener(OnClickAddGem);
                window.categoryArea.onClickHelp.RemoveListener(OnClickHelp);
                window.onSelect.RemoveListener(OnClickIconSelect);
            }

            if (detailWindow)
            {
                detailWindow.onClickProduct.RemoveListener(OnClickPurchseProduct);
                detailWindow.onClickGacha.RemoveListener(OnClickSpinGacha);
                detailWindow.onClickNext.RemoveListener(OnClickNext);
                detailWindow.onClickPrev.RemoveListener(OnClickPrev);
                detailWindow.onClickKill.RemoveListener(OnClickKill);
            }

            if (direction)
            {
                direction.onClickClose.RemoveListener(OnClickDirectionClose);
                direction.onClickOneMore.RemoveListener(OnClickDirectionOneMore);
                direction.onClickAddGem.RemoveListener(OnClickAddGem);
                direction.onClickKill.RemoveListener(OnClickKill);
            }
        }

        /// <summary>
        /// ガチャ、商品アイコンをクリックされた時の処理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="gachaInfo"></param>
        /// <param name="productInfo"></param>
        private void OnClickIconSelect(IconType type, GachaDetailInfo gachaInfo, ProductData productInfo)
        {
            if (isBusy || !window.interactable)
                return;

            switch (type)
            {
                // ガチャ
                case IconType.Gacha:
                case IconType.FreeGacha:
                case IconType.GameGacha:
                    StartCoroutine(GachaSelectTask(type, gachaInfo));
                    break;

                // WEB
                case IconType.WebView:
                    StartCoroutine(WebViewSelectTask(type, gachaInfo));
                    break;

                // アイテム
                case IconType.Item:
                    StartCoroutine(ProductSelectTask(type, productInfo));
                    break;

                // 進行
                case IconType.Cource:
                    StartCoroutine(CourceSelectTask(type, productInfo));
                    break;
            }
        }

        /// <summary>
        /// +ボタンをクリックされた時の処理
        /// </summary>
        private void OnClickAddGem()
        {
            if (isBusy)
                return;

            StartCoroutine(AddGemTask());
        }

        /// <summary>
        /// クローズイベントを叩いた場合
        /// </summary>
        private void OnClickClose()
        {
            if (isBusy || !window.interactable || detailWindow.isBusy || direction.isDirectioning)
                return;

            // 詳細が開いていれば閉じる
            if (detailWindow.gameObject.activeSelf)
            {
                StartCoroutine(CloseDetailTask());
                return;
            }

            // そうでなければ終了
            StartCoroutine(CloseTask());
        }

        /// <summary>
        /// 終了
        /// </summary>
        private void OnClickKill()
        {
            StartCoroutine(CloseBillingTask());
            isBuillingInitialized = false;

            Close();
        }

        /// <summary>
        /// ヘルプイベントを叩いた場合
        /// </summary>
        private void OnClickHelp()
        {
            if (isBusy || !window.interactable)
                return;

            StartCoroutine(HelpTask());
        }

        /// <summary>
        /// ガチャアイコンを選択した場合
        /// </summary>
        /// <param name="data"></param>
        private void OnClickSpinGacha(GachaSpinData data)
        {
            if (isBusy || detailWindow.isBusy)
                return;

            if(data.type == SpinType.Game)
            {
                StartCoroutine(SpinGameGachaTask(data));
                return;
            }

            StartCoroutine(SpinGachaTask(data));
        }

        /// <summary>
        /// 商品アイコンを選択した場合
        /// </summary>
        /// <param name="data"></param>
        private void OnClickPurchseProduct(ProductData data, int num)
        {
            if (isBusy || detailWindow.isBusy)
                return;

            StartCoroutine(BuyItemTask(data, num));
        }

        /// <summary>
        /// もう一度ガチャを引くボタンが押されたとき
        /// </summary>
        private void OnClickDirectionOneMore()
        {
            if (!isBusy && lastSpinGacha != null)
                StartCoroutine(SpinGachaTask(lastSpinGacha, true));
        }

        /// <summary>
        /// ガチャ演出クローズイベントを叩いた場合
        /// </summary>
        private void OnClickDirectionClose()
        {
            if (isBusy)
                return;

            lastSpinGacha = null;
            StartCoroutine(direction.EndDirectionTask());
        }

        /// <summary>
        /// 詳細Windowのロード状態が切り替わった時のイベント
        /// </summary>
        /// <param name="isLoading"></param>
        private void OnLoadStateChanged(bool isLoading)
        {
            if (window)
                window.frameArea.SetLoadingState(isLoading);
        }

        /// <summary>
        /// 次のアイテムへ進むボタンを押された時
        /// </summary>
        private void OnClickNext()
        {
            if (isBusy || detailWindow.isBusy)
            {
                // 画像読み込みをキャンセルしようと思ったが、一瞬で閉まるから演出入れた
                detailWindow.UpdateBounds();
                return;
            }

            StartCoroutine(ReselectTask(window.GetNextProduct()));
        }

        /// <summary>
        /// 前のアイテムへ進むボタンを押された時
        /// </summary>
        private void OnClickPrev()
        {
            if (isBusy || detailWindow.isBusy)
            {
                // 画像読み込みをキャンセルしようと思ったが、一瞬で閉まるから演出入れた
                detailWindow.UpdateBounds();
                return;
            }

            StartCoroutine(ReselectTask(window.GetPrevProduct()));
        }
        #endregion

        #region Subroutine
        /// <summary>
        /// ガチャのタスク
        /// </summary>
        /// <param name="type"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private IEnumerator GachaSelectTask(IconType type, GachaDetailInfo info)
        {
            isBusy = true;

            // ここで、画像探した後に既存の画像と異なる場合は上書きする
            ImageUtility theFindImage = null;
            yield return StartTask_FindStackImage(
                info.stackPackUrl, 
                (isNecessaryReload, resultImage) => {
                    theFindImage = resultImage;

                    // urlが異なる場合は再度取得する
                    if(isNecessaryReload)
                    {
                        Debug.LogError("reloadが必要になったので実行");
                        imageManager.RefreshImage(info,
                        (isCanceled, errorMessage) =>
                        {
                            Debug.Log("攻撃食らったやったぜ！");
                            isBusy = false;
                            var detail = window.GetProductInfo(info.productIdx);
                            window.OverridedetailInfo(info);
                            detailWindow.SetProductInfo(detail);

                            if (!isCanceled)
                                return;

                            // エラーメッセージ表示
                            var msg = SystemMessage.Inst.PAID_SHOP_ERROR_2304;
                            GameConstants.displayMessageS(msg.MessageTitle, msg.MessageText);
                        });
                    }
                });

            bool needBreak = false;
            if (theFindImage != null)
            {
                var container = imageManager.FindContainer(info, theFindImage.revision, ImageUtility.Type.Stack);

                Debug.Log("お前の食うから不味い飯を挟みたい" + theFindImage.revision);
                var info2 = info.Copy();
                Debug.Log("OMISOSI"+info2.uniqueIdx);
                info2.SetOpenStackRevision(theFindImage.revision);


                if (container.status != ImageContainer.Status.Loaded)
                {
                    theFindImage.LoadFromFile(container);
                }
                Debug.Log("果して過度は掛かっているのか？");
                yield return new WaitWhile(() => container.status == ImageContainer.Status.Loading);
                Debug.Log(container.status);
                detailWindow.Set(gemData, info2, container, previewPack, freeGachaRemainData);
                needBreak = true;
            }


            {
                // ローディング中にしておく
                window.SetVisible(true);
                window.interactable = false;
                yield return window.SetSelect(info, false, needBreak);

                // ここでガチャ使用回数が必須ならサーバ通信を行う
                if (info.GetOpenStackRevisionNull())
                {
                    // 直リンに反して古い画像読み込むのはここなので
                    Debug.LogError("ガチャ画像が最新ではない:"+ info.GetOpenStackRevision() +" 現在のrev:"+ info.packRevision);
#if !RELEASE
                    NetManager.inst.ServerLog("ガチャ画像が最新ではない:" + info.GetOpenStackRevision() + " 現在のrev:" + info.packRevision);
#endif
                    imageManager.RefreshImage(info,
                    (isCanceled, errorMessage) =>
                    {
                        Debug.Log("攻撃食らったやったぜ2");
                        isBusy = false;
                        var detail = window.GetProductInfo(info.productIdx);
                        window.OverridedetailInfo(info);
                        detailWindow.SetProductInfo(detail);

                        if (!isCanceled)
                            return;

                        // エラーメッセージ表示
                        var msg = SystemMessage.Inst.PAID_SHOP_ERROR_2304;
                        GameConstants.displayMessageS(msg.MessageTitle, msg.MessageText);
                    });
                    yield break;
                }
            }

            isBusy = false;
            window.SetVisible(false);
            yield break;
        }

        /// <summary>
        /// 商品のタスク
        /// </summary>
        /// <param name="type"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private IEnumerator ProductSelectTask(IconType type, ProductData info)
        {
            isBusy = true;

            // ここで、画像探した後に既存の画像と異なる場合は上書きする
            ImageUtility theFindImage = null;
            yield return StartTask_FindStackImage(info.stackPackUrl, (isNecessaryReload, resultImage) => {
                theFindImage = resultImage;

                // urlが異なる場合は再度取得する
                if (isNecessaryReload)
                {
                    Debug.LogError("reloadが必要。Rev言って良いかの検証に合格打=>"+ info.stackPackRevision);
                    imageManager.RefreshImage(info,
                    (isCanceled, errorMessage) =>
                    {
                        Debug.LogError("到達しては行けないPLCE");
                        isBusy = false;
                        window.OverridedetailInfo(info);
                        detailWindow.SetProductInfo(info);

                        if (!isCanceled)
                            return;

                        // エラーメッセージ表示
                        var msg = SystemMessage.Inst.PAID_SHOP_ERROR_2304;
                        GameConstants.displayMessageS(msg.MessageTitle, msg.MessageText);
                    });
                }
            });

            if (theFindImage != null)
            {
                var container = imageManager.FindContainer(info, theFindImage.revision, ImageUtility.Type.Stack);
                info = info.Copy();
                info.SetOpenStackRevision(theFindImage.revision);

                if (container.status != ImageContainer.Status.Loaded)
                {
                    theFindImage.LoadFromFile(container);
                }

                yield return new WaitWhile(() => container.status == ImageContainer.Status.Loading);
                detailWindow.Set(info, container, freeGachaRemainData);
            }
            else
            {
                // ローディング中にしておく
                window.SetVisible(true);
                window.interactable = false;
                yield return window.SetSelect(info);

                // ここでガチャ使用回数が必須ならサーバ通信を行う
                if (info.GetOpenStackRevisionNull())
                {
                    // 直リンに反して古い画像読み込むのはここなので
                    Debug.LogError("アイテム画像が最新ではない:" + info.GetOpenStackRevision() + " 現在のrev:" + info.stackPackRevision);
#if !RELEASE
                    NetManager.inst.ServerLog("アイテム画像が最新ではない:" + info.GetOpenStackRevision() + " 現在のrev:" + info.stackPackRevision);
#endif
                    imageManager.RefreshImage(info,
                    (isCanceled, errorMessage) =>
                    {
                        Debug.LogError("Executablehaza!");
                        isBusy = false;
                        window.OverridedetailInfo(info);
                        detailWindow.SetProductInfo(info);

                        if (!isCanceled)
                            return;

                        // エラーメッセージ表示
                        var msg = SystemMessage.Inst.PAID_SHOP_ERROR_2304;
                        GameConstants.displayMessageS(msg.MessageTitle, msg.MessageText);
                    });
                    yield break;
                }
            }

            if(info.isDynamicSpin)
            {
                if(info.startupParam!=null)
                {
                    var spinParam = info.startupParam;

                    EventManager.NowSpecialItemName = spinParam.key.getValue("");
                    EventManager.NowSpecialItemDescription = spinParam.arg.getValue("");
                    EventManager.NowSpecialItemSpinFileName = spinParam.groupId.getValue("");

                    GameManager.isReqPlayerdata = false;
                    LoadingLayerManager.inst.avoidLoading(false);
                    WorldMap.direct_call = false;
                    EventManager.SpecialSpinEnable = spinParam.loginBonusEndTime.getValue(0);
                    NjUtil.LogNotice("DynamicSpinがラストデイトを所有: " + spinParam.loginBonusEndTime);
                    
                    yield return null;
                }
                else
                {
                    var basePanel = PartManager.inst.openPart(CommandList.instance.WORLD_MAP_CHOICE_ITEM);
                    basePanel.OnChangeState();
                }
            }

            isBusy = false;

            // 詳細ウィンドウを消すと表示が乱れるので、どこか座標を動かす
            detailWindow.Restore();

            window.SetVisible(false);
        }

        /// <summary>
        /// WEBViewのタスク
        /// </summary>
        /// <param name="type"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private IEnumerator WebViewSelectTask(IconType type, GachaDetailInfo info)
        {
            GameConstants.IsCreating = true;

            // ローディング中にしておく
            window.SetVisible(true);
            window.interactable = false;

            if (window.back.transform.parent != null)
            {
                window.back.transform.parent.gameObject.SetActive(false);
            }

            Debug.LogErrorFormat("WEBViewにしよる？{0}", info == null ? "はい" : "いいえ！");
            yield return window.SetSelect(info);
            window.back.gameObject.SetActive(false);

            // 結果を返す
            yield return ShowWebWindow(info, 
                () => {
                    window.back.gameObject.SetActive(true);
                    window.SetVisible(false);
                    window.interactable = true;
                });

            if (window.back.transform.parent != null)
            {
                window.back.transform.parent.gameObject.SetActive(true);
            }

            GameConstants.IsCreating = false;

            yield break;
        }

        /// <summary>
        /// アイテムのタスク
        /// </summary>
        /// <param name="type"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private IEnumerator CourceSelectTask(IconType type, ProductData info)
        {
            yield return ReselectTask(info.productId);
            yield break;
        }

        /// <summary>
        /// 再選択
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        private IEnumerator ReselectTask(int? productId)
        {
            if (productId == null)
                yield break;

            var info = window.GetProductInfo(productId);
            if(info == null)
                Debug.LogError("infoがnull");

            if (info != null)
                window.OverridedetailInfo(info);

            if (info is GachaDetailInfo)
            {
                yield return GachaSelectTask(info is GachaDetailInfo ? IconType.Gacha : IconType.Item, (GachaDetailInfo)info);
            }
            else
            {
                var list = window.itemsList.list;
                foreach (var areas in list)
                {
                    if (areas.ContainsValue(productId))
                    {
                        foreach (var icon in areas.icons)
                        {
                            if (icon.Product.productId != productId) continue;

                            // 初回がガチャ開始以外の導線はサーバアクセスはいらないのでここでアイコ出す
                            window.itemIcons.SetIconsData(icon.Product
                            , () =>
                            {
                                if (icon.Product.divisionIdx == "00004" &&
                                icon.Product.displayBalloonServer)
                                {
                                    icon.Product.displayBalloonServer = false;
                                    var serverUpdateMessage = SystemMessage.Inst.TOP_SHOP_UPDATE_BALLOON_REQUEST_CONTEXT;

                                    Debug.Log("らたやん" + (icon.Product.balloon != null) + "("+ icon.Product.productId + ")");

                                    var mTime = Module.gwm<string>(2611630385u);
                                    LocalSaveManager.Inst.SaveData(mTime, new KeyValuePair<int, DateTime?>(icon.Product.productId, null));

                                    StartCoroutine(
                                     IAccessClientRequestBalloonUpdate.IAccessServerBalloonUpdateTask(
                                        productId.Value,
                                        () =>
                                        {
                                        },
                                         _ => { }));
                                }
                            }
                            , item => {

                                window.interactable = true;
                                Debug.Log("こちら366成田空港医療センター");

                            }
                                    );
                            Debug.LogError("こちら370ドーモ");
                            window.interactable = true;

                        }
                        break;
                    }
                }
            }

            yield break;
        }

        /// <summary>
        /// ガチャスピン
        /// </summary>
        /// <param name="spinData"></param>
        /// <param name="isContinue"></param>
        /// <returns></returns>
        private IEnumerator SpinGachaTask(GachaSpinData spinData, bool isContinue = false)
        {
            // お礼演出は今のうちに読んでおく
            Transform gachaPanel = null;
            GachaDirectionData createData = null;
            var coaster = spinData.data.thanks.isValid() ? spinData.data.GetCoasterById(spinData.data.thanks) : null;
            if (coaster != null)
            {
                PartManager.inst.openPart(CommandList.instance.GACHA_DIRECT_COASTER_LOAD);
                gachaPanel = PartManager.inst.getPart(CommandList.instance.GACHA_DIRECT_COASTER_LOAD);

                if (gachaPanel != null)
                {
                    gachaPanel.gameObject.SetActive(false);

                    var share = gachaPanel.GetComponent<GachaDirection.GachaDirectionCoasterLoadOld>();
                    if (share != null)
                    {
                        share.SetSpinData(spinData.data);
                        share.Unload();
                    }
                }

                // お返しの読み込み
                createData = new GachaDirectionData(spinData.data);
                
                bool loaded = false;
                createData.LoadCoaster(_ => loaded = true);
                yield return new WaitUntil(() => loaded);
               
            }

            bool isStarted = isContinue;
            // この処理だけ切る
            var spinAPITerninated = false;
            StartCoroutine(DashOnSpinAPI(done => spinAPITerninated = done));
            yield return SpinGachaTaskOnEntity(spinData,
                (request) => isStarted = true,
                (request) => spinAPITerninated = true,
                (isTimeout,responseCode,responseText) => spinAPITerninated = true);

            // お礼演出があれば先に設定しておく
            if (gachaPanel != null)
                PartManager.inst.getBaseCommonPart().gametitle.SetActive(false);

            // この処理だけ切る
            var balloonUpdateTerninated = false;
            StartCoroutine(DashOnRequestBalloonUpdate(done => balloonUpdateTerninated = done));

            // 最後のガチャを
            lastSpinGacha = spinData;

            // 通信完了まで待つ
            yield return new WaitUntil(() => isStarted);

            // 演出の先行待機 気化2
            GachaCommonData.gachaExpired = Uni.UnixTime.Parse(spinData.data.getGachaExpired());
            LogUtil.Cube("なるほど"+ spinData.type.ToString()+"現在のDatetime="+ ServerTime.current.GetServerDatetimeUnified() + "ガチャの終端時間=>"+ spinData.data.getGachaExpired());

            // コイン消費演出
            var postProcess = SoundManager.inst.PostProcessResetMonoral();
            yield return direction.StartDirectionConsumingTask(UserPropertyData.CurrencyType.FreeGem);

            // ガチャ演出開始
            // ※演出適用希望者にはガチャガチャガチャと？
            gacha = spinData.data;
            yield return direction.StartDirectionTask(spinData.data, backCallback: backCallback);
            yield return new WaitUntil(() => spinAPITerninated);

            // お礼演出がある場合はここで設定と演出を行う
            if (createData != null)
            {
                if(gachaPanel != null)
                {
                    gachaPanel.gameObject.SetActive(true);

                    var share = gachaPanel.GetComponent<GachaDirection.GachaDirectionCoasterLoadOld>();
                    if (share != null)
                    {
                        share.Unload();
                        share.LoadDirect(createData, backCallback);
                    }
                } 
            }

            // 演出終了を待つ
            var isBackButton = false;
            yield return new WaitUntil(() => spinAPITerninated || (isBackButton = direction.isBackButtonTapped));
            yield return new WaitUntil(() => spinAPITerninated);
            yield return direction.EndDirectionTask(createData);

            // 追加でガチャが引ける間は復帰
            if (direction.isEnabledOneMore)
            {
                yield return null;
                yield break;
            }

            // リザルトメッセージがあればポップアップ
            // ※狙われるならメッセージかなぁ・・・
            if(responseCode == WEBAPI.ResultCode.GACHA_MISS)
            {
                var msg = SystemMessage.Inst.PAID_SHOP_ERROR_2303;
                GameConstants.displayMessageS(msg.MessageTitle, msg.MessageText);
            }
            else if (responseCode == WEBAPI.ResultCode.REWARD_DRAW_CIRCLE_OVER)
            {
                var msg = SystemMessage.Inst.PAID_SHOP_ERROR_2305;
                GameConstants.displayMessageS(msg.MessageTitle, msg.MessageText);
            }
            else if (!string.IsNullOrEmpty(responseText))
            {
                // ガチャ滞在時間の変更
                gameTime += (int)(DateTime.Now - shopStartTime).TotalSeconds;
                yield return window.SetSelectFromBack(spinData.data, true);
                window.SetVisible(false); // ※停止させている為、ウィンドウを表示させておく

                var js = JSON.Parse(responseText);
                GameConstants.displayResultS(js);
            }

            // ※狙われるならメッセージかなぁ・・・
            if (responseCode == WEBAPI.ResultCode.CONTIRIBUTION_MISS)
            {
                var msg = SystemMessage.Inst.PAID_SHOP_ERROR_2307;
                GameConstants.displayMessageS(msg.MessageTitle, msg.MessageText);
            }

            // 切られた場合はここで通知しておく
            if (isBackButton)
            {
                GameConstants.displayMessageS(SystemMessage.Inst.PAID_SHOP_CANCEL_2102, null);
            }

            // バックグラウンドの通信を待機
            yield return new WaitUntil(() => spinAPITerninated && balloonUpdateTerninated);
        }
        #endregion
    }
}

using System;
using System.Collections;
using UnityEngine;
#if UNITY_IOS || UNITY_EDITOR
using UnityEngine.iOS;
#endif

public static class ReviewReminder{

  public static bool isReceivedReward { private get; set; }

  public static IEnumerator CheckReviewTask(System.Action<bool> canShow, int fieldNo) {
    yield return CanShowReviewPage(canShow, fieldNo);
  }

  private static IEnumerator CanShowReviewPage(System.Action<bool> result, int fieldNo) {
    switch (Application.platform) {
    case RuntimePlatform.Android:
      // Android 非対応
      result(false);
      break;
    case RuntimePlatform.IPhonePlayer:
      yield return ReviewReminderForiOS.CanShowReviewPage(result, fieldNo);
      break;
    default:
      result(false);
      break;
    }
    yield break;
  }

  public static IEnumerator ShowReviewPage() {  
    // プラットフォーム別処理
    switch(Application.platform){
    case RuntimePlatform.Android:
      // Android 非対応
      break;
    case RuntimePlatform.IPhonePlayer:
      yield return ReviewReminderForiOS.ShowReviewPage();
      break;
    }
    yield break;
  }

  #region iOSの評価画面表示ロジック
  private static class ReviewReminderForiOS{
    // 表示レビュー表示画面フィールドNo
    private const string SHOW_REVIEW_FIELD_NO = "ShowReviewFieldNoForiOS";

    public static IEnumerator CanShowReviewPage(System.Action<bool> result, int fieldNo){
      // 画面遷移できない場合
      if (GameSystemBase.isUnderReview)
      {
        result(false);
        yield break;
      }

      var showAppReviewFieldNo = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(SHOW_REVIEW_FIELD_NO);
      if (!showAppReviewFieldNo.HasValue) {
        result(false);
        yield break;
      }

      if (isReceivedReward) {
        result(false);
        yield break;
      }

      if(showAppReviewFieldNo.Value != fieldNo) {
        result(false);
        yield break;
      }

      result(true);
      yield break;
    }

    public static IEnumerator ShowReviewPage(){
#if UNITY_IOS || UNITY_EDITOR

      var assessmentData = new IosReviewGainRequest();
      bool isShow = false;
      yield return CommonUtilBase.StartCoroutine(CommonApiBase.YesNoDialogTask((res) => {
        isShow = res;
      },
                                                 StringTable.GetStringTable(StringTable.TableData.REVIEW_REQUEST_TITLE),
                                                 StringTable.GetStringTable(StringTable.TableData.REVIEW_REQUEST_MESSAGE),
                                                 StringTable.GetStringTable(StringTable.TableData.COMMON_YES),
                                                 StringTable.GetStringTable(StringTable.TableData.COMMON_NO)
                                                 ));
      if(isShow == false){
        yield break;
      }

      CommonUtilBase.CreateConnectDialog();
      var isLogin = NetManager.inst.isLogin;
      if(!isLogin){
        yield return NetManager.inst.StartAuth();
      }
      yield return NetManager.inst.ExchangePacket<IosReviewGainResponse>((response) => {
        if(response.result == ServerApiResult.CLOSE_APPSTORE){
          isReceivedReward = true;
        }

        if(response.result == ServerApiResult.FORCED_PRIZE){
          isReceivedReward = true;
        }
      }, assessmentData, 3f);
      if(!isLogin){
        NetManager.inst.EndAuth();
      }
      CommonUtilBase.DeleteConnectDialog();

      var reviewPageURL = string.Empty;
      if(PluginUtil.GetIOSSystemVersion() < 7f){
        reviewPageURL = string.Format("itms-apps://itunes.apple.com/jp/app/id{0}?mt=8&action=write-review",
                                      GameConstants.iPhoneAppID);
      }
      else{
        reviewPageURL = string.Format("itms-apps://itunes.apple.com/jp/app/id{0}?mt=8&action=write-review",
                                      GameConstants.iPhoneAppID);
      }
      Application.OpenURL(reviewPageURL);
#endif
      yield break;
    }
  }
  #endregion

}

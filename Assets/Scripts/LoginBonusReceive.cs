/*
 * Holds the results of the login bonus requests and runs those requests in order: a comeback check
 * once, an extra login check only on title login, then the login bonus fetch. Each callback stores
 * only non-null responses. After the requests, the menu icon and the gain notice are raised based
 * on what was stored. The display component later reads these properties and calls
 * ClearLoginBonusInfo.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ログインボーナス取得リザルト
/// </summary>
public class LoginBonusReceive {
    /// <summary>
    /// カムバックチェック情報が取得されていたらtrue
    /// </summary>
    public bool isComeBackChecked
    {
        get; private set;
    }

    //カムバックチェック結果を返す
    public ComeBackCheckResponsePacket[] comebacks
    {
        get; private set;
    }

    //追加ログイン情報
    public ExtraLoginBonusResponsePacket extraLoginResponse
    {
        get; private set;
    }

    //ログインボーナス情報
    public LoginBonusGetResponsePacket loginBonusResponse
    {
        get; private set;
    }

    /// <summary>
    /// ログインボーナス情報取得処理開始
    /// </summary>
    /// <param name="isTitleLogin"></param>
    public void StartLoginBonusRequest(bool isTitleLogin)
    {
        // The work runs on a shared coroutine host because this class is not a MonoBehaviour and
        // cannot start coroutines itself.
        CommonUtilBase.StartCoroutine(StartLoginBonusRequestInternal(isTitleLogin));
    }

    private IEnumerator StartLoginBonusRequestInternal(bool isTitleLogin)
    {
        // The icon is removed first and added back below only if some response is held, so a
        // request that stores nothing leaves no icon.
        MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.LoginBonus);

        //通知画面の表示が必要かどうかのフラグ
        bool isReceived = false;

        //まずカムバックの情報を取得する
        if (isComeBackChecked == false)
        {
            yield return CommonApi.ComeBackChecks((ComeBackCheckResponsePacket[] dst) =>
            {
                if (dst != null)
                {
                    comebacks = dst;
                    //カムバックボーナスが取得できていたら通知画面
                    if (dst.Length > 0)
                    {
                        isReceived |= true;
                    }
                }
            });
            isComeBackChecked = true;
        }

        if (isTitleLogin)
        {
            yield return CommonApi.ExtraLoginBonusCheck(
            (ExtraLoginBonusResponsePacket res) =>
            {
                if (res != null)
                {
                    extraLoginResponse = res;
                    if (res.result == ServerApiResult.RANDOMBOX_GET)
                    {
                        if (string.IsNullOrEmpty(res.message) == false)
                        {
                            isReceived |= true;
                        }
                    }
                }
            }, 2.0f);
        }

        yield return CommonApi.LoginBonusGetStart( (LoginBonusGetResponsePacket response) =>
        {
            if (response != null)
            {
                // The response is stored only if at least one of its bonuses was granted, so a
                // stored response always has a window to show.
                if (response.dailyLoginBonusInfo.isGetBonus || response.totalLoginBonusInfo.isGetBonus)
                {
                    loginBonusResponse = response;
                    isReceived = isReceived || true;
                }
            }
        }, 3);

        // This checks the stored data, not isReceived. An empty comeback array, or an extra
        // response with no random box, still adds the icon.
        if (comebacks != null || extraLoginResponse != null || loginBonusResponse != null)
        {
            MenuIconExec.AddIcon(MenuIconDatas.IconKind.LoginBonus);
        }

        if (isReceived)
        {
            GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.GAIN_LOGIN_BONUS), false);
            PlayerController.inst.AddEffectStock(PlayerController.EffectType.RareDrop);
        }
    }

    /// <summary>
    /// ログインボーナス情報のクリア
    /// </summary>
    public void ClearLoginBonusInfo()
    {
        comebacks = null;
        extraLoginResponse = null;
        loginBonusResponse = null;
    }
}

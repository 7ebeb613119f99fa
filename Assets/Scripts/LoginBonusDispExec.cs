/*
 * Shows, one after another, the notices for data already fetched into the shared login bonus
 * result: each comeback message, then the extra login message, then the daily and total bonus
 * windows. Create builds a new GameObject with this component and stores the finish callback, and
 * Unity then runs the Start coroutine. Start waits for each window's object to be destroyed before
 * it opens the next one. When every window is done, it removes the login bonus menu icon, clears
 * the shared responses, invokes the callback and destroys its own object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ログインボーナス表示ロジック
/// </summary>
public class LoginBonusDispExec : MonoBehaviour {
    /// <summary>
    /// ログインボーナス取得関係のデータ
    /// </summary>
    private LoginBonusReceive receive
    {
        // Looked up on each access rather than cached, so every property below reads whatever the
        // global instance holds at that moment.
        get
        {
            return GameSystem.inst.loginBonusReceive;
        }
    }

    /// <summary>
    /// カムバックチェック情報が取得されていたらtrue
    /// </summary>
    private bool isComeBackChecked
    {
        get { return receive.isComeBackChecked; }
    }

    //カムバックチェック結果を返す
    public ComeBackCheckResponsePacket[] comebacks
    {
        get { return receive.comebacks; }
    }

    //追加ログイン情報
    public ExtraLoginBonusResponsePacket extraLoginResponse
    {
        get { return receive.extraLoginResponse; }
    }

    //ログインボーナス情報
    public LoginBonusGetResponsePacket loginBonusResponse
    {
        get { return receive.loginBonusResponse; }
    }


    //終了時のコールバック指定
    private System.Action resultAction
    {
        get; set;
    }


    /// <summary>
    /// The callback is optional; when it is null, Start skips the invocation at the end.
    /// </summary>
    public static LoginBonusDispExec Create(System.Action resultAction = null)
    {
        GameObject execObj = new GameObject(Module.gwm<string>(0x31731881));
        LoginBonusDispExec exec = execObj.AddComponent<LoginBonusDispExec>();
        exec.resultAction = resultAction;

        return exec;
    }

    IEnumerator Start()
    {
        //カムバックのアドバイス、ゲットの処理
        if (isComeBackChecked)
        {
            if (comebacks != null)
            {
                GameObject window;
                for (int i = 0; i < comebacks.Length; i++)
                {
                    // Each comeback message gets its own modal OK window. The loop below holds the
                    // coroutine until that window's GameObject is destroyed, using Unity's
                    // overloaded null check, so the messages appear strictly one at a time.
                    window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<string>(0x51FAFAF3));
                    OKWindow okWindow = window.AddComponent<OKWindow>();
                    okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.OK));
                    okWindow.SetText("", comebacks[i].message);
                    okWindow.SetAutoDestroyFlag(true);
                    okWindow.SetModal();
                    while (window)
                    {
                        yield return null;
                    }
                }
            }
        }

        if (extraLoginResponse != null)
        {
            // The extra login notice is shown only for a random box result with a non-empty
            // message, the same condition used when the data was fetched.
            if (extraLoginResponse.result == ServerApiResult.RANDOMBOX_GET)
            {
                if (string.IsNullOrEmpty(extraLoginResponse.message) == false)
                {
                    GameObject rootObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<string>(0x07378FF7));
                    OKWindow window = rootObj.AddComponent<OKWindow>();
                    window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.OK));
                    window.SetText("", extraLoginResponse.message);
                    window.SetAutoDestroyFlag(true);
                    window.SetModal();
                    while (rootObj != null)
                    {
                        yield return null;
                    }
                }
            }
        }

        if (loginBonusResponse != null)
        {
            // The daily and total checks are independent, so one response can open both windows,
            // daily first.
            if (loginBonusResponse.dailyLoginBonusInfo.isGetBonus)
            {
                NotifyLoginContinueWindow continueWindow = NotifyLoginContinueWindow.Create(loginBonusResponse);
                while (continueWindow)
                {
                    yield return null;
                }
            }
            if (loginBonusResponse.totalLoginBonusInfo.isGetBonus)
            {
                NotifyLoginTotalWindow totalWindow = NotifyLoginTotalWindow.Create(loginBonusResponse);
                while(totalWindow)
                {
                    yield return null;
                }
            }
        }

        // Clearing happens only after every window has closed, so the shared responses stay
        // available while the windows are open.
        MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.LoginBonus);
        receive.ClearLoginBonusInfo();

        if (resultAction != null)
        {
            resultAction.Invoke();
        }

        Destroy(gameObject);
    }
}

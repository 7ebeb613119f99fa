/*
 * Fetches the player's simplified copy character info from the server in one request and keeps
 * both the returned data and whether the call succeeded. Callers run UpdateInfo as a coroutine,
 * then read IsResultOK before relying on CopyCharaInfo.
 */
using System.Collections;

/// <summary>
/// WvW 簡易コピーキャラ情報を制御するクラス
/// </summary>
public class WvWSimpleCopyCharacterInfoControler
{
    /// <summary>
    /// 簡易コピーキャラ情報
    /// </summary>
    private WvwSimpleCopyCharacterInfo? m_CopyCharaInfo;
    public WvwSimpleCopyCharacterInfo? CopyCharaInfo { get { return this.m_CopyCharaInfo; } }

    /// <summary>
    /// 通信結果
    /// </summary>
    private bool m_IsResultOK;
    public bool IsResultOK { get { return this.m_IsResultOK; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public WvWSimpleCopyCharacterInfoControler()
    { 
    }

    /// <summary>
    /// 簡易コピーキャラ情報更新
    /// </summary>
    public IEnumerator UpdateInfo()
    {
        do
        {
            yield return CommonApi.WorldOverCharacterInfoGetStart(
                (ServerApiResult res, WvwSimpleCopyCharacterInfo? dst) =>
                {
                    // Any result other than E_OK counts as failure.
                    this.m_IsResultOK = res == ServerApiResult.E_OK;
                    // The data is stored even on failure, so CopyCharaInfo may be null.
                    this.m_CopyCharaInfo = dst;
                });

            if (this.m_IsResultOK == false)
            {
                yield break;
            }

        } while (false);

        yield break;
    }
}

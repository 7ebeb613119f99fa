#if UNITY_EDITOR
#define CLICK_DEBUG // クリック確認用
#endif//UNITY_EDITOR
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ 内容表示 ウィンドウ
/// 遷移先に渡す GachaDetailInfo を参照して
/// 参照した値に応じて内容を変える処理
/// </summary>
public partial class GachaWindow:UiPanelControl
{
    #region enum 

    /// <summary>
    /// 性別タイプ
    /// </summary>
    private enum SexType
    {
        /// <summary>
        /// 男性
        /// </summary>
        Man = 0,

        /// <summary>
        /// 女性
        /// </summary>
        Woman = 1
    }

    /// <summary>
    /// 表示モード
    /// </summary>
    private enum WindowMode
    {
        /// <summary>
        /// 商材入りアバタートップガチャモード
        /// </summary>
        AvatarTop = 0,

        /// <summary>
        /// ガチャトップモード
        /// </summary>
        GachaTop,

        /// <summary>
        /// プレビュー表示モード
        /// </summary>
        Preview,

        /// <summary>
        /// ラインナップ表示モード
        /// </summary>
        LineUp,

        /// <summary>
        /// 通常モード
        /// </summary>
        Default
    }
    #endregion 

    public IEnumerator SetGachaPrizeList(System.Action<bool> result)
    {
        int Count = 0;
        int Max = 0;

        bool isAll = false;

        if (m_GachaDetailInfo.gacha_prize_count <= 0 || m_GachaDetailInfo.gacha_prize_count < PRIZE_COUNT_PAGE_MAX)
        {
            isAll = true;
            Max = 1;
        }
        else
        {
            Max = Mathf.CeilToInt((float)m_GachaDetailInfo.gacha_prize_count / PRIZE_COUNT_PAGE_MAX);
        }

        //通信不良だった時のループ回避
        bool isFaild = false;

        object responsePacket;

        ///ページごとに分割して商材情報を取得する
        for (Count = 1; Count <= Max; Count++)
        {
            if (isFaild)
            {
                break;
            }

            responsePacket = GachaWindowManager.GetGachaPrizeList((prize, res) =>
            {
                //商材情報の取得が失敗したら
                if (prize == null || !res)
                {
                    isFaild = true;
                    return;
                }

                if (m_GachaDetailInfo.gacha_prize == null)
                {
                    m_GachaDetailInfo.gacha_prize = new List<GachaPrize>();
                }
                else if (isAll || Count == 1)
                {
                    m_GachaDetailInfo.gacha_prize.Clear();
                }

                m_GachaDetailInfo.gacha_prize.AddRange(prize);
            },

            m_GachaDetailInfo.gacha_id,
            Count,
            isAll,
            this);

            yield return responsePacket;
        }

        if (isFaild)
        {
            result.Invoke(false);
        }
        else
        {
            //ガチャ情報のキャッシュを保存
            GachaWindowManager.inst.SaveGachaData();

            result.Invoke(true);
        }
    }
    public IEnumerator GachaImageDownload(int gacha_img_id)
    {
        if (!GachaWindowManager.inst.IsXmlLoadSuccess)
        {
            m_LoadFailedLabel.enabled = true;
            yield break;
        }

        foreach (var item in m_ImageList)
        {
            if (item != null && item is UISprite)
            {
                DestroyImmediate(item.gameObject);
            }
        }

        m_ImageList.Clear();

        foreach (var atlas in m_AtlasList)
        {
            if (atlas != null)
            {
                DestroyImmediate(atlas.gameObject);
            }
        }

        m_AtlasList.Clear();
        m_ImageScroll.ImageClear();

        string languageCode = PaidShop.PaidShopUtil.LanguageEndCode;

        string cachepath =
            Application.temporaryCachePath + IMG_CHACHE_PATH + languageCode + "/";

        GachaImage[] webImgs = null;
        webImgs = GetGachaImageClass(gacha_img_id, false);

        GachaImage[] chacheImgs = GetGachaImageClass(gacha_img_id, true);

        if (webImgs == null || webImgs.Length <= 0)
        {
            m_LoadFailedLabel.enabled = true;
            yield break;
        }

        for (int i = 0; i < webImgs.Length; i++)
        {
            GachaImage chacheImg = null;
            if (chacheImgs != null)
            {
                chacheImg = System.Array.Find(chacheImgs, item =>
                {
                    return webImgs[i].path == item.path;
                });
            }

            if (chacheImg != null && chacheImg.rev == webImgs[i].rev)
            {
                Texture2D tex = null;
                tex = LoadChacheImage(cachepath + chacheImg.path);
                if (tex != null)
                {
                    CreateAtlas(tex, gacha_img_id, i + 1);
                    continue;
                }

                string path = chacheImg.path;
                string imageurl = string.Format("{0}{1}/{2}", GameConstants.WebResURL, languageCode, path);

                if (GameSystemBase.EnableDebugLog)
                {
                    Debug.Log("画像をダウンロード : " + imageurl);
                }
                string wwwError = null;
                tex = null;

                yield return WWWUtil.LoadWWW(
                    (_Error, _Texture) => { wwwError = _Error; tex = _Texture; },
                    imageurl,
                    new byte[1], new Dictionary<string, string>() { { "Content-Type", "image/png" } }, 30f, 6);

                if (tex == null)
                {
                    continue;
                }

                CreateAtlas(tex, gacha_img_id, i + 1);
                SaveImage(tex, cachepath + path);
            }
            else if (webImgs[i].path != string.Empty)
            {
                Texture2D tex = null;

                string imageurl = string.Format("{0}{1}/{2}", GameConstants.WebResURL, languageCode, webImgs[i].path);

                if (GameSystemBase.EnableDebugLog)
                {
                    Debug.Log("画像をダウンロード : " + imageurl);
                }
                string wwwError = null;
                tex = null;

                yield return WWWUtil.LoadWWW(
                    (_Error, _Texture) => { wwwError = _Error; tex = _Texture; },
                    imageurl,
                    new byte[1], new Dictionary<string, string>() { { "Content-Type", "image/png" } }, 30f, 6);

                if (tex != null)
                {
                    CreateAtlas(tex, gacha_img_id, i + 1);
                    SaveImage(tex, cachepath + webImgs[i].path);
                }
            }
        }

        GachaImageCreate();
    }
}

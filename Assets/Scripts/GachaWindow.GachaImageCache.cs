/*
 * Manages the gacha window's avatar-set and image state. Reward items are matched against avatar
 * item sets, and each set is listed once all of its item numbers have been seen. Downloaded gacha
 * images are cached on disk as PNG files and read back as textures. Each texture gets its own
 * single-sprite atlas, and those atlases become hidden sprites in the image scroller. The
 * remaining methods scroll the bar list so the selected bar is visible, wrap the prize-list
 * coroutine, and register the window's controls for focus navigation.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class GachaWindow : UiPanelControl
{
    /// <summary>
    /// Static, so it is shared by every window instance; while it is null, CreateGachaImageCmp runs
    /// GetCharacterInfo first.
    /// </summary>
    private static CharacterSelectWindow.LoginCharaInfo[] m_PlayerInfo = null;

    /// <summary>
    /// Only the reward kinds B, F, C and G are looked up in the avatar set table; other kinds, or
    /// items found in no set, return without changing state. For example, given a set {10, 11, 12},
    /// adding 10 and then 12 fills slots 0 and 2, and adding 11 completes the set, so it is
    /// appended to m_AvatarItemSetList.
    /// </summary>
    public void AvatarItemList_Add(ItemElement ele)
    {
        ItemAvatarSetsElement[] data = null;

        if (ele.itemKind == ItemKind.ITEM_KIND_REWARD_B
            || ele.itemKind == ItemKind.ITEM_KIND_REWARD_F
            || ele.itemKind == ItemKind.ITEM_KIND_REWARD_C
            || ele.itemKind == ItemKind.ITEM_KIND_REWARD_G)
        {
            data = GlobalResources.GLOBAL_RESOURCES.itemAvatarSetsData.FindFromItemNoArray(ele.itemNo);
        }

        if (data == null)
        {
            return;
        }

        // Make sure each set holding this item has exactly one check entry, matched by reference,
        // then record the item in that set's slot.
        foreach (ItemAvatarSetsElement element in data)
        {
            bool isTracked = false;

            foreach (AvatarItemSetCheckData checkData in m_AvatarItemSetCheckDataList)
            {
                if (element == checkData.setData)
                {
                    isTracked = true;

                    break;
                }
            }

            if (isTracked == false)
            {
                AvatarItemSetCheckData checkData = new AvatarItemSetCheckData();
                checkData.setData = element;

                m_AvatarItemSetCheckDataList.Add(checkData);
            }

            foreach (AvatarItemSetCheckData checkData in m_AvatarItemSetCheckDataList)
            {
                if (element == checkData.setData)
                {
                    // Only the first slot whose number equals the item is filled, so the slot
                    // positions line up with setData.itemNo for the completeness test below.
                    for (int i = 0; i < element.itemNo.Length; ++i)
                    {
                        if (element.itemNo[i] == ele.itemNo)
                        {
                            checkData.itemNo[i] = ele.itemNo;

                            break;
                        }
                    }

                    break;
                }
            }
        }

        // Every tracked set is re-tested, not only the sets touched by this item; a set already in
        // m_AvatarItemSetList is skipped, so no set is appended twice.
        foreach (AvatarItemSetCheckData checkData in m_AvatarItemSetCheckDataList)
        {
            bool isListed = false;

            foreach (AvatarItemSet checkSetData in m_AvatarItemSetList)
            {
                if (checkSetData.setData == checkData.setData)
                {
                    isListed = true;
                }
            }

            if (isListed == false)
            {
                bool isComplete = true;

                for (int i = 0; i < checkData.setData.itemNo.Length; ++i)
                {
                    if (checkData.setData.itemNo[i] != checkData.itemNo[i])
                    {
                        isComplete = false;

                        break;
                    }
                }

                if (isComplete == true)
                {
                    AvatarItemSet addAvatarItemSet = new AvatarItemSet();
                    addAvatarItemSet.setData = checkData.setData;
                    addAvatarItemSet.setName = checkData.setData.setName;
                    m_AvatarItemSetList.Add(addAvatarItemSet);
                }
            }
        }
    }

    /// <summary>
    /// The set list, the selection index and the per-set progress are reset together, so a later
    /// Add starts from empty tracking.
    /// </summary>
    public void AvatarItemList_Clear()
    {
        m_AvatarItemSetList.Clear();

        m_AvatarItemSetSelectNo = 0;

        m_AvatarItemSetCheckDataList.Clear();
    }

    /// <summary>
    /// Only waits one frame and sets nothing.
    /// </summary>
    private IEnumerator GetCharacterInfo()
    {
        yield return null;
    }

    private AvatarDisplay GetAvatarDisplayFromCharacterInfo(PlayerInfo info)
    {
        return AcShopManager.GetAvatarDisplayFromCharacterInfo(info);
    }

    /// <summary>
    /// Character info is fetched only when a SceneDirector carrying a CommonDirector exists and no
    /// info is cached. The item loop below yields one frame after every third item; for 7 items it
    /// yields after items 3 and 6. The image download always runs last.
    /// </summary>
    private IEnumerator CreateGachaImageCmp(int gacha_img_id)
    {
        var script = GameObject.FindGameObjectWithTag("SceneDirector").GetComponent<CommonDirector>();

        if (script != null)
        {
            if (m_PlayerInfo == null)
            {
                yield return StartCoroutine(GetCharacterInfo());
            }
        }

        AvatarItemSet setData = GetGachaAvatarSet(gacha_img_id);

        if (setData != null)
        {
            for (int i = 0, j = 0; i < setData.itemNo.Length; ++i)
            {
                ++j;

                if (j >= 3)
                {
                    j = 0;

                    yield return null;
                }
            }
        }

        yield return StartCoroutine(GachaImageDownload(gacha_img_id));

        yield break;
    }

    //==================================================
    //イメージキャッシュ
    private Texture2D LoadChacheImage(string path)
    {
        Texture2D tex = null;

        if (File.Exists(path) == false)
        {
            return null;
        }

        byte[] data = File.ReadAllBytes(path);

        Texture2D lTexture = new Texture2D(256, 256, TextureFormat.RGB24, false);

        bool isTexture = lTexture.LoadImage(data);

        if (isTexture)
        {
            tex = lTexture;
        }

        return tex;
    }

    /// <summary>
    /// A null texture writes nothing. If encoding or writing throws, the file is deleted so that
    /// LoadChacheImage never finds a partly written cache entry.
    /// </summary>
    private void SaveImage(Texture2D tex, string path)
    {
        try
        {
            if (tex != null)
            {
                byte[] data = tex.EncodeToPNG();

                File.WriteAllBytes(path, data);
            }
        }
        catch (Exception)
        {
            File.Delete(path);
        }
    }
    //==================================================

    private void GachaImageCreate()
    {
        UISprite geenratedImage = null;

        for (int i = 0; i < m_AtlasList.Count; ++i)
        {
            geenratedImage = NGUITools.AddSprite(this.gameObject, m_AtlasList[i], ATLAS_BASE_NAME + (i + 1));

            geenratedImage.gameObject.SetActive(false);

            m_ImageList.Add(geenratedImage);
        }

        if (m_ImageList.Count > 0)
        {
            m_ImageScroll.Init(m_ImageList, 1 < m_ImageList.Count);

            m_LoadFailedLabel.enabled = false;
        }
        else
        {
            m_ImageScroll.ImageClear();

            m_LoadFailedLabel.enabled = true;
        }

        m_ImageScroll.Init();
    }
    //==================================================
    private void CreateAtlas(Texture2D tex, int id, int index)
    {
        UIAtlas.Sprite sprite;

        Shader shader = Shader.Find("Unlit/Transparent Colored");

        Material material = new Material(shader);
        material.mainTexture = tex;
        sprite = new UIAtlas.Sprite();
        sprite.name = ATLAS_BASE_NAME + index;

        GameObject atalsObj = new GameObject();
        UIAtlas lAtlas = atalsObj.AddComponent<UIAtlas>();
        lAtlas.coordinates = UIAtlas.Coordinates.TexCoords;
        lAtlas.name = ATLAS_BASE_NAME + id + "_" + index;
        lAtlas.spriteMaterial = material;
        sprite.outer.xMin = 0f;
        sprite.outer.xMax = 1f;
        sprite.outer.yMin = 0f;
        sprite.outer.yMax = 1f;

        lAtlas.spriteList.Add(sprite);

        m_AtlasList.Add(lAtlas);

        tex = null;
        material = null;

        sprite = null;
    }
    //==================================================
    private GachaImage[] GetGachaImageClass(int gacha_id, bool is_chache)
    {
        GachaImagesClass[] chche_data_class;
        GachaImagesClass[] normalize_data_class;
        GachaImage[] images = null;

        //読み込む画像がキャッシュかチェック
        if (is_chache)
        {
            chche_data_class = GachaWindowManager.inst.ChacheImagesClass;

            if (chche_data_class == null)
            {
                return null;
            }

            foreach (var data in chche_data_class)
            {
                if (data.id == gacha_id)
                {
                    images = data.images;
                    break;
                }
            }
        }
        else
        {
            //正規化画像クラスを取得
            normalize_data_class = GachaWindowManager.inst.GachaImagesClass;

            if (normalize_data_class == null)
            {
                return null;
            }

            foreach (var data in normalize_data_class)
            {
                if (data.id == gacha_id)
                {
                    images = data.images;
                    break;
                }
            }
        }

        return images;
    }
    //==================================================
    private void SetScrollPosition()
    {
        if (m_ScrollBarPanel == null)
        {
            return;
        }

        if (m_ScrollBarPanel.BarRoot == null || m_ScrollBarPanel.draggablePanel == null || m_SelectGachaBar == null)
        {
            return;
        }

        float barCellHeight = m_ScrollBarPanel.BarRoot.cellHeight;

        //BarRootの端からどれだけ移動しているか
        float barPos = 0;

        Bounds barBound = NGUIMath.CalculateRelativeWidgetBounds(m_ScrollBarPanel.draggablePanel.transform);

        float contentHeight = barBound.size.y;

        UIPanel panel = m_ScrollBarPanel.draggablePanel.panel;
        Vector4 v4 = panel.clipRange;
        float barHeight = v4.w;

        float boundY = m_ScrollBarPanel.draggablePanel.bounds.max.y - barHeight * 0.5f;

        // Soft clipping fades both edges, so the usable height loses both softness margins and the
        // top bound moves down by one.
        if (panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            barHeight -= panel.clipSoftness.y * 2;

            boundY += panel.clipSoftness.y;
        }

        //ポジションのセットアップ
        Vector3 barLocalPos = m_SelectGachaBar.transform.localPosition;

        float scrollPos = m_ScrollBarPanel.draggablePanel.transform.localPosition.y + boundY;

        //BarRootのポジションからの移動量を取得
        barPos = -barLocalPos.y;

        if (barPos >= scrollPos)
        {
            if (barPos + barCellHeight > barHeight + scrollPos)
            {
                scrollPos = barPos + barCellHeight - barHeight;
            }
        }
        else
        {
            // A bar above the visible area is aligned to the top edge.
            scrollPos = barPos;
        }

        float amount = scrollPos / (contentHeight - barHeight);

        m_ScrollBarPanel.draggablePanel.SetDragAmount(0, amount, false);
    }
    //==================================================
    private IEnumerator GetGachaPrize(Action<bool> result)
    {
        yield return StartCoroutine(SetGachaPrizeList((bool res) =>
        {
            result.Invoke(res);
        }));
    }
    //==================================================
    //フォーカス対応
    private void SetFocus()
    {
        // The stored component is built from the objects in the order GetFocusObjList adds them.
        m_FocusCom = UIFocusableComponent.SetupFocusableComponent(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.StartContents, gameObject);
    }
    //==================================================
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjects = new List<GameObject>();

        foreach (GachaItemBar bar in m_BarList)
        {
            focusObjects.Add(bar.gameObject);
        }

        focusObjects.Add(m_CoinBuyButtonLabel.transform.parent.gameObject);

        focusObjects.Add(m_LineUpButtonLabel.transform.parent.gameObject);

        focusObjects.Add(gameObject.transform.Find("All/WindowMark/Window/TouchLayer").gameObject);

        foreach (GameObject btn in m_GachaTarnButtonObjs)
        {
            focusObjects.Add(btn);
        }

        focusObjects.Add(m_TryOnButtonLabel.transform.parent.gameObject);

        focusObjects.Add(gameObject.transform.Find("All/WindowMark/Window/HBtn_Logo").gameObject);
        
        focusObjects.Add(m_CharaChangeButtonObj);

        focusObjects.Add(m_AvatarChangeButtonObj);

        focusObjects.Add(m_LineUpButtonObj);

        return focusObjects;
    }
    //==================================================
}

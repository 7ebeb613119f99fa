/*
 * Builds and manages the shortcut menu icons for the current screen, driven by add, delete, enable
 * and disable events from GameSystem's MenuIconDatas. Each created MenuIcon goes into m_IconList,
 * which is re-sorted by the sortID in m_IconDataTable, indexed by the kind's integer value. The
 * list is then laid out by one of three paths: the subclass's classic layout, a fixed row on WvW
 * servers or in room edit, or registration with the shared iconDrawer. Awake must run before
 * Start, because Start replays the icons that already exist into the list Awake creates. The
 * static helpers all reach the instance through inst, which UIManager supplies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public abstract class MenuIconManagerBase : MonoBehaviour
{
    /// <summary>
    /// アイコンの描画クラス
    /// </summary>
    [SerializeField]
    protected MenuIconDrawer iconDrawer = null;
    /// <summary>
    /// Re-reads UIManager on every access, so the static methods act on whichever manager UIManager
    /// currently holds; IconReposition checks it for null first.
    /// </summary>
    public static MenuIconManagerBase inst { get { return UIManager.inst.menuIconManager; } }
    /// <summary>
    /// Kept sorted in ascending sortID after every creation; can hold null entries once Unity
    /// destroys an icon, which _IconDelete prunes.
    /// </summary>
    protected List<MenuIcon> m_IconList;
    protected GameObject m_ParentObj;

    protected bool isClassic;
    /// <summary>
    /// Written by IconOnOff with the last enable value it was given.
    /// </summary>
    protected bool isClassicVisibleChace;

    protected abstract void _IconRepositionClassic();

    /// <summary>
    /// Row N describes the IconKind whose integer value is N, so rows must stay in enum order. A
    /// lower sortID places the icon earlier in the list and the drawer, and informMarkType decides
    /// whether creating that icon updates the drawer's notice mark.
    /// </summary>
    protected IconTable[] m_IconDataTable = new IconTable[]
    {
        new IconTable("file", 10, InformMarkType.Normal),
        new IconTable("apply", 10, InformMarkType.Normal),
        new IconTable("achievement_menu", 10, InformMarkType.Normal),
        new IconTable("repair", 10, InformMarkType.Normal),
        new IconTable("shop", 10, InformMarkType.Normal),
        new IconTable("wvwreturn", 3),
        new IconTable("free", 2),
        new IconTable("circumstances", 4),
        new IconTable("quest", 10, InformMarkType.Normal),
        new IconTable("advance", 10, InformMarkType.Normal),
        new IconTable("guild", 0),
        new IconTable("guild2", 0, InformMarkType.Normal),
        new IconTable("completed", 1),
        new IconTable("cross", 14),
        new IconTable("cross2", 15),
        new IconTable("menu_return", 2),
        new IconTable("playguide_menu", 3),
        new IconTable("menu_loginbonus", 0),
        new IconTable("Description_n", 2),
        new IconTable("playguide_menu", 20, InformMarkType.LoginBonus),
        new IconTable("completed", 10, InformMarkType.Normal),
    };
    /// <summary>
    /// Menu用のアイコンの表示間隔
    /// </summary>
    [SerializeField]
    protected float iconSpace = 100f;
    /// <summary>
    /// アイコンがオン場合にバック押しが出来る
    /// </summary>
    protected bool m_isIconEnable = true;
    /// <summary>
    /// Indexes the table directly, so a kind outside the table's length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public string GetIconTextureName( MenuIconDatas.IconKind kind ) { return m_IconDataTable[ (int)kind ].textureName; }
    public bool IsIconEnable { get { return m_isIconEnable;} }
    /// <summary>
    /// Evaluated on each access from the current server's group number, so it follows server
    /// switches without caching.
    /// </summary>
    protected static bool IsWvW { get { return GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo); } }

    /// <summary>
    /// Set from outside; while true, _IconReposition lays out only the room-edit icons.
    /// </summary>
    public static bool IsRoomEdit
    {
        get; set;
    }

    /// <summary>
    /// Menu用のアイコンの向きと表示位置を切り替える
    /// </summary>
    /// <param name="mode">true = classic</param>
    public void SetMode(bool mode)
    {
        // ChangeClassic runs before ChangePlace so that the inform marks are cleared before the
        // icons are re-laid in classic form.
        isClassic = mode;
        if (isClassic)
        {
            ChangeClassic();
        }
        ChangePlace();
    }

    protected void Awake()
    {
        // The list must exist before Start replays the existing icons into it; iconDrawer must be
        // assigned in the inspector or the next-but-one line throws.
        m_IconList = new List<MenuIcon>();
        m_ParentObj = gameObject;
        iconDrawer.IconSpace = iconSpace;
        // ショートカットのアイコンの表示方法を取得
        isClassic = CommonApi.LoadShortCutIconType();
    }

    protected virtual void Start()
    {
        MenuIconDatas datas = GameSystem.inst.menuIconDatas;

        // Subscribes to all four MenuIconDatas events before replaying the icons that already
        // exist, so icons added later go through the same handlers.
        datas.onIconEnable.AddListener( EnableIcon );
        datas.onIconDisable.AddListener( DisableIcon );
        datas.onIconDelete.AddListener( DeleteIcon );
        datas.onIconAdd.AddListener(AddIcon);
        SetExistIcons(datas.iconExistDataDic);
    }
    protected virtual void OnDestroy()
    {
        MenuIconDatas datas = GameSystem.inst.menuIconDatas;

        // Removes exactly the four listeners added in Start, so the events never call back into a
        // destroyed component.
        datas.onIconAdd.RemoveListener(AddIcon);
        datas.onIconDisable.RemoveListener( DisableIcon );
        datas.onIconDelete.RemoveListener( DeleteIcon );
        datas.onIconEnable.RemoveListener( EnableIcon );
    }

    /// <summary>
    /// アイコンの追加
    /// </summary>
    /// <param name="kind"></param>
    protected virtual void AddIcon( MenuIconDatas.IconKind kind )
    {
        // Description takes its position from the DESCRIPTION_ICON_POS constant, read as top-left
        // based coordinates shifted to the centred UI root. With a width of 1280 and value[0] =
        // 100, posX = 100 - 640 = -540. If the constant is missing, it falls through to the
        // generic placement.
        if( kind == MenuIconDatas.IconKind.Description)
        {
            ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find("DESCRIPTION_ICON_POS");
            if (element != null)
            {
                float posX = float.Parse(element.value[0], CultureInfo.InvariantCulture) - (GameSystemBase.UIRootWidth * 0.5f);
                float posY = float.Parse(element.value[1], CultureInfo.InvariantCulture) + (GameSystemBase.UIRootHeight * 0.5f);
                Vector2? pos = new Vector2(posX, posY);
                AddIconInternal(kind, false, pos);
                return;
            }
        }
        // The second slot on the first row moves right when MenuIconExec reports a HomeReturn
        // icon. With a width of 1280, QuestAccept lands at x = -640 + 250 + 40 = -350, or -450
        // without HomeReturn.
        float firstLineWidth = MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.HomeReturn) ? 250 : 150;
        if (kind == MenuIconDatas.IconKind.HomeReturn)
        {
            // HomeReturn is the only kind created with isInsertTop, so it gets no tween and keeps
            // its prefab position.
            Vector2? pos = new Vector2(-GameSystemBase.UIRootWidth * 0.5f + 190, GameSystemBase.UIRootHeight * 0.5f - 160);
            AddIconInternal(kind, true, pos);
            return;
        }

        if (kind == MenuIconDatas.IconKind.QuestAccept || kind == MenuIconDatas.IconKind.EmotionShortCutOff)
        {
            Vector2? pos = new Vector2(-GameSystemBase.UIRootWidth * 0.5f + firstLineWidth + 40, GameSystemBase.UIRootHeight * 0.5f - 160);
            AddIconInternal(kind, false, pos);
            return;
        }
        // Every other kind gets no fixed position and therefore receives the scale pulse in
        // IconCreate.
        AddIconInternal(kind, false);
    }
    protected virtual void DeleteIcon( MenuIconDatas.IconKind kind )
    {
        // Goes through inst rather than this, so the manager that UIManager holds is the one that
        // removes the icon.
        inst._IconDelete( kind );
        if( kind == MenuIconDatas.IconKind.All )
        {
            // Deleting every icon closes the drawer immediately instead of re-laying an empty
            // list.
            inst.iconDrawer.Close( true );
        }
        else
        {
            IconReposition();
        }
    }

    protected virtual void EnableIcon( MenuIconDatas.IconKind kind )
    {
        IconOnOff( kind, true );
    }
    protected virtual void DisableIcon( MenuIconDatas.IconKind kind )
    {
        IconOnOff( kind, false );
    }

    protected void AddIconInternal( MenuIconDatas.IconKind kind, bool isInsertTop = false, Vector2? pos = null )
    {
        // All is only a wildcard for delete and on/off; it has no table row to build an icon from.
        if ( kind == MenuIconDatas.IconKind.All )
        {
            return;
        }
        IconCreate( kind, isInsertTop, pos );
        if (kind == MenuIconDatas.IconKind.EmotionShortCutOff)
        {
            // A newly created emotion icon is synced at once to the shortcut mode that is already
            // active.
            UpdateEmotionIconSprite();
        }
    }

    /// <summary>
    /// アイコンの作成
    /// </summary>
    protected void IconCreate( MenuIconDatas.IconKind kind, bool isInsertTop, Vector2? _pos = null )
    {
        // The texture name comes from the table row for this kind; MenuIcon.Create receives
        // m_ParentObj as the parent.
        MenuIcon newIcon = MenuIcon.Create( kind, m_ParentObj, m_IconDataTable[ (int)kind ].textureName );

        if( isInsertTop )
        {
            m_IconList.Insert( 0, newIcon );
        }
        else
        {
            // Fixed-position icons are placed at z = 5. On WvW, IsPosSet makes _IconReposition
            // leave them where they are as long as they stay under m_ParentObj.
            if( _pos.HasValue )
            {
                newIcon.transform.localPosition = new Vector3( _pos.Value.x, _pos.Value.y, 5 );
                if (IsWvW)
                {
                    newIcon.IsPosSet = true;
                }
            }
            else
            {
                // The key values 0, 1, 0 at times 0, 0.5 and 1 grow the sprite from its current
                // scale to 1.4 times that scale at the midpoint and back again over 0.5 seconds.
                TweenScale tween = newIcon.iconSprite.gameObject.AddComponent<TweenScale>();
                tween.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 2f), new Keyframe(0.5f, 1f, 2f, -2f), new Keyframe(1f, 0, -2f, 0f));
                tween.from = newIcon.iconSprite.transform.localScale;
                tween.to = tween.from * 1.4f;
                tween.duration = 0.5f;
            }
            m_IconList.Add( newIcon );
        }
        // Sorting by the difference of two byte sortIDs cannot overflow an int. List.Sort is not
        // stable, so icons with equal sortID may swap order; the sort decides the final order even
        // for inserted-top icons.
        m_IconList.Sort((MenuIcon a, MenuIcon b) =>
        {
            return m_IconDataTable[(int)a.Kind].sortID - m_IconDataTable[(int)b.Kind].sortID;
        });

        AddClickEvent(newIcon);

        // Normal shows the icon's own mark and recomputes the drawer's summary mark. LoginBonus
        // sets the drawer mark directly, and None leaves the marks untouched.
        InformMarkType informMarkType = inst.m_IconDataTable[(int)kind].informMarkType;
        if (informMarkType == InformMarkType.Normal)
        {
            newIcon.SetInformMark( isClassic );
            iconDrawer.InformMarkVisible = CheckInformMark();
        }
        else if (informMarkType == InformMarkType.LoginBonus)
        {
            iconDrawer.InformMarkVisible = InformMarkType.LoginBonus;
        }
        IconReposition();

        // Classic and WvW icons are positioned by IconReposition alone and never registered with
        // the drawer, which is why _IconDelete skips the drawer on WvW.
        if (isClassic || IsWvW)
        {
            return;
        }
        // Description and the room-edit icons stay outside the drawer, matching the filter that
        // ChangePlace applies when it rebuilds the drawer.
        if (kind == MenuIconDatas.IconKind.Description || isEditRoomIcon(kind))
        {
            return;
        }
        iconDrawer.registIcon(newIcon, inst.m_IconDataTable[(int)kind].sortID);
    }

    public virtual GameObject GetIconObject(MenuIconDatas.IconKind kind)
    {
        // Returns the first live icon of the kind in sorted order, or null when none exists.
        foreach (MenuIcon icon in m_IconList)
        {
            if ( icon != null && icon.Kind == kind)
            {
                return icon.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// アイコンの削除
    /// </summary>
    protected void _IconDelete( MenuIconDatas.IconKind kind )
    {
        // Walks backward so that RemoveAt shifts only the entries already visited. Null entries
        // are dropped whatever kind is being deleted.
        int listIndex = m_IconList.Count - 1;
        while( listIndex >= 0 )
        {
            // 空になった要素は取り除く
            if( m_IconList[listIndex] == null )
            {
                m_IconList.RemoveAt(listIndex);
            }
            // 指定した物なら削除
            else if( m_IconList[listIndex].Kind == kind || kind == MenuIconDatas.IconKind.All )
            {
                if (!IsWvW)
                {
                    iconDrawer.deleteIcon(m_IconList[listIndex].Kind);
                }
                m_IconList[listIndex].Delete();
                m_IconList.RemoveAt(listIndex);
            }
            listIndex--;
        }
    }

    /// <summary>
    /// アイコン配置モードの切り替え
    /// </summary>
    public static void ChangePlace()
    {
        // Clears every drawer registration first so that the loop below can re-register without
        // duplicates.
        inst.iconDrawer.deleteIcon(MenuIconDatas.IconKind.All);
        IconReposition();
        if (inst.isClassic)
        {
            return;
        }

        if (IsWvW)
        {
            return;
        }
        // Outside classic and WvW mode the drawer is rebuilt closed: it is shown only when icons
        // exist, and every icon is activated, including those skipped for registration.
        inst.iconDrawer.Close(true);
        if (inst.m_IconList.Count > 0)
        {
            inst.iconDrawer.Visible = true;
            for (int i = 0; i < inst.m_IconList.Count; ++i)
            {
                inst.m_IconList[i].gameObject.SetActive(true);
                if (inst.m_IconList[i].Kind == MenuIconDatas.IconKind.Description)
                {
                    continue;
                }
                if (inst.isEditRoomIcon(inst.m_IconList[i].Kind))
                {
                    continue;
                }
                inst.iconDrawer.registIcon(inst.m_IconList[i], inst.m_IconDataTable[(int)inst.m_IconList[i].Kind].sortID);
            }
        }
        else
        {
            inst.iconDrawer.Visible = false;
        }
    }

    /// <summary>
    /// おくづけ領域を考慮したポジションの再配置
    /// </summary>
    public static void IconReposition()
    {
        // Returns quietly while UIManager holds no manager, so event handlers can call this during
        // setup or teardown.
        if (inst == null) return;
        if (inst.isClassic)
        {
            inst._IconRepositionClassic();
            return;
        }
        inst._IconReposition();
    }

    protected void _IconReposition()
    {
        // Room edit places the GuildRoomEdit and MyRoomEdit icons at y = height/2 - 355 and x =
        // -width/2 + iconSpace × slotIndex + 40; the other icons are not moved.
        if (IsRoomEdit)
        {
            int slotIndex = 0;
            for (int i = 0; i < m_IconList.Count; i++)
            {
                if (!isEditRoomIcon(i))
                {
                    continue;
                }
                m_IconList[i].transform.SetParent(m_ParentObj.transform, false);
                m_IconList[i].gameObject.SetActive(true);
                float space = iconSpace * slotIndex;
                m_IconList[i].transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f + space + 40, GameSystemBase.UIRootHeight * 0.5f - 355, 5);
            }
            return;
        }
        // In normal mode the drawer positions the icons, so nothing is moved here.
        if (!IsWvW)
        {
            return;
        }
        int index = 0;
        for (int j = 0; j < m_IconList.Count; ++j)
        {
            if (m_IconList[j] == null) continue;
            // Fixed-position icons keep their spot and don't consume a slot. With iconSpace 100
            // and a width of 1280, the third laid-out icon gets x = -640 + 200 + 40 = -400 at y =
            // height/2 - 255.
            if (m_IconList[j].IsPosSet && m_IconList[j].transform.parent.gameObject == m_ParentObj) continue;
            m_IconList[j].transform.SetParent(m_ParentObj.transform, false);
            float posX = index * iconSpace;
            m_IconList[j].transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f + posX + 40, GameSystemBase.UIRootHeight * 0.5f - 255, 5);
            index++;
        }
    }

    /// <summary>
    /// バックキー入力の受け渡し
    /// </summary>
    public virtual bool OnBackKey()
    {
        // Returns true only when it consumes the key by closing an open drawer; any false result
        // leaves the back key to the caller. Disabled icons, classic mode, blocked drawer input
        // and a closed drawer each decline in that order.
        if (!IsIconEnable)
        {
            return false;
        }
        if (isClassic)
        {
            return false;
        }
        if (!iconDrawer.IsInputEnable)
        {
            return false;
        }
        if (!iconDrawer.isOpen)
        {
            return false;
        }
        iconDrawer.Close(false);
        return true;
    }

    /// <summary>
    /// アイコンのオン/オフ
    /// </summary>
    protected void IconOnOff( MenuIconDatas.IconKind kind, bool enable )
    {
        // The drawer is shown only on enable and never on WvW, where the icons live outside it.
        inst._IconOnOff( kind, enable );
        inst.iconDrawer.SetDisp(!IsWvW && enable);
        inst.isClassicVisibleChace = enable;
    }

    protected void _IconOnOff( MenuIconDatas.IconKind kind, bool enable )
    {
        for( int i = 0; i < m_IconList.Count; i++ )
        {
            if( m_IconList[i] == null ) continue;
            if( m_IconList[i].Kind != kind && kind != MenuIconDatas.IconKind.All ) continue;
            if (enable)
            {
                // Enabling does not reveal QuestAccept while QuestUtil reports no newly accepted
                // quests; it stays as it was.
                if (m_IconList[i].Kind == MenuIconDatas.IconKind.QuestAccept)
                {
                    if (QuestUtil.NewAcceptQuestNum() <= 0)
                    {
                        continue;
                    }
                }
            }

            m_IconList[i].gameObject.SetActive( enable );
            // After SetActive, a mismatch with activeInHierarchy means an ancestor is inactive;
            // the mark is then reapplied for the current mode.
            if( m_IconList[i].gameObject.activeInHierarchy != enable )
            {
                if (!enable) m_IconList[i].DeleteInformMark();
                m_IconList[i].SetInformMark(isClassic);
            }
        }
        // Records the last call's flag whatever kind it targeted, even when no icon matched;
        // OnBackKey reads it.
        m_isIconEnable = enable;
        iconDrawer.InformMarkVisible = CheckInformMark();
    }

    /// <summary>
    /// 指定indexがroom編集アイコンであるかどうか
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    protected bool isEditRoomIcon(int index)
    {
        // Returns false when the index exceeds Count; otherwise defers to the kind overload.
        if (m_IconList.Count < index) return false;
        return isEditRoomIcon(m_IconList[index].Kind);
    }

    /// <summary>
    /// 指定typeがroom編集アイコンであるかどうか
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    protected bool isEditRoomIcon(MenuIconDatas.IconKind kind)
    {
        return ((kind == MenuIconDatas.IconKind.GuildRoomEdit) || (kind == MenuIconDatas.IconKind.MyRoomEdit));
    }

    /// <summary>
    /// アイコンをクリックした時の動き
    /// </summary>
    /// <param name="icon"></param>
    protected void AddClickEvent(MenuIcon icon)
    {
        // The closure captures this icon, so each handler acts on its own icon. A click is ignored
        // while drawer input is blocked.
        icon.InputEvent += () =>
        {
            // 押し込んでは行けないアイコン
            if( iconDrawer.IsInputEnable == false ) return;
            // icon の処理を実行
            MenuIconExec.IconClickAction( icon.Kind );

            // Only a visible mark is cleared after the action, and then the drawer's summary mark
            // is recomputed from the remaining icons.
            if (icon.informMarkObj.activeSelf == false)
                return;
            icon.DeleteInformMark();
            iconDrawer.InformMarkVisible = CheckInformMark();
            return;
        };
    }

    /// <summary>
    /// 演出起動用のフォーカスを取得
    /// </summary>
    public virtual List<GameObject> GetFocusObjList()
    {
        // In classic mode the pull-down button comes first, followed by the icons in sorted list
        // order.
        List<GameObject> objList = new List<GameObject>();
        // クラシックか
        if (isClassic)
        {
            // プルダウンボタンを控えさせて
            objList.Add(iconDrawer.pullDownButtonObj);
        }

        // アイコンを挿す
        foreach (MenuIcon icon in m_IconList)
        {
            objList.Add(icon.gameObject);
        }

        return objList;
    }

    /// <summary>
    /// お知らせマークの状態をチェック
    /// </summary>
    /// <returns></returns>
    protected InformMarkType CheckInformMark()
    {
        // Starts at None, so an empty list or one with no visible marks yields None. Any visible
        // mark gives Normal, and a visible LoginBonus mark wins at once: marks on Quest and
        // LoginBonus yield LoginBonus in either order.
        InformMarkType informMarkType = InformMarkType.None;
        for (int i = 0; i < m_IconList.Count; i++)
        {
            if (m_IconList[i].informMarkObj.activeSelf == false)
                continue;

            // ログインボーナスのお知らせマークを優先して表示
            if (m_IconList[i].Kind == MenuIconDatas.IconKind.LoginBonus)
            {
                informMarkType = InformMarkType.LoginBonus;
                break;
            }

            informMarkType = InformMarkType.Normal;
        }

        return informMarkType;
    }

    /// <summary>
    /// ショートカットのクラシック設定が切り替わった時の処理
    /// </summary>
    protected void ChangeClassic()
    {
        // QuestAccept keeps its mark across the switch; every other icon loses its mark.
        for (int i = 0; i < m_IconList.Count; ++i)
        {
            if(m_IconList[i].Kind == MenuIconDatas.IconKind.QuestAccept)
            {
                continue;
            }
            m_IconList[i].DeleteInformMark();
        }
    }

    /// <summary>
    /// エモーションアイコンの見た目の更新
    /// </summary>
    public void UpdateEmotionIconSprite()
    {
        // The icon shows its On texture while ShortCutManager is in Emotion mode.
        ChangeEmotionIconSpriteOnOff(ShortCutManager.m_inst.Mode == ShortcutMode.Emotion);
    }

    /// <summary>
    /// エモーションアイコン見た目切り替え
    /// </summary>
    /// <param name="isOn"></param>
    public void ChangeEmotionIconSpriteOnOff(bool isOn)
    {
        // The icon keeps the EmotionShortCutOff kind in both states; only its sprite is swapped
        // between the On and Off table textures. Unity's bool conversion also treats destroyed
        // objects as absent.
        MenuIcon menuIcon = m_IconList.Find(obj => { return obj != null && obj.Kind == MenuIconDatas.IconKind.EmotionShortCutOff; });
        if (!menuIcon) return;
        UISprite sprite = menuIcon.iconSprite;
        if (!sprite) return;
        if (isOn)
        {
            AtlasResources.inst.SetMainSpriteAtlas(sprite, inst.m_IconDataTable[(int)MenuIconDatas.IconKind.EmotionShortCutOn].textureName);
        }
        else
        {
            AtlasResources.inst.SetMainSpriteAtlas(sprite, inst.m_IconDataTable[(int)MenuIconDatas.IconKind.EmotionShortCutOff].textureName);
        }
    }

    public void ChangeQuestIconSprite(bool isReport)
    {
        MenuIcon menuIcon = m_IconList.Find(obj => { return obj != null && obj.Kind == MenuIconDatas.IconKind.QuestAccept; });
        if (!menuIcon) return;
        UISprite sprite = menuIcon.iconSprite;
        if (!sprite) return;
        // The QuestReport row supplies the report texture for the same QuestAccept icon.
        string iconTextureName = isReport ? inst.m_IconDataTable[(int)MenuIconDatas.IconKind.QuestReport].textureName : inst.m_IconDataTable[(int)MenuIconDatas.IconKind.QuestAccept].textureName;
        // Skips reloading the atlas when the sprite already shows the wanted texture.
        if(sprite.spriteName == iconTextureName)
        {
            return;
        }
        AtlasResources.inst.SetMainSpriteAtlas(sprite, iconTextureName);
    }

    public void SetExistIcons( CompactDictionary<MenuIconDatas.IconKind, bool> iconDic)
    {
        // Each entry is created through AddIcon and then shown or hidden by its stored flag, so
        // the icons present before Start reappear in their last state.
        foreach(KeyValuePair<MenuIconDatas.IconKind, bool> keyValue in iconDic.GetEnumerable())
        {
            AddIcon(keyValue.Key);
            IconOnOff(keyValue.Key, keyValue.Value);
        }
    }

    /// <summary>
    /// アイコンの名前を取得する
    /// </summary>
    /// <param name="iconKind"></param>
    /// <returns></returns>
    public static string GetIconName(MenuIconDatas.IconKind iconKind)
    {
        // Paired kinds share one label, such as the two room-edit kinds, the quest accept and
        // report kinds, and the emotion on and off kinds; unlisted kinds return an empty string.
        switch (iconKind)
        {
            case MenuIconDatas.IconKind.HomeReturn:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayBoardGate);
            case MenuIconDatas.IconKind.Sale:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayShop);
            case MenuIconDatas.IconKind.Apply:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayAplication);
            case MenuIconDatas.IconKind.WvWReturn:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayWvWGuide);
            case MenuIconDatas.IconKind.Quest:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayQuest);
            case MenuIconDatas.IconKind.WvWCircumstances:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayWvWCircumstances);
            case MenuIconDatas.IconKind.WvWFixedChat:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayChat);
            case MenuIconDatas.IconKind.FreeGacha:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayFreeGacha);
            case MenuIconDatas.IconKind.GuildRoomEdit:
            case MenuIconDatas.IconKind.MyRoomEdit:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayRoomEdit);
            case MenuIconDatas.IconKind.Mail:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayMail);
            case MenuIconDatas.IconKind.Achieve:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayAchivement);
            case MenuIconDatas.IconKind.LevelUp:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayLevelUp);
            case MenuIconDatas.IconKind.QuestAccept:
            case MenuIconDatas.IconKind.QuestReport:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayAcceptQuest);
            case MenuIconDatas.IconKind.PortraitChat:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDislayPortraitChat);
            case MenuIconDatas.IconKind.EmotionShortCutOn:
            case MenuIconDatas.IconKind.EmotionShortCutOff:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplaEmotionChangeOn);
            case MenuIconDatas.IconKind.LoginBonus:
                return StringTable.GetStringTable(StringTable.TableData.AppIconDisplayLoginBonus);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// One row per icon kind with read-only properties. informMarkType defaults to None, so rows
    /// that omit it never touch the drawer's mark when their icon is created.
    /// </summary>
    protected struct IconTable
    {
        public IconTable(string name, byte sortID, InformMarkType informMarkType = InformMarkType.None, bool isClassicPos = false)
        {
            textureName = name;
            this.sortID = sortID;
            this.informMarkType = informMarkType;
            this.isClassicPos = isClassicPos;
        }

        public string textureName { get; private set; }
        public byte sortID {get; private set; }
        public InformMarkType informMarkType { get; private set; }
        public bool isClassicPos { get; private set; }
    }

    /// <summary>
    /// CheckInformMark ranks LoginBonus above Normal, and Normal above None.
    /// </summary>
    public enum InformMarkType
    {
        /// <summary>
        /// マークなし
        /// </summary>
        None,
        /// <summary>
        /// 通常のお知らせマーク
        /// </summary>
        Normal,
        /// <summary>
        /// ログインボーナスのお知らせマーク
        /// </summary>
        LoginBonus,
    }
}

/*
 * Tracks which menu icons exist and whether each one is active, and reports changes through four
 * UnityEvents that carry the IconKind. A kind present in the dictionary exists, and its bool is
 * the active flag. The single-kind methods fire only when the state actually changes. The bulk
 * methods fire one event with IconKind.All. The class also holds an emotion-shortcut description
 * flag read from PlayerPrefs, plus field and quest numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MenuIconDatas
{
    public enum IconKind : byte
    {
        Mail,
        Apply,
        Achieve,
        FreeGacha,
        Sale,
        WvWReturn,
        WvWCircumstances,
        WvWFixedChat,
        LevelUp,
        Quest,
        GuildRoomEdit,
        EmotionShortCutOn,
        EmotionShortCutOff,
        TutorialVideo,
        Description,
        HomeReturn,
        QuestAccept,
        MyRoomEdit,
        PortraitChat,
        LoginBonus,
        QuestReport,
        /// <summary>
        /// All is the last value and marks bulk events that affect every icon.
        /// </summary>
        All
    }

    public class IconEvent : UnityEvent<IconKind>
    {
    }

    public class AllIconEvent : UnityEvent
    {
    }

    /// <summary>
    /// Each event is created once, so its subscribers persist for the life of this object.
    /// </summary>
    private IconEvent _onIconAdd = new IconEvent();

    private IconEvent _onIconDelete = new IconEvent();

    private IconEvent _onIconEnable = new IconEvent();

    private IconEvent _onIconDisable = new IconEvent();

    public virtual IconEvent onIconAdd
    {
        get
        {
            return _onIconAdd;
        }
    }

    public virtual IconEvent onIconDelete
    {
        get
        {
            return _onIconDelete;
        }
    }

    public virtual IconEvent onIconEnable
    {
        get
        {
            return _onIconEnable;
        }
    }

    public virtual IconEvent onIconDisable
    {
        get
        {
            return _onIconDisable;
        }
    }

    private CompactDictionary<IconKind, bool> iconExistData { get; set; }

    public CompactDictionary<IconKind, bool> iconExistDataDic
    {
        get
        {
            // Each read builds a new CompactDictionary from the internal one.
            return new CompactDictionary<IconKind, bool>(iconExistData);
        }
    }

    public bool isShowEmotionShortcutDesc { get; set; }

    public int fieldNo { get; set; }

    public int questNo { get; set; }

    public MenuIconDatas()
    {
        iconExistData = new CompactDictionary<IconKind, bool>();

        // The flag is true when the stored int is 0 or the key is absent, since the default is 0.
        isShowEmotionShortcutDesc = PlayerPrefs.GetInt("IS_CLOSE_EMOTION_SHORTCUT_DESC", 0) == 0;
    }

    public void AddIcon(IconKind kind)
    {
        if (!IsExistIcon(kind))
        {
            // A newly added icon starts out active.
            iconExistData.Add(kind, true);

            onIconAdd.Invoke(kind);
        }
    }

    public void DeleteIcon(IconKind kind)
    {
        if (IsExistIcon(kind))
        {
            iconExistData.Remove(kind);

            onIconDelete.Invoke(kind);
        }
    }

    public bool IsExistIcon(IconKind kind)
    {
        return iconExistData.ContainsKey(kind);
    }

    public void SetIconActive(IconKind kind, bool isActive)
    {
        if (IsExistIcon(kind))
        {
            // Unknown kinds are ignored and not added; setting the value it already has fires
            // nothing.
            if (iconExistData[kind] != isActive)
            {
                iconExistData[kind] = isActive;

                if (isActive)
                {
                    onIconEnable.Invoke(kind);
                }
                else
                {
                    onIconDisable.Invoke(kind);
                }
            }
        }
    }

    public void DeleteAllIcon()
    {
        iconExistData.Clear();

        // One delete event with All is sent instead of one event per kind; it fires even when
        // nothing was stored.
        onIconDelete.Invoke(IconKind.All);
    }

    public void SetAllIconActive(bool isActive)
    {
        // The loop enumerates a freshly built dictionary, so writing to iconExistData inside it
        // does not change the collection being enumerated.
        foreach (KeyValuePair<IconKind, bool> item in iconExistDataDic.GetEnumerable())
        {
            iconExistData[item.Key] = isActive;
        }

        // The bulk event fires whether or not any flag changed, including when no icons exist.
        if (isActive)
        {
            onIconEnable.Invoke(IconKind.All);
        }
        else
        {
            onIconDisable.Invoke(IconKind.All);
        }
    }
}

/*
 * Base component for clickable HUD menu icons. Create picks one of two prefabs by kind, then fills
 * in the kind, the name label, the parent and the sprite. At spawn, Awake hides either the whole
 * icon or only its inform mark, depending on the current game state. Clicks go to InputEvent
 * subscribers only while the game is unpaused, gameplay is valid and the player is alive. Delete
 * drops all subscribers before destroying the object.
 */
using UnityEngine;

public class MenuIcon : MonoBehaviour
{
    public delegate void InputEventHandler();

    /// <summary>
    /// All is the default until Create assigns the real kind.
    /// </summary>
    private MenuIconDatas.IconKind m_Kind = MenuIconDatas.IconKind.All;

    public bool IsPosSet;

    [SerializeField]
    private GameObject _informMarkObj;

    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private UISprite _iconSprite;

    private event InputEventHandler m_InputEvent;

    public MenuIconDatas.IconKind Kind
    {
        get
        {
            return this.m_Kind;
        }
        set
        {
            this.m_Kind = value;
        }
    }

    public event InputEventHandler InputEvent
    {
        add
        {
            this.m_InputEvent += value;
        }
        remove
        {
            this.m_InputEvent -= value;
        }
    }

    public GameObject informMarkObj
    {
        get
        {
            return this._informMarkObj;
        }
    }

    public UILabel nameLabel
    {
        get
        {
            return this._nameLabel;
        }
    }

    public UISprite iconSprite
    {
        get
        {
            return this._iconSprite;
        }
    }

    private void OnClick()
    {
        // A click is dropped while paused, when gameplay is invalid, when the player is dead, or
        // when nothing is subscribed.
        if (!PauseFilter.isPause && !SceneManager.invalidGamePlay && !PlayerController.inst.isDead && this.m_InputEvent != null)
        {
            this.m_InputEvent();
        }
    }

    protected virtual void Awake()
    {
        // With the control pad hidden, the whole icon is deactivated. Otherwise, in the battle
        // royale, guild battle, dungeon or Nico menu modes, or with icons disabled, the icon stays
        // visible but its inform mark is hidden.
        if (!UIManager.playerControlPad.Visible)
        {
            base.gameObject.SetActive(false);
            this.informMarkObj.SetActive(false);
        }
        else if (GameSystem.inst.battleRoyaleEventController != null || GameSystem.inst.asfGuildBattleEventController != null || GameSystem.inst.dungenController != null || !GameSystem.inst.uiManager.mainUi.menuIconManager.IsIconEnable || NicoEventMenuManager.m_instance != null)
        {
            this.informMarkObj.SetActive(false);
        }
    }

    public void Delete()
    {
        // Handlers are cleared first, because Destroy only takes effect at the end of the frame
        // and a click could still reach this icon before then.
        this.m_InputEvent = null;
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public static MenuIcon Create(MenuIconDatas.IconKind kind, GameObject tmpParentObj, string textName)
    {
        GameObject prefab;
        GameObject iconObj;
        MenuIcon icon;

        if (kind == MenuIconDatas.IconKind.Description)
        {
            // The Description prefab carries a DescriptionIcon, which is returned through the
            // MenuIcon type.
            prefab = (GameObject)Resources.Load("Prefabs/UI/Control/DescriptionIcon");
            iconObj = UnityEngine.Object.Instantiate(prefab);
            icon = iconObj.GetComponent<DescriptionIcon>();
        }
        else
        {
            prefab = (GameObject)Resources.Load("Prefabs/UI/Control/MenuIcon");
            iconObj = UnityEngine.Object.Instantiate(prefab);
            icon = iconObj.GetComponent<MenuIcon>();
        }

        icon.Kind = kind;
        icon.nameLabel.text = MenuIconManagerBase.GetIconName(kind);
        // Passing false keeps the prefab's local position and scale instead of its world
        // placement.
        icon.transform.SetParent(tmpParentObj.transform, false);

        AtlasResources.inst.SetMainSpriteAtlas(icon.iconSprite, textName);
        return icon;
    }

    public void SetInformMark(bool isClassic)
    {
        // The mark is shown unless isClassic is true and the kind is not QuestAccept. With
        // isClassic true, Mail leaves the mark unchanged and QuestAccept shows it; with isClassic
        // false, every kind shows it. This method never hides the mark; only DeleteInformMark
        // does.
        if (!(isClassic && this.Kind != MenuIconDatas.IconKind.QuestAccept))
        {
            this.informMarkObj.SetActive(true);
        }
    }

    public void DeleteInformMark()
    {
        this.informMarkObj.SetActive(false);
    }
}

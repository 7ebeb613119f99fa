/*
 * One selectable row of a recipe list: it shows a name and an item icon, switches its background
 * between a selected and an unselected look by comparing recipe numbers, and on click passes its
 * recipe number to a receiver object by message. SetInfo must run before clicks or highlight
 * checks, because both read the receiver, method name and number it stores.
 */
using UnityEngine;

public class CreateItemBar : MonoBehaviour
{
    [SerializeField] private UILabel Label;
    [SerializeField] private UISlicedSprite Background;


    [SerializeField] private UILabel NewLabel;

    [SerializeField]
    private Transform itemIconRoot = null;
    private GameObject eventReceiver;
    private string callWhenSelected;
    private int recipe_no;
    private UIPanel m_panel;

    private Transform parent;
    private float windowSize;
    private ItemIcon itemIcon;

    private readonly string NON_SELECT_SPRITE = "bg_random";
    private readonly string SELECT_SPRITE = "bg_random_select";

    private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);

    public void NewLabelEnable(bool enable)
    {
        NewLabel.enabled = enable;
    }
    void Awake()
    {
        // The icon is built in Awake so that IconSet calls made right after the bar is
        // instantiated find it in place.
        itemIcon = ItemIcon.Create(itemIconRoot);
    }

    void Start()
    {
        parent = transform.parent;
        // Expects the bar to sit two levels below an object with a UIPanel.
        m_panel = parent.parent.GetComponent<UIPanel>();
    }

    /// <summary>
    /// 背景の色をちゃんとしたテンプレートに変更する
    /// </summary>
    public void BackColorCheck(int select_recipe_no)
    {
        if (recipe_no == select_recipe_no)
        {
            // The sprite name tells whether the row is already highlighted, so sprite and color
            // are only written when the state actually changes.
            if (Background.spriteName != SELECT_SPRITE)
            {
                Background.spriteName = SELECT_SPRITE;
                Background.color = SELECT_COLOR;
            }
            return;
        }
        if (Background.spriteName != NON_SELECT_SPRITE)
        {
            Background.spriteName = NON_SELECT_SPRITE;
            Background.color = NON_SELECT_COLOR;
        }
    }


    public void SetInfo(GameObject in_eventReceiver, string callName, string in_name, int in_recipe_no, float in_windowSize)
    {
        eventReceiver = in_eventReceiver;
        callWhenSelected = callName;
        Label.text = in_name;
        recipe_no = in_recipe_no;
        windowSize = in_windowSize;

    }

    public void IconSet(UIAtlas atlas, string spriteName)
    {
        itemIcon.SetIcon(atlas, spriteName);
    }

    public void IconSet(ItemElement itemInfo)
    {
        itemIcon.SetItemInfo(itemInfo);
    }

    void OnClick()
    {
        // A negative recipe number, such as -1, makes the bar ignore clicks.
        if (recipe_no < 0)
            return;
        // With DontRequireReceiver, nothing is reported if no script on the receiver has a method
        // with this name.
        eventReceiver.SendMessage(callWhenSelected, recipe_no, SendMessageOptions.DontRequireReceiver);
    }
}

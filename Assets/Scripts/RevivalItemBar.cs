/*
 * Shows one bag item as a selectable row in a clipped scroll panel: SetInfo fills the name, count,
 * lock icon and icon sprite and stores the receiver, method name and bag. Update turns the row's
 * collider on only while the row is near the panel's visible centre. BackColorCheck switches the
 * background between selected and unselected looks by comparing unique numbers. OnClick sends the
 * stored bag to the receiver, so SetInfo must run before BackColorCheck or OnClick.
 */
using UnityEngine;

public class RevivalItemBar : MonoBehaviour {
    [SerializeField] private UILabel ItemNameLabel;
    [SerializeField] private UILabel ItemNumLabel;
    [SerializeField] private UISprite ItemTexture;
    [SerializeField] private UISprite KeyTexture;
    [SerializeField] private UISlicedSprite Background;
    [SerializeField] private UISprite FrameTexture;

    private GameObject eventReceiver;
    private string callWhenSelected;
    private InventoryListResponsePacket.Bag bag;

    private readonly string NON_SELECT_SPRITE = "BadgeBack";
    private readonly string SELECT_SPRITE = "BadgeBack_S";
    private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);
    private readonly Color32 BLUE_COLOR = new Color32(0, 200, 255, 255);
    private readonly int WINDOW_HALF_SIZE = 200;
    private UIPanel m_panel;
    private Transform parent;

    // Start is called before the first frame update
    void Start() {
        parent = transform.parent;
        // The panel is taken from the grandparent, so the row must sit two levels below a UIPanel
        // or Update fails.
        m_panel = parent.parent.GetComponent<UIPanel>();
    }

    // Update is called once per frame
    void Update() {
        // clipRange.y minus the parent's y gives the visible centre in the parent's space. For
        // example, with clipRange.y 0 and parent y -300 the centre is 300, so a row at y 150 is
        // enabled because 300 lies in [-50, 350], and a row at y 550 is disabled because 300 is
        // below 350.
        Vector4 clipRange = m_panel.clipRange;
        if(clipRange.y - parent.localPosition.y <= transform.localPosition.y + WINDOW_HALF_SIZE
           && clipRange.y - parent.localPosition.y >= transform.localPosition.y - WINDOW_HALF_SIZE) {
            GetComponent<Collider>().enabled = true;
        }
        else {
            GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// setting
    /// </summary>
    /// <param name="in_eventReceiver">referer</param>
    /// <param name="callName">function name</param>
    /// <param name="inBag">bag information</param>
    public void SetInfo(GameObject in_eventReceiver, string callName, InventoryListResponsePacket.Bag inBag) {
        eventReceiver = in_eventReceiver;
        callWhenSelected = callName;
        bag = inBag;
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
        ItemNameLabel.text = item.jpName;
        ItemNumLabel.text = bag.itemCount.ToString();
        KeyTexture.enabled = bag.locked;
        //itemIconの設定
        AtlasResources.inst.SetItemSpriteAtlas(ItemTexture, item.iconPath);
        // This runs after the icon atlas is assigned, so the frame uses the same atlas as the
        // icon.
        FrameTexture.atlas = ItemTexture.atlas;
    }

    /// <summary>
    /// Changes the color of the back ground image when current item is selected.
    /// </summary>
    /// <param name="uniqueNo">Unique no.</param>
    public void BackColorCheck(long uniqueNo) {
        // The sprite and colour are written only when the sprite name differs, so repeated calls
        // with the same selection change nothing.
        if(bag.itemUniqueNo == uniqueNo) {
            if(Background.spriteName != SELECT_SPRITE) {
                Background.spriteName = SELECT_SPRITE;
                Background.color = SELECT_COLOR;
            }
        }
        else {   // 選択されたチケットとは違うボタン
            if(Background.spriteName != NON_SELECT_SPRITE) {
                Background.spriteName = NON_SELECT_SPRITE;
                Background.color = NON_SELECT_COLOR;
            }
        }
    }

    /// <summary>
    /// On Userがバッジボタンを押した時にゲームが起動するSendMessageの先
    /// </summary>
    void OnClick() {
        // With DontRequireReceiver, a receiver that has no method of that name causes no error.
        eventReceiver.SendMessage(callWhenSelected, bag, SendMessageOptions.DontRequireReceiver);
    }
}

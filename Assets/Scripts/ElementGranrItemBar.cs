/*
 * Displays one item row, filled by InfoUpdate from an inventory bag and item master data: name,
 * effect text, icon, frame, element icon and rank parts. A null bag turns the row into an empty
 * slot with a placeholder sprite and no effect text. BackColorCheck is called from outside with
 * the selected unique number and swaps the background between selected and unselected looks. A
 * click sends the row itself to the receiver and method name stored by InfoUpdate, so InfoUpdate
 * must run before clicks are handled.
 */
using UnityEngine;

public class ElementGranrItemBar : MonoBehaviour
{
	[SerializeField]
	private UILabel		ItemNameLabel		= null;	// アイテム名
	[SerializeField]
	private UILabel		ItemEffectLabel		= null;	// アイテム効果
	[SerializeField]
	private UISprite	ItemTexture			= null;	// アイテムテクスチャ
	[SerializeField]
	private UISprite	FrameTexture		= null;	// フレームテクスチャ
	[SerializeField]
	private UISlicedSprite Background = null;
	[SerializeField]
	private UIGrid			m_RankRoot			= null;
	[SerializeField]
	private UISprite					ElementIcon	= null;
	[SerializeField]
	private UILabel			m_SlashLabel		= null;
	/// <summary>
	/// Null means the row is an empty slot, and BackColorCheck and OnClick then do nothing.
	/// </summary>
	private InventoryListResponsePacket.Bag? item = null;
	private GameObject		eventReceiver		= null;
	private string			callWhenSelected	= null;
	private UIPanel			m_panel				= null;
	private Transform		parent				= null;

	protected ItemBarCommonParts CommonParts = default(ItemBarCommonParts);

	private readonly string		NON_SELECT_SPRITE	= "win_manual_main_mini";
	private readonly string		SELECT_SPRITE	= "win_manual_main_mini2";

	private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
	private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);
	private readonly int WINDOW_HALF_SIZE = 200;

	public InventoryListResponsePacket.Bag GetItem()
	{
		// Reading Value throws when the row holds no bag, so call this only after InfoUpdate has
		// been given a non-null item.
		return item.Value;
	}

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
	}

	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{
		// 初期化
		parent		= transform.parent;
		// Assumes the row sits two levels below the object that carries the UIPanel.
		m_panel		= parent.parent.GetComponent<UIPanel>();
	}

	/// <summary>
	/// Info更新
	/// </summary>
	public void InfoUpdate(GameObject in_eventReceiver, string callName, InventoryListResponsePacket.Bag? in_item,
		ItemElement ele, string eff, string base_name, ElementType type)
	{
		// アイテム代入
		item = in_item;

		// 親の記憶
		eventReceiver = in_eventReceiver;

		callWhenSelected = callName;

		// nullチェック
		if(item == null)
		{
			// Empty slot: placeholder text, effect hidden, icon and frame from the first item
			// atlas, and the early return skips SetInfoEx and the element lookup.
			ItemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.YOHAKU);
			ItemEffectLabel.enabled = false;
			ItemTexture.atlas = AtlasResources.inst.item_atlas1;
			FrameTexture.atlas = AtlasResources.inst.item_atlas1;
			// ナシ画像挿入
			ItemTexture.spriteName = "win_button_list_nasi";
			FrameTexture.spriteName = "win_icon_1_back";
			ElementIcon.enabled = false;
			return;
		}
			
		ItemElementBase.NewItemKind itemKind = (ItemElementBase.NewItemKind)ele.itemKind;

		// アイテム画像の読み込み
		AtlasResources.inst.SetItemSpriteAtlas(ItemTexture, ele.iconPath);

		// The frame shares whatever atlas the icon was loaded from, so the frame sprite names
		// below must exist in that atlas.
		FrameTexture.atlas = ItemTexture.atlas;

		// itemKindでフレーム切り替え
		if(itemKind == ItemElementBase.NewItemKind.Unlock_Equip_Lv)
		{
			// Unlock_Equip_Lv items show the plain base name and keep whatever frame sprite the
			// row already had.
			ItemNameLabel.text = base_name;
		}
		else
		{
			if(itemKind == ItemElementBase.NewItemKind.GACHA_RESULT)
			{
				FrameTexture.spriteName = "win_difficulity_back_national";
			}
			else
			{
				FrameTexture.spriteName = "win_icon_1_back";
			}

			string lotteryKind = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(item.Value.released_character_no);

			// A non-empty character name for the released character number, or an enhanced item,
			// wraps the base name in the table prefix and postfix. For example, neither condition
			// gives just base_name.
			if(lotteryKind != string.Empty || CommonUtil.GetItemTypeEnhanced(item.Value))
			{
				ItemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.ITEM_NAME_PREFIX) + base_name + StringTable.GetStringTable(StringTable.TableData.ITEM_NAME_POSTFIX);
			}
			else
			{
				ItemNameLabel.text = base_name;
			}
		}

		// 効果の表示
		ItemEffectLabel.text = eff;

		// in_item is non-null here, because the null case returned above.
		CommonParts.SetInfoEx(in_item.Value);
		
		string spriteName = CommonUtil.GetElementIconName(type);
		// An empty name means the element type has no icon, so the icon is hidden instead of
		// showing a stale sprite.
		if(spriteName != string.Empty)
		{
			ElementIcon.spriteName = spriteName;
		}
		else
		{
			ElementIcon.enabled = false;
		}
	}
	
	/// <summary>
	/// 色などの調整（別クラスから呼ばれる
	/// </summary>
	public void BackColorCheck(long uniqueNo)
	{
		if(item == null)
		{
			return;
		}

		// The sprite is compared before assigning, so repeated calls with an unchanged selection
		// leave the background untouched.
		if(item.Value.itemUniqueNo == uniqueNo)
		{
			if(Background.spriteName != SELECT_SPRITE)
			{
				Background.spriteName = SELECT_SPRITE;
				Background.color = SELECT_COLOR;
			}
		}
		else
		{
			if(Background.spriteName != NON_SELECT_SPRITE)
			{
				Background.spriteName = NON_SELECT_SPRITE;				
				Background.color = NON_SELECT_COLOR;
			}
		}
	}

	/// <summary>
	/// Itemが選択された時に呼ばれる
	/// </summary>
	private void OnClick()
	{
		// Empty slots ignore clicks, so the receiver only ever gets rows that hold a bag.
		if(item == null)
		{
			return;
		}

		// カスタムメッセージに自身を送っておく
		eventReceiver.SendMessage(callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
	}
}

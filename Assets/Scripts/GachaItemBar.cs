/*
 * Shows one row of a gacha item list. Setting Element fills the name and icon, or shows fixed text
 * and a blank icon when there is no item. Awake must run before Element or IconName is set,
 * because both use the ItemIcon it creates under itemIconRoot. BackColorCheck and ChangeColor
 * switch the background between the selected and unselected sprite and tint. ScrollBarMode narrows
 * the background.
 */
using UnityEngine;

/// <summary>
/// ガチャのアイテム一覧の1行を扱うクラス
/// </summary>
public class GachaItemBar : MonoBehaviour {

	private readonly string NON_SELECT_SPRITE = "bg_honbun";            // 未選択の場合のスプライト
	private readonly string SELECT_SPRITE = "bg_honbun_light";          // 選択された場合のスプライト
	private readonly Color32 NON_SELECT_COLOR = new Color32( 255,255,255,255 );     // 未選択の場合の色
	private readonly Color32 SELECT_COLOR = new Color32( 84,255,0,80 );             // 選択された場合の色

	private readonly float SCROLL_BAR_SIZE_X = 20;                                 // スクロールバー利用時のサイズ変更数値

	[SerializeField]
	private UILabel NameLabel;                  // 表示
	[SerializeField]
	private UISlicedSprite Background;          // 背景

	[SerializeField]
	private Transform	itemIconRoot;

	private ItemElement element;					/// アイテム情報

	public string Name
	{
		set
		{
			NameLabel.text = value;
		}
	}

	private int m_ProductID = 0;
	public int ProductID		//!商品ID
	{
		get{
			return m_ProductID;
		}
		set{
			m_ProductID = value;
		}
	}

	/// アイテム情報
	public ItemElement Element
	{
		get
		{
			return element;
		}
		set
		{
			element = value;
			// An itemNo of 0 or below is handled the same as null.
			if( element != null && element.itemNo > 0 )
			{
				//アイテムが設定されているので名前とアイコンを表示
				NameLabel.text = element.jpName;
				itemIcon.SetItemInfo( element );
				ConstData constData = GlobalResources.GLOBAL_RESOURCES.constData;
				ConstElement constElement = constData.Find( GameConstants.GACHA_RARE_GET_THRESHOLD_ITEM_RANK );
				int rareThreshold;
				if( constElement != null )
				{
					// Only the first entry of the constant's value is parsed, and the threshold
					// falls back to 3 when the constant is missing; with a threshold of 3, rare 3
					// shows yellow and rare 2 shows white.
					rareThreshold = int.Parse( constElement.value[0] );
				}
				else
				{
					rareThreshold = 3;
				}
				NameLabel.color = rareThreshold <= element.rare ? Color.yellow : Color.white;
			}
			else
			{
				//渡されていないので、固定の文字列を表示
				NameLabel.text = StringTable.GetStringTable(StringTable.TableData.Gacha_itemBar_Text06);
				itemIcon.SetNonItemIcon();
				this.GetComponent<Collider>().enabled = false;
			}
		}
	}

	GachaInfo gachaInfo;

	public GachaInfo _GachaInfo
	{ 
		get{
			return gachaInfo;
		}
		set
		{
			gachaInfo = value;

			Vector3 position = NameLabel.transform.localPosition;
			// Only the label's local y is set to 0; x and z are kept.
			NameLabel.transform.localPosition = new Vector3( position.x , 0 , position.z );

			// ちゃんと設定する前に設定されると、吸われてしまう
			NameLabel.text = gachaInfo.name;
		}
	}

	public string IconName
	{
		set
		{
			// アイコンを設定
			AtlasResources.inst.SetItemSpriteAtlas( itemIcon.itemSprite, value );
			// フレームを表示する
			itemIcon.frameSprite.atlas = itemIcon.itemSprite.atlas;
			itemIcon.frameSprite.spriteName = "ItemFrame01";
			itemIcon.frameSprite.enabled = true;
		}
	}

	private GachaPrize m_PrizeData = null;
	public GachaPrize PrizeData
	{
		get{
			return m_PrizeData;
		}
		set{
			m_PrizeData = value;
		}
	}
	
	private ItemIcon itemIcon;

	public GachaProductObtain productObtain = null;
	
	/// <summary>
	/// Both this and isReceivedAddStatus read through productObtain, which Awake creates.
	/// </summary>
	public InventoryListResponsePacket.AdditionalStatus_New[] addStatusInfos{
		get{
			return productObtain.addStatusInfos;
		}
	}
	public bool isReceivedAddStatus{
		get{
			return productObtain.isReceivedAddStatus;
		}
	}
	
	/// <summary>
	/// スクロールバーが発生した場合のモードに変更する
	/// </summary>
	public void ScrollBarMode()
	{
		// 背景を少し縮める
		Vector3 scale = Background.transform.localScale;
		// Each call subtracts another 20 from the x scale, so two calls narrow it by 40.
		Background.transform.localScale = new Vector3( scale.x - SCROLL_BAR_SIZE_X , scale.y , scale.z );
	}
	
	void Awake()
	{
		// ガチャ報酬管理用に生成
		productObtain = new GachaProductObtain();
		
		// アイテムのアイコンを生成
		itemIcon = ItemIcon.Create( itemIconRoot );
	}

	// 選択された時に、アイテムのバーを更新する
	public void BackColorCheck( ItemElement ele )
	{
		if(element == null)
		{
			Background.spriteName = NON_SELECT_SPRITE;
			Background.color = NON_SELECT_COLOR;
		}
		else
		{
			// A null ele highlights any row that has an element; otherwise only the row with the
			// matching itemNo is highlighted. The spriteName checks skip reassigning a state that
			// is already shown.
			if( ele == null || element.itemNo == ele.itemNo )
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
	}

	// アイテムサイトん選択された時の色変更
	public void ChangeColor( bool isSelect )
	{
		// Unlike BackColorCheck, this sets both fields even when the row has no element.
		if( isSelect )
		{
			Background.spriteName = SELECT_SPRITE;
			Background.color = SELECT_COLOR;
		}
		else
		{
			Background.spriteName = NON_SELECT_SPRITE;
			Background.color = NON_SELECT_COLOR;

		}
	}
}

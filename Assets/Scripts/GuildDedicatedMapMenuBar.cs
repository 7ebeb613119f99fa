/*
 * Holds one selectable bar in a guild map menu: it stores a field number, dungeon name, DP cost
 * and trans ID, and shows the name and cost on labels when those labels are assigned. Its
 * background sprite and tint switch with the selected state. A click hands the bar's GameObject to
 * a single externally supplied callback.
 */
using UnityEngine;

public class GuildDedicatedMapMenuBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_DungeonNameLabel;

	[SerializeField]
	private UILabel m_CostDPLabel;

	[SerializeField]
	private UISprite m_BackGroundSprite;

	public static readonly string SELECT_SPRITE_NAME = "btn_10-1";

	public static readonly string NON_SELECT_SPRITE_NAME = "btn_10-2";

	public static readonly Color32 SELECT_COLOR = new Color32((byte)84, (byte)255, (byte)0, (byte)128);

	public static readonly Color32 NON_SELECT_COLOR = new Color32((byte)255, (byte)255, (byte)255, (byte)255);

	private bool m_IsSelected;

	private int m_FieldNo;

	private string m_DungeonName;

	private int m_CostDP;

	private int m_TransID;

	protected System.Action<GameObject> m_ClickAction;

	public bool IsSelected
	{
		get
		{
			return this.m_IsSelected;
		}
		set
		{
			this.SetSelected(value);
		}
	}

	public string DungeonName
	{
		get
		{
			return this.m_DungeonName;
		}
		set
		{
			this.SetDungeonName(value);
		}
	}

	public int CostDP
	{
		get
		{
			return this.m_CostDP;
		}
		set
		{
			this.SetCostDP(value);
		}
	}

	public int FieldNo
	{
		get
		{
			return this.m_FieldNo;
		}
		set
		{
			this.SetFieldNo(value);
		}
	}

	public int TransID
	{
		get
		{
			return this.m_TransID;
		}
		set
		{
			this.SetTransID(value);
		}
	}

	private void OnClick()
	{
		// SetClickAction must be called before the first click, because the callback is invoked
		// without a null check. Passing the GameObject lets one handler serve many bars.
		this.m_ClickAction(base.gameObject);
	}

	public void SetClickAction(System.Action<GameObject> action)
	{
		this.m_ClickAction = action;
	}

	public void SetSelected(bool isSelected)
	{
		this.m_IsSelected = isSelected;
		// Selected uses the select sprite with a green tint at alpha 128, so it is half
		// transparent. Unselected uses opaque white, which leaves the sprite untinted.
		if (this.m_IsSelected)
		{
			this.m_BackGroundSprite.spriteName = GuildDedicatedMapMenuBar.SELECT_SPRITE_NAME;
			this.m_BackGroundSprite.color = GuildDedicatedMapMenuBar.SELECT_COLOR;
		}
		else
		{
			this.m_BackGroundSprite.spriteName = GuildDedicatedMapMenuBar.NON_SELECT_SPRITE_NAME;
			this.m_BackGroundSprite.color = GuildDedicatedMapMenuBar.NON_SELECT_COLOR;
		}
	}

	public void SetFieldNo(int fieldNo)
	{
		this.m_FieldNo = fieldNo;
	}

	public void SetDungeonName(string dungeonName)
	{
		this.m_DungeonName = dungeonName;
		// The value is stored even when no label is assigned, so the DungeonName getter still
		// returns it.
		if (m_DungeonNameLabel)
		{
			this.m_DungeonNameLabel.text = this.m_DungeonName;
		}
	}

	public void SetCostDP(int costDP)
	{
		this.m_CostDP = costDP;
		if (m_CostDPLabel)
		{
			// The cost is the single argument to a localized format string from the string table.
			// The label only ever shows the formatted text, while CostDP keeps the raw integer.
			this.m_CostDPLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_DEDICATED_MAP_COST_DP), (object)this.m_CostDP);
		}
	}

	public void SetTransID(int in_transID)
	{
		this.m_TransID = in_transID;
	}
}

/*
 * Shows a price bar for a hair salon screen through five UILabel references set in the Inspector.
 * Each label is exposed as a string property that returns empty and ignores writes when its label
 * is not assigned. Start fills the price-name label from the string table, SetSalonCategory picks
 * the header text for a category, and SetPrice writes a number or clears the price.
 */
using UnityEngine;

/// <summary>
/// 価格表示クラス
/// </summary>
public class HairSalonPriceBar : MonoBehaviour
{
	//リソースのパス
	public static readonly string RESOURCE_PATH = "Prefabs/HairSalon/HairSalonPriceBar";

	//見出し
	[SerializeField]
	private UILabel m_HeaderLabel;

	//項目名
	[SerializeField]
	private UILabel m_TypeNameLabel;

	//価格表示名
	[SerializeField]
	private UILabel m_PriceNameLabel;

	//値段
	[SerializeField]
	private UILabel m_PriceLabel;

	//注釈
	[SerializeField]
	private UILabel m_ItemNoticeLabel;


	/// <summary>
	/// 見出しテキスト取得、設定
	/// </summary>
	public string HeaderText
	{
		get
		{
			// Returns empty instead of throwing when the label is unassigned; the other text
			// properties follow the same pattern.
			return (m_HeaderLabel != null) ? m_HeaderLabel.text : string.Empty;
		}

		set
		{
			// Writes are silently dropped when the label is unassigned.
			if (m_HeaderLabel != null)
			{
				m_HeaderLabel.text = value;
			}
		}
	}

	/// <summary>
	/// 項目名テキスト取得、設定
	/// </summary>
	public string TypeNameText
	{
		get
		{
			return (m_TypeNameLabel != null) ? m_TypeNameLabel.text : string.Empty;
		}

		set
		{
			if (m_TypeNameLabel != null)
			{
				m_TypeNameLabel.text = value;
			}
		}
	}

	/// <summary>
	/// 価格表示名テキスト取得、設定
	/// </summary>
	public string PriceNameText
	{
		get
		{
			return (m_PriceNameLabel != null) ? m_PriceNameLabel.text : string.Empty;
		}

		set
		{
			if (m_PriceNameLabel != null)
			{
				m_PriceNameLabel.text = value;
			}
		}
	}

	/// <summary>
	/// 価格テキスト取得、設定
	/// </summary>
	public string PriceText
	{
		get
		{
			return (m_PriceLabel != null) ? m_PriceLabel.text : string.Empty;
		}

		set
		{
			if (m_PriceLabel != null)
			{
				m_PriceLabel.text = value;
			}
		}
	}

	/// <summary>
	/// 注釈テキスト取得、設定
	/// </summary>
	public string ItemNoticeText
	{
		get
		{
			return (m_ItemNoticeLabel != null) ? m_ItemNoticeLabel.text : string.Empty;
		}

		set
		{
			if (m_ItemNoticeLabel != null)
			{
				m_ItemNoticeLabel.text = value;
			}
		}
	}

	/// <summary>
	/// 注釈ラベル有効状態取得、設定
	/// </summary>
	public bool ItemNoticeLabelEnable
	{
		get
		{
			// Gives false both when the label is missing and when it is disabled.
			return m_ItemNoticeLabel != null && m_ItemNoticeLabel.enabled;
		}

		set
		{
			if (m_ItemNoticeLabel != null)
			{
				m_ItemNoticeLabel.enabled = value;
			}
		}
	}

	//初期化処理
	public void Start()
	{
		// Unity calls this once before the first frame, so a PriceNameText set earlier, such as
		// right after instantiation, is overwritten here.
		PriceNameText = StringTable.GetStringTable(StringTable.TableData._213_1_1);
	}


	/// <summary>
	/// サロンカテゴリ設定（見出しテキスト設定）
	/// </summary>
	public void SetSalonCategory(HairSalonMenu.SalonCategory salonCategory)
	{
		// Any category other than these four leaves the header text unchanged.
		switch (salonCategory)
		{
			case HairSalonMenu.SalonCategory.HairType:
				// Prefixing "" turns a null string-table result into an empty string.
				HeaderText = "" + StringTable.GetStringTable(StringTable.TableData._213_0_0);
				break;
			case HairSalonMenu.SalonCategory.HairColor:
				HeaderText = "" + StringTable.GetStringTable(StringTable.TableData._213_0_1);
				break;
			case HairSalonMenu.SalonCategory.FaceType:
				HeaderText = "" + StringTable.GetStringTable(StringTable.TableData._213_0_2);
				break;
			case HairSalonMenu.SalonCategory.SkinColor:
				HeaderText = "" + StringTable.GetStringTable(StringTable.TableData._213_0_3);
				break;
		}
	}

	/// <summary>
	/// 価格設定
	/// </summary>
	public void SetPrice(int price)
	{
		// -1 means no price: SetPrice(1200) shows "1200", SetPrice(-1) clears the label, and other
		// negative values are shown as numbers.
		if (price != -1)
		{
			PriceText = price.ToString() + "";
		}
		else
		{
			PriceText = "";
		}
	}
}

/*
 * Drives one category row of the achievement dialog list. Setting CategoryName stores the name and
 * shows it on the label, the two flags show or hide the NEW label and present icon, and Awake
 * fills the NEW text from the string table. BackColorCheck compares the stored name with the
 * selected category to pick the selected or unselected background, so CategoryName should be set
 * first.
 */
using UnityEngine;

// 実績ダイアログのカテゴリー一覧バー制御クラス
public class AchievementCategoryBar : MonoBehaviour
{
	[SerializeField] private UILabel			m_CategoryNameLabel;		// カテゴリー名ラベル
	[SerializeField] private UILabel			m_NewLabel;					// NEWラベル
	[SerializeField] private UISprite			m_PresentSprite;			// プレゼントアイコンスプライト
	[SerializeField] private UISlicedSprite		m_Background;				// 背景スプライト

	/// <summary>
	/// The current sprite name doubles as the selection state that BackColorCheck tests before
	/// changing anything.
	/// </summary>
	private readonly string						NON_SELECT_SPRITE = "iconlist_back_img_icon_001";	// 非選択中スプライト
	private readonly string						SELECT_SPRITE = "iconlist_backselect_img_icon_001";	// 選択中スプライト
	private readonly Color32					NON_SELECT_COLOR = new Color32(255, 255, 255, 255);	// 非選択中背景カラー
	private readonly Color32					SELECT_COLOR = new Color32(84, 255, 0, 80);			// 選択中背景カラー
	private string								m_CategoryName = string.Empty;						// カテゴリー名

	/// <summary>
	/// カテゴリー名
	/// </summary>
	public string CategoryName
	{
		get { return m_CategoryName; }
		set { m_CategoryName = value; m_CategoryNameLabel.text = value; }
	}

	/// <summary>
	/// 新着実績の有無
	/// </summary>
	public bool NewFlag
	{
		// Visibility is read straight from the label, so no separate field is kept.
		get { return m_NewLabel.enabled; }
		set { m_NewLabel.enabled = value; }
	}

	/// <summary>
	/// 未受け取りの有無
	/// </summary>
	public bool RewardFlag
	{
		set { m_PresentSprite.enabled = value; }
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake()
	{
		// 固定テキストの設定
		m_NewLabel.text = StringTable.GetStringTable(StringTable.TableData.ACHIEVEMENT_NEW);
	}

	/// <summary>
	/// 背景色判定
	/// </summary>
	/// <param name="category_name"></param>
	public void BackColorCheck(string category_name)
	{
		// 選択中のカテゴリーに遷移したとき
		if (m_CategoryName == category_name)
		{
			// 選択中の表示でない場合
			if (m_Background.spriteName != SELECT_SPRITE)
			{
				// 色と画像の変更
				m_Background.color = SELECT_COLOR;
				// Applied only when the sprite differs, so repeated calls with the same selection
				// change nothing.
				m_Background.spriteName = SELECT_SPRITE;
			}
		}
		else
		{
			// 選択中の場合
			if (m_Background.spriteName != NON_SELECT_SPRITE)
			{
				// 色と画像の変更
				m_Background.color = NON_SELECT_COLOR;
				m_Background.spriteName = NON_SELECT_SPRITE;
			}
		}
	}
}

/*
 * Drives one quest row in a list. Initialize stores a QuestListMenuItem and a click callback, then
 * writes the title, prefixed with the campaign line when the item has a campaign. It then resets
 * the look to enabled and not new, showing the recommended level only for items that carry a
 * QuestElement. The read-only properties all read through the stored item, so they reflect
 * whatever Initialize last set. Clicks are handed to the caller's callback with the bar itself as
 * the argument.
 */
using System;
using UnityEngine;

/// <summary>クエストボタン</summary>
public partial class QuestBar : MonoBehaviour {

	#region SerializeField

	/// <summary>クエスト名ラベル</summary>
	[SerializeField]
	private UILabel m_questInfoLabel = null;

	/// <summary>NEWラベル</summary>
	[SerializeField]
	private UILabel m_NewLabel = null;

	/// <summary>背景のSlicedSprite</summary>
	[SerializeField]
	private UISlicedSprite m_backSprite = null;

	/// <summary>推奨レベル表記ラベル</summary>
	[SerializeField]
	private UILabel m_RecommendLevelTextLabel = null;

	/// <summary>推奨レベルラベル</summary>
	[SerializeField]
	private UILabel m_RecommendLevelLabel = null;

	#endregion

	/// <summary>On時のバーカラー</summary>
	private readonly Color32 ON_BUTTON_COLOR = new Color32(255, 255, 255, 255);
	/// <summary>Off時のバーカラー</summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	/// <summary>クリック時に呼ばれるイベント</summary>
	private Action<QuestBar> onClickCallback;

	/// <summary>NEWフラグ</summary>
	public bool IsNew {
		// The NEW state lives in the label's active flag rather than in a field. InfoUpdateLayout
		// clears it, so set it after Initialize.
		get { return m_NewLabel.gameObject.activeSelf; }
		set { m_NewLabel.gameObject.SetActive(value); }
	}

	/// <summary>リストメニューアイテム</summary>
	/// <value>The list menu item.</value>
	public Game.UI.QuestMenu.QuestListMenuItem ListMenuItem { get; private set; }

	/// <summary>クエスト情報</summary>
	public QuestElement QuestElement {
		get { return ListMenuItem.QuestElement; }
	}

	/// <summary>キャラフィルター情報</summary>
	/// <value>The order category.</value>
	public QuestUtilInfo.OrderCategory OrderCategory {
		get { return ListMenuItem.OrderCategory; }
	}
	/// <summary>クエスト受注情報</summary>
	/// <value>The quest accept info.</value>
	public QuestAcceptInfo? QuestAcceptInfo {
		get { return ListMenuItem.QuestAcceptInfo; }
	}

	/// <summary>
	/// プレイ募集情報.
	/// </summary>
	public PvpRoomInfo? RoomInfo {
		get { return ListMenuItem.RoomInfo; }
	}

	/// <summary>クエスト名</summary>
	public string QuestSimpleString {
		get { return ListMenuItem.Title; }
	}

	/// <summary>キャンペーン情報</summary>
	/// <value>The campaign.</value>
	public RoutineCampaignElement campaignElement {
		get { return ListMenuItem.CampaignElement; }
	}

	/// <summary>クエスト情報登録</summary>
	public void Initialize(Game.UI.QuestMenu.QuestListMenuItem listMenuItem, Action<QuestBar> onClickCallback)
	{
		// Order matters: the layout step reads ListMenuItem, which InfoUpdateCore assigns first.
		this.InfoUpdateCore(listMenuItem, onClickCallback);
		this.InfoUpdateLayout();
	}


	/// <summary>基本情報を更新</summary>
	private void InfoUpdateCore(Game.UI.QuestMenu.QuestListMenuItem listMenuItem, Action<QuestBar> onClickCallback)
	{
		// Kept so that the property getters and OnClick can use them after initialization.
		this.ListMenuItem = listMenuItem;
		this.onClickCallback = onClickCallback;

		string campaignString;

		if (listMenuItem.HasCampaign)
		{
			campaignString = RoutineCampaignUtil.routineCampaignTextLine;
		}
		else
		{
			campaignString = string.Empty;
		}

		//キャンペーン文字列と結合
		m_questInfoLabel.text = campaignString + listMenuItem.Title;
	}

	/// <summary>表示状態を更新</summary>
	private void InfoUpdateLayout()
	{
		// SetEnableUI runs after this and also writes m_backSprite.color, so that property ends as
		// ON_BUTTON_COLOR.
		this.ChangeColor(false);
		// Items without a QuestElement get both recommended-level labels hidden, which also keeps
		// SetRecommendText from reading recommend_Level on a null element.
		this.SetRecommendText(this.ListMenuItem.QuestElement != null);
		this.SetEnableUI(true);
		m_NewLabel.gameObject.SetActive(false);
	}


	/// <summary>バーの色の切り替え</summary>
	public void ChangeColor(bool _b)
	{
		QuestUtil.ChangeBarSpriteColor(_b, m_backSprite);
	}


	/// <summary>文字色、バー色を管理</summary>
	/// <param name="_b">true:ON / false:OFF</param>
	private void SetEnableUI(bool _b) {
		// コライダー
		this.GetComponent<Collider>().enabled = _b;

		// バー色変更
		this.m_backSprite.color = (_b) ? (UnityEngine.Color)this.ON_BUTTON_COLOR : (UnityEngine.Color)this.OFF_BUTTON_COLOR;

		// クエスト名色変更
		this.m_questInfoLabel.color = (_b) ? (UnityEngine.Color)this.ON_BUTTON_COLOR : (UnityEngine.Color)this.OFF_BUTTON_COLOR;

		// 推奨レベル表記色変更
		this.m_RecommendLevelTextLabel.color = (_b) ? (UnityEngine.Color)this.ON_BUTTON_COLOR : (UnityEngine.Color)this.OFF_BUTTON_COLOR;

		// 推奨レベル色変更
		this.m_RecommendLevelLabel.color = (_b) ? (UnityEngine.Color)this.ON_BUTTON_COLOR : (UnityEngine.Color)this.OFF_BUTTON_COLOR;
	}

	/// <summary>クリック処理</summary>
	private void OnClick() {
		// When no callback was passed, the click is dropped.
		if(this.onClickCallback != null)
		{
			this.onClickCallback(this);
		}
		return;
	}

	/// <summary>推奨レベルの表示切り替え</summary>
	/// <param name="isDisp">表示するかどうか</param>
	private void SetRecommendText(bool isDisp) {
		if(!isDisp)
		{
			// Disabling the UILabel components hides the text while their GameObjects stay active.
			this.m_RecommendLevelLabel.enabled = false;
			this.m_RecommendLevelTextLabel.enabled = false;
		}	
		else
		{
			this.m_RecommendLevelTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_QUEST_RECOMMEND_LEVEL);

			var quest = this.ListMenuItem;

			//recommend_Levelがない
			if(string.IsNullOrEmpty(quest.QuestElement.recommend_Level))
			{
				// A null or empty recommend_Level returns with the caption text already set, but
				// leaves both labels' enabled state as it was before.
				return;
			}

			this.m_RecommendLevelLabel.enabled = true;
			this.m_RecommendLevelTextLabel.enabled = true;
			this.m_RecommendLevelLabel.text = quest.QuestElement.recommend_Level;
		}
	}
}

/*
 * Drives one chat target button. Init reads the button's ChatType from its GameObject name, sets
 * the label, decides from the shared disable checker whether the button is enabled, and then
 * applies selection colors. A click sets the shared remark type only when the button is enabled.
 * EnableCheck has to run before SetSelectColor, since SetSelectColor returns early for disabled
 * buttons and leaves their dark colors.
 */
using UnityEngine;

public class PortraitChatSayButton : MonoBehaviour
{
	//ボタンの背景色
	private static readonly Color m_color = new Color(0.6f, 0.6f, 0.6f);
	//無効の色
	private static readonly Color m_DontColor = new Color32(80, 80, 80, 255);

	//発言先ラベル
	[SerializeField]
	private UILabel m_buttonLabel = null;
	//発言先ボタン
	[SerializeField]
	private UISlicedSprite m_buttonBack = null;

	//発言先タイプ
	public ChatType chatTypeInfo
	{
		get;
		private set;
	}

	private ChatDatas chatDatas
	{
		get { return GameSystem.inst.chatDatas; }
	}

	private RemarkTypeDisableChecker m_disableChecker
	{
		get { return chatDatas.remarkTypeDisableChecker; }
	}
	//ボタンが有効で有るかの判定
	private bool isButtonEnable
	{
		get;
		set;
	}

	//初期化処理
	public void Init(ChatType select)
	{
		//発言先のタイプを取得
		chatTypeInfo = PortraitChatWindow.GetChatType(gameObject.name);

		//発言先タイプから表示文字列を取得
		m_buttonLabel.text = PortraitChatWindow.GetChatTypeLabel(chatTypeInfo);

		EnableCheck();

		//選択状態にセットする
		SetSelectColor(select);
	}

	private void OnClick()
	{
		if (isButtonEnable)
		{
			// Only the shared remark type changes here; the highlight moves only when
			// SetSelectColor is called.
			chatDatas.remarkType = chatTypeInfo;
		}
	}

	protected virtual void EnableCheck()
	{
		// Types other than the four checked below stay enabled.
		bool isEnable = true;

		//チャットタイプによって有効チェック
		switch (chatTypeInfo)
		{
		case ChatType.PARTY:
			isEnable = !m_disableChecker.is_party_disable;
			break;
		case ChatType.ALLIANCE:
			isEnable = !m_disableChecker.is_alliance_disable;
			break;
		case ChatType.GUILD:
			isEnable = !m_disableChecker.is_guild_disable;
			break;
		case ChatType.LINE:
			isEnable = !m_disableChecker.is_line_disable;
			break;
		}

		SetButtonEnable(isEnable);
	}

	//ボタンの色設定
	private void SetButtonEnable(bool isEnable)
	{
		isButtonEnable = isEnable;

		if(isEnable)
		{
			m_buttonBack.color = m_color;
			m_buttonLabel.color = Color.black;
		}
		else
		{
			m_buttonBack.color = m_DontColor;
			m_buttonLabel.color = Color.white;
		}
	}

	//ボタンの色設定
	public void SetSelectColor(ChatType selectType)
	{
		// Disabled buttons keep the dark background and white text set by SetButtonEnable.
		if(!isButtonEnable)
		{
			return;
		}

		// The selected type gets a white background, and every other enabled type keeps the grey
		// one.
		if (selectType != chatTypeInfo)
		{
			m_buttonBack.color = m_color;
			m_buttonLabel.color = Color.black;
		}
		else
		{
			m_buttonBack.color = Color.white;
			m_buttonLabel.color = Color.black;
		}
    }
}

/*
 * Drives a text input bar for chat settings. Awake finds the child labels, the background sprite
 * and the UIInput. Entered or supplied text is run through banned-word replacement and
 * invalid-character replacement, then kept in m_FixedString and shown on the label. ChangeColor
 * switches the background between its selected look and its normal look.
 */
using UnityEngine;

public class OptionChatSettingInputBar : MonoBehaviour {

	/// <summary>
	/// Set in the inspector. It becomes the label's maxLineCount and is also the length text is cut
	/// to.
	/// </summary>
	[SerializeField]
	private int m_MaxString;

	private UILabel m_CountLabel;
	private UILabel m_Label;
	private string m_FixedString;
	private UISprite m_BackSprite;
	private UIInput m_Input;

	private readonly string OriginalSpriteName = "brack";

	private readonly Color OriginalColor = new Color32(255, 255, 255, 255);

	/// <summary>
	/// 選択時色切り替え
	/// </summary>
	private readonly string SelectSpriteName = "ol_common_bar_yellowgreen";
	private readonly Color SelectColor = new Color32(84, 255, 0, 80);

	public string CountLabel
	{
		get { return m_CountLabel.text; }
		set { m_CountLabel.text = value; }
	}

	public string Label {
		get { return m_Label.text; }
		set { m_Label.text = value; }
	}

	public string FixedString
	{
		get { return m_FixedString; }
		set { m_FixedString = value; }
	}

	public void SetBlueColor() {
		m_Label.color = new Color32(76, 204, 255, 255);		// 水色
	}

	public void SetWhiteColor() {
		m_Label.color = new Color32(255, 255, 255, 255);		// 白
	}

	void Awake()
	{
		// Awake depends on child objects named exactly CountLabel, InputLabel and
		// InputLabel_backbord.
		m_CountLabel = transform.Find("CountLabel").GetComponent<UILabel>();
		m_CountLabel.text = string.Empty;

		m_Label = transform.Find("InputLabel").GetComponent<UILabel>();
		m_Label.maxLineCount = m_MaxString;
		m_FixedString = string.Empty;
		m_BackSprite = transform.Find("InputLabel_backbord").GetComponent<UISlicedSprite>();
		m_Input = GetComponent<UIInput>();
	}

	/// <summary>
	/// 色を一括で切り替えられる関数
	/// </summary>
	/// <param name="isSelect"></param>
	public void ChangeColor(bool isSelect)
	{

		if (isSelect){

			m_BackSprite.spriteName = SelectSpriteName;
			m_BackSprite.color = SelectColor;
		}
		else{

			m_BackSprite.spriteName = OriginalSpriteName;
			m_BackSprite.color = OriginalColor;
		}

	}

	void OnSubmit()
	{
		string tempString = null;
		string fixedString = null;

		// Input longer than maxChars is ignored, and the label, input and m_FixedString stay
		// unchanged.
		if (m_Input.text.Length <= m_Input.maxChars)
		{
			fixedString = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_Input.text);
			fixedString = CommonUtilBase.ReplaceInvalidChars(fixedString);

			// maxLineCount equals m_MaxString from Awake. With m_MaxString 10, a 12-character
			// result puts the first 10 in the input, while the label and m_FixedString keep all
			// 12.
			if (m_Label.maxLineCount < fixedString.Length){
				tempString = fixedString.Substring(0, m_MaxString);
			}
			else{
				tempString = fixedString;
			}

			if (fixedString.Length != 0)
			{
				m_Label.text = fixedString;
				m_FixedString = fixedString;
				m_Input.text = tempString;
			}
			else
			{
				// If filtering leaves nothing, the last accepted text is restored to both the
				// label and the input.
				m_Label.text = m_FixedString;
				m_Input.text = m_FixedString;
			}
		}

	}

	public void SetFixedString(string fixedString)
	{
		string tempString = null;

		fixedString = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(fixedString);
		fixedString = CommonUtilBase.ReplaceInvalidChars(fixedString);

		// The cut is taken from the filtered text, after banned words are replaced.
		if (m_Label.maxLineCount < fixedString.Length){
			tempString = fixedString.Substring(0, m_MaxString);
		}
		else{
			tempString = fixedString; 
		}

		m_FixedString = fixedString;

		// Unlike OnSubmit, the label shows the cut text and the input is left as it was.
		m_Label.text = tempString;
	}


	private void PreProcess()
	{
		m_Input.text = m_FixedString;
	}

}

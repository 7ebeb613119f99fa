/*
 * Provides a name-entry window built from a prefab, which hands the typed text and a yes/no result
 * to a caller-supplied callback when a button or the back key closes it. Create loads the prefab
 * and stores which boolean the OK button reports, and the caller then sets the labels with
 * SetText, the callback with OnPushButtonFunc and optionally the depth and collider size with
 * SetModal. OnSubmit cleans the submitted text with CheckName, and Start registers the input and
 * both buttons for focus navigation.
 */
using System;

using UnityEngine;
public class NameInputWindow : UiPanelControl
{
	[SerializeField]
	private UIInput m_nameInput = null;
	[SerializeField]
	private UILabel m_titleLabel = null;
	[SerializeField]
	private UILabel m_messageLabel = null;
	[SerializeField]
	private UILabel m_okButton = null;
	[SerializeField]
	private UILabel m_cancelButton = null;

	[SerializeField]
	private BoxCollider m_modul = null;
	
	private UIFocusableComponent m_focus = null;
	
	/// <summary>
	/// OKかcancel 名称	
	/// </summary>
	private Action<bool,string> m_onPushButton = (arg1,arg2)=>{};
	/// <summary>
	/// Value reported by OK; Cancel reports its inverse, so Create(false) swaps what the two
	/// buttons mean to the callback.
	/// </summary>
	private bool m_okResultValue = true;
	
	public string InputName
	{
		get{ return m_nameInput.text; }
	}
	
	public string DefaultText
	{
		set{ m_nameInput.defaultText = value; }
	}
	
	public Action<bool,string> OnPushButtonFunc
	{
		set{ m_onPushButton = value; }
	}
	
	/// <summary>
	/// 新しいプレハブからインスタンス作成
	/// </summary>
	public static NameInputWindow Create(bool defaultOkValue = true)
	{
		var windowObject = CommonApiBase.CreateUi("UI/Menu/NameInputWindow", "NameInputWindow");
		var com = windowObject.GetComponent<NameInputWindow>();
		com.m_okResultValue = defaultOkValue;
		return com;
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	private void Start()
	{
		UpdateFocusObjects();
	}
	
	public  void SetText(string titleLabel,string msgLabel,string okLabel,string cancelLabel)
	{
		m_titleLabel.text = titleLabel;
		m_messageLabel.text = msgLabel;
		m_nameInput.text = string.Empty;		//絶対に必要
		m_okButton.text = okLabel;
		m_cancelButton.text = cancelLabel;
	}
	
	public void SetActive(bool enable)
	{
		gameObject.SetActive(enable);
	}
	
	public override void OnChildClick(GameObject component)
	{
		var name = component.name;
		if(name != null)
		{
			if(name == "OKButton")
			{
				m_onPushButton(m_okResultValue,m_nameInput.text);
				this.gameObject.SetActive(false);
			}
			else if(name == "CancelButton")
			{
				m_onPushButton(!m_okResultValue,m_nameInput.text);
				this.gameObject.SetActive(false);
			}
		}
	}
	
	public override void OnBackKey()
	{
		// The back key always reports false, whatever m_okResultValue is.
		m_onPushButton(false,m_nameInput.text);
		this.gameObject.SetActive(false);		
	}
	
	// Processing for releasing input
	private void OnSubmit()
	{
		string inputName = string.Empty;

		inputName = m_nameInput.text;

		// delete invalid characters
		inputName = CommonUtilBase.ReplaceInvalidChars(inputName);

		// remove spaces and stop at control characters
		inputName = CheckName(inputName);

		m_nameInput.text = inputName;

		// An empty result also clears the input's visible label text, not just its stored value.
		if (inputName.Length == 0)
		{
			m_nameInput.label.text = string.Empty;		//絶対に必要
			m_nameInput.text = string.Empty;
		}
	}
	
	private string CheckName(string inName)
	{
		string returnName = string.Empty;
		
		// Example: "a b\tc" gives "ab": 'a' is kept, the space is skipped, 'b' is kept and the
		// tab, at or below the space character, ends the scan. Surrogate halves and characters
		// 65533 and 12288 are also dropped, so characters outside the basic plane disappear
		// entirely.
		for (int i = 0; i < inName.Length; ++i)
		{
			if (char.IsSurrogate(inName[i]))
			{
				continue;
			}
			if( (( ' ' == inName[i])) || (( 65533 == inName[ i ]) || (12288 == inName[ i ])))
			{
				continue;
			}
			if (' ' >= inName[i])
			{
				break;
			}
			returnName += inName[i];
		}
		
		return returnName;
	}
	
	/// <summary>
	/// ウィンドウモデルを設定する
	/// パネル生成毎にモデルのサイズを変更する
	/// </summary>
	public  void SetModal()
	{
		//0.6,0.6倍したらUI_ROOTいっぱいになるので、サイズ修正
		m_modul.size = new Vector3(GameSystemBase.UIRootWidth / m_modul.transform.localScale.x * 1.5f,GameSystemBase.UIRootHeight / m_modul.transform.localScale.y * 1.5f,1.0f);
		
		//雑にZに置く
		var localPos = gameObject.transform.position;
		float distance = -580.0f;
		localPos.z = distance * gameObject.transform.lossyScale.z;		//lossyScaleで親のスケールを加味
		gameObject.transform.position = localPos;
	}
	private void UpdateFocusObjects()
	{

		var children = new GameObject[]{
			m_nameInput.gameObject,
			m_okButton.transform.parent.gameObject,
			m_cancelButton.transform.parent.gameObject
		};
		
		// Any previous focus object is destroyed before a new one is built, so calling this again
		// does not leave two focus handlers on the window.
		if( m_focus != null )
		{
			GameObject.DestroyImmediate( m_focus.gameObject );
		}
		
		m_focus = UIFocusableComponent.CreateAndSetFocus( children,UIFocusableComponent.OperationMode.TOP_ARROW ,this.gameObject );	
	}

}
